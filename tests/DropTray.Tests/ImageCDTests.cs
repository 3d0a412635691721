/*
 * Exercises ImageCD's PSD reader and writer and its cipe tools. A file built with PsdBytes is read
 * into layers and a folder tree, a tree is written and read back, and layers are composed, pruned,
 * and saved to and loaded from palette files. Layer order throughout is the file's record order: a
 * folder's divider record comes before its children and its named record comes after them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using ImageCD;
using ImageCD.PalletData;
using ImageCD.PalletData.Group;
using PsdConvert;
using Xunit;

namespace DropTray.Tests
{
    public class ImageCDTests
    {
        static string TempDir() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        /// <summary>8x8 canvas: bg; folder grp { hidden "hid", "masked" with a layer mask }.</summary>
        static string LayeredPsd()
        {
            // bg covers the top-left 4×4. masked covers the bottom-right 4×4, but its mask spans
            // only columns 4 and 5, at value 128.
            var psd = new PsdBytes(8, 8);
            psd.Layers.Add(new PsdBytes.Layer { Name = "bg", W = 4, H = 4, Bgra = PsdBytes.Fill(4, 4, 0, 0, 255, 255) });
            psd.Layers.Add(new PsdBytes.Layer { Name = "</Layer set>", Section = 3 });
            psd.Layers.Add(new PsdBytes.Layer { Name = "hid", X = 6, Y = 0, W = 2, H = 2, Hidden = true, Bgra = PsdBytes.Fill(2, 2, 0, 255, 0, 255) });
            psd.Layers.Add(new PsdBytes.Layer
            {
                Name = "masked", X = 4, Y = 4, W = 4, H = 4, Bgra = PsdBytes.Fill(4, 4, 255, 0, 0, 255),
                MaskX = 4, MaskY = 4, MaskW = 2, MaskH = 4, Mask = Enumerable.Repeat((byte)128, 8).ToArray(),
            });
            psd.Layers.Add(new PsdBytes.Layer { Name = "grp", Section = 1 });
            var path = Path.Combine(TempDir(), "layered.psd");
            File.WriteAllBytes(path, psd.ToArray());
            return path;
        }

        [Fact]
        public void ReadLayeredPsd_GivesLayersAndFolderTree()
        {
            var psd = new PsdData(LayeredPsd());
            // Layers come back in record order, including the divider and the folder record.
            Assert.Equal(new[] { "bg", "</Layer set>", "hid", "masked", "grp" }, psd.Layers.Select(l => l.Name));
            var masked = psd.Layers[3];
            Assert.Equal(new Rectangle(4, 4, 4, 4), new Rectangle(masked.X, masked.Y, masked.W, masked.H));
            Assert.False(psd.Layers[2].Visible);
            // The divider reads as IsUnder, and the folder record as both IsTop and SetOpen.
            Assert.True(psd.Layers[1].IsUnder && psd.Layers[4].IsTop && psd.Layers[4].SetOpen);
            Assert.Equal(new byte[] { 0, 0, 255, 255 }, psd.Layers[0].FullData.Take(4));
            // FullData applies the mask to the alpha. Pixel 0, at x = 4, lies inside the mask and
            // gets 128, while pixel 2, at x = 6, lies past the mask's two columns and keeps 255.
            var px = masked.FullData;
            Assert.Equal(new byte[] { 255, 0, 0, 128 }, px.Take(4));
            Assert.Equal(255, px[2 * 4 + 3]);

            // Converting turns the two folder records into a CipeBank: the top level holds bg and
            // grp, and grp holds hid and masked in file order.
            var bank = Psd_O_Cipe.Convert(psd);
            Assert.Equal(new Size(8, 8), bank.ProjectSize);
            Assert.Equal(2, bank.Datas.Count);
            // The expected points match each layer's centre measured from the canvas centre (4,
            // 4). bg's centre (2, 2) gives (-2, -2), and masked's centre (6, 6) gives (2, 2).
            Assert.Equal(new Point(-2, -2), ((CipeByte)bank.Datas[0]).Point);
            var grp = Assert.IsType<CipeBank>(bank.Datas[1]);
            Assert.Equal("grp", grp.Name);
            Assert.Equal(new[] { "hid", "masked" }, grp.Datas.Select(d => d.Name));
            // The hidden layer's flag reports GetUnvs as true.
            Assert.True(grp.Datas[0].Flag.GetUnvs());
            Assert.Equal(new Point(2, 2), ((CipeByte)grp.Datas[1]).Point);
        }

        [Fact]
        public void ReadPsdOfOtherWriters_NegativeLayerCount_RawChannels_LayerWithoutAlphaIsOpaque()
        {
            // Raw and NegativeCount write raw channel data and a negative layer count, forms the
            // reader must handle as well as its own.
            var psd = new PsdBytes(8, 8) { Raw = true, NegativeCount = true };
            // The byte patterns differ at every position, so a misplaced channel or row would
            // break the comparison.
            var opaque = Enumerable.Range(0, 3 * 2 * 4).Select(i => (byte)(i * 9)).ToArray();
            var half = Enumerable.Range(0, 2 * 3 * 4).Select(i => (byte)(200 - i * 5)).ToArray();
            psd.Layers.Add(new PsdBytes.Layer { Name = "L1", X = 1, Y = 2, W = 3, H = 2, Bgra = opaque, NoAlpha = true });
            psd.Layers.Add(new PsdBytes.Layer { Name = "L2", X = 5, Y = 4, W = 2, H = 3, Bgra = half });
            var path = Path.Combine(TempDir(), "other.psd");
            File.WriteAllBytes(path, psd.ToArray());

            PsdData read;
            // a file another program holds open is read all the same
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                read = PsdTryLoader.Start(path);

            Assert.Equal(new[] { "L1", "L2" }, read.Layers.Select(l => l.Name));
            Assert.Equal(new[] { new Rectangle(1, 2, 3, 2), new Rectangle(5, 4, 2, 3) }, read.Layers.Select(l => new Rectangle(l.X, l.Y, l.W, l.H)));
            // L1 was written without an alpha channel, so every fourth byte reads back as 255 and
            // the colour bytes come back as written. L2's alpha survives unchanged.
            Assert.Equal(opaque.Select((b, i) => i % 4 == 3 ? (byte)255 : b), read.Layers[0].FullData);
            Assert.Equal(half, read.Layers[1].FullData);
        }

        [Fact]
        public void WritePsd_ReadsBackTheSameTree()
        {
            // a lies partly left of the canvas and b sits two folders deep, so both negative
            // points and nested folders go through the write and the read.
            var bank = new CipeBankPS { ProjectSize = new Size(10, 6) };
            var a = new CipeByte { Name = "a", Point = new Point(-3, 1), Size = new Size(2, 2), Data = PsdBytes.Fill(2, 2, 10, 20, 30, 255) };
            var b = new CipeByte { Name = "b", Point = new Point(2, 0), Size = new Size(3, 1), Data = PsdBytes.Fill(3, 1, 1, 2, 3, 200) };
            // After SetParams(255, false, false), b is expected to read back with GetUnvs true,
            // and a, left untouched, with false.
            b.Flag.SetParams(255, false, false);
            var inner = new CipeBank { Name = "inner", Datas = { b } };
            var outer = new CipeBank { Name = "outer", Datas = { inner } };
            bank.Datas.Add(a);
            bank.Datas.Add(outer);
            var path = Path.Combine(TempDir(), "out.psd");

            Cipe_O_Psd.FileWrite(bank, path);

            // each section length counts the bytes after its own length field
            var psd = new PsdData(path);
            // rest counts the file after the header and after the section's own 4-byte length. The
            // layer section must run to the end of the file, and the layer info inside it is 4
            // bytes shorter because of its own length field.
            var rest = new FileInfo(path).Length - psd.Header.ByteSize - 4;
            Assert.Equal((rest, rest - 4), ((long)psd.InfoBlockSize, (long)psd.LyInfoSize));
            var back = Psd_O_Cipe.Convert(psd);
            Assert.Equal(new Size(10, 6), back.ProjectSize);
            var a2 = (CipeByte)back.Datas[0];
            Assert.Equal(("a", new Point(-3, 1)), (a2.Name, a2.Point));
            Assert.Equal(a.Data, a2.Data);
            var outer2 = Assert.IsType<CipeBank>(back.Datas[1]);
            var inner2 = Assert.IsType<CipeBank>(outer2.Datas.Single());
            var b2 = (CipeByte)inner2.Datas.Single();
            Assert.Equal(("outer", "inner", "b", new Point(2, 0)), (outer2.Name, inner2.Name, b2.Name, b2.Point));
            Assert.Equal(b.Data, b2.Data);
            Assert.True(b2.Flag.GetUnvs());
            Assert.False(a2.Flag.GetUnvs());
        }

        [Fact]
        public void Composite_BlendsOverlappingLayers()
        {
            // red covers blue's right column and the column beyond it, at alpha 128, so the
            // composed image spans the union, 3×2.
            var blue = new CipeByte { Point = new Point(0, 0), Size = new Size(2, 2), Data = PsdBytes.Fill(2, 2, 255, 0, 0, 255) };
            var red = new CipeByte { Point = new Point(1, 0), Size = new Size(2, 2), Data = PsdBytes.Fill(2, 2, 0, 0, 255, 128) };
            var list = new List<CipeData> { blue, red };

            var one = CipeConvert.ToOneByte(list);
            Assert.Equal(new Size(3, 2), one.Size);
            // Later list items are drawn over earlier ones. Pixel 0 is blue alone. Pixel 1 is red
            // at 128/255 over opaque blue, giving about 127 blue and 128 red at full alpha, with a
            // byte of rounding allowed. Pixel 2 is red alone and keeps its 128 alpha.
            Assert.Equal(new byte[] { 255, 0, 0, 255 }, one.Data.Take(4));
            var mid = one.Data.Skip(4).Take(4).ToArray();
            Assert.InRange(mid[0], 126, 128);
            Assert.InRange(mid[2], 127, 129);
            Assert.Equal(255, mid[3]);
            Assert.Equal(new byte[] { 0, 0, 255, 128 }, one.Data.Skip(8).Take(4));

            // ToOneView gives the same bounds as ToOneByte and the same bytes, as an image.
            var view = CipeConvert.ToOneView(list);
            Assert.Equal((one.Point, one.Size), (view.XY, view.WH));
            Assert.Equal(one.Data, view.Img.ToByteData());

            // A folder in the list is flattened, so its child's pixels are composed.
            var folder = new CipeBank { Datas = { new CipeByte { Size = new Size(1, 1), Data = PsdBytes.Fill(1, 1, 0, 255, 0, 255) } } };
            Assert.Equal(new byte[] { 0, 255, 0, 255 }, CipeConvert.ToOneByte(new List<CipeData> { folder }).Data);
        }

        [Fact]
        public void OmitAndClip_DropsOmitAndClippedLayers()
        {
            var clipped = new CipeByte { Name = "c" };
            clipped.Flag.SetParams(255, true, true);
            var keep = new CipeByte { Name = "keep" };
            var folder = new CipeBank { Name = "f", Datas = { new CipeByte { Name = "omit" }, keep } };
            var bank = new CipeBank { Datas = { new CipeByte { Name = "a" }, new CipeByte { Name = "omit" }, clipped, folder } };

            // OmitAndClip works in place at every level. The layers named "omit" are removed, both
            // at the top and inside f, and so is c after SetParams(255, true, true), while f stays
            // with keep.
            CipeVanish.OmitAndClip(bank);

            Assert.Equal(new[] { "a", "f" }, bank.Datas.Select(d => d.Name));
            Assert.Equal(new[] { keep }, folder.Datas);
        }

        [Fact]
        public void Palettes_ItpdRoundTrip_AndItpnListLoadsItsFiles()
        {
            var dir = TempDir();
            // AppendText is a key line followed by its value line, which is read back as
            // SecretAppend.DefaultFlag.
            var pd = new PalletData_ForTray { LoadFile = Path.Combine(dir, "skin.itpd"), AppendText = new[] { "DefaultFlag", "hx" } };
            var line = new ColorRowLine { Name = "face" };
            line.Set(0, Color.FromArgb(200, 100, 50));
            // Only slots 0 and 2 are set on face. The group covers lines from 0 with length 2.
            line.Set(2, Color.FromArgb(1, 2, 3));
            pd.Lines.Add(line);
            pd.Lines.Add(new BorderCRL { Name = "edge" });
            pd.Groups.Add(new PalletGroup(0, 2, "all"));
            PalletData_SaveLoad.DataSave(pd);

            var back = new PalletData_ForTray();
            // The saved .itpd is read back into a fresh object, which must keep the line names,
            // slot colours, line kinds and the group.
            using (var sr = new StreamReader(pd.LoadFile)) PalletData_SaveLoad.DataLoadMain(sr, back, false);
            Assert.Equal(new[] { "face", "edge" }, back.Lines.Select(l => l.Name));
            Assert.Equal(Color.FromArgb(1, 2, 3).ToArgb(), back.Lines[0].GetColor(2).ToArgb());
            Assert.IsType<BorderCRL>(back.Lines[1]);
            Assert.Equal(("all", 0, 2), (back.Groups.Single().Name, back.Groups[0].Start, back.Groups[0].Len));
            Assert.Equal("hx", back.SecretAppend.DefaultFlag);

            // The .itpn lists one file per line: "skin" without an extension finds skin.itpd, and
            // extra.itpa supplies Apnd, whose DefaultFlag is expected to be zz.
            File.WriteAllLines(Path.Combine(dir, "extra.itpa"), new[] { "DefaultFlag", "zz" });
            var list = Path.Combine(dir, "set.itpn");
            File.WriteAllLines(list, new[] { "skin", "extra.itpa" });
            // PalletTop is a static setting, so it stays pointed at this folder for any later code
            // in the same run.
            IceConnect.PalletTop = dir;
            var name = PalletName.Loader.TryLoad(dir, "set");
            Assert.Equal(new[] { "face", "edge" }, name.ColorLines.Select(l => l.Name));
            Assert.Equal("zz", name.Apnd.DefaultFlag);
            // The colour placed in slot 0 of face maps to 0 in the react dictionary.
            Assert.Equal(0, name.GetReactDic()[Color.FromArgb(200, 100, 50)]);
        }
    }
}

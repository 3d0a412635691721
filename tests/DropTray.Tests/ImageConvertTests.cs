/*
 * These xUnit tests drive the Windows Forms palette, colour-picker, name-list and append controls,
 * the palette-run recolouring and the PSD/Ice layer model end to end. Each test writes its input
 * files into a fresh temp folder, then opens those files or drops them onto controls. It fires
 * protected event handlers through Raise, reads private fields by name through F, and asserts on
 * files written back to disk or on rendered pixels. Tests that load name lists first set the
 * static IceConnect.PalletTop to their own folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ColorPick.ViewForm;
using ColorPick.ViewForm.Append;
using ColorPick.ViewForm.Picker;
using IceDatas;
using ImageCD;
using ImageCD.PalletData;
using ImageConvert;
using ImageConvert.BankLoad;
using ImageConvert.PalletRuns;
using PsdConvert;
using Xunit;

namespace DropTray.Tests
{
    public class ImageConvertTests
    {
        /// <summary>
        /// Creates a new randomly named folder under the system temp path and returns its full
        /// path, so each test has its own files; the folder is never deleted.
        /// </summary>
        static string TempDir() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        /// <summary>
        /// Looks up the field only on the object's runtime type with NonPublic|Instance, so a
        /// private field declared in a base class is not found; a wrong name gives a null FieldInfo
        /// and GetValue then throws.
        /// </summary>
        static T F<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        /// <summary>Raises a control's event the way Windows Forms does (its protected On* method).</summary>
        static void Raise(Control c, string on, EventArgs e) =>
            typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
        /// <summary>
        /// Builds a FileDrop payload holding exactly one path, with zero key state and coordinates,
        /// and Copy as both allowed and current effect, which is what the controls' drag-drop
        /// handlers read.
        /// </summary>
        static DragEventArgs Drop(string path) =>
            new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
        /// <summary>
        /// Decodes pixel i from a BGRA byte array: bytes i*4..i*4+3 are blue, green, red, alpha,
        /// and FromArgb takes them as alpha, red, green, blue; for example, i = 1 reads bytes 4 to
        /// 7.
        /// </summary>
        static Color Px(byte[] bgra, int i) => Color.FromArgb(bgra[i * 4 + 3], bgra[i * 4 + 2], bgra[i * 4 + 1], bgra[i * 4]);

        /// <summary>One line "skin": row0 red (the key), row1 green, row2 blue.</summary>
        static PalletData SkinPalette(string dir)
        {
            var pd = new PalletData { LoadFile = Path.Combine(dir, "skin.itpd") };
            var line = new ColorRowLine { Name = "skin" };
            line.Set(0, Color.FromArgb(255, 0, 0));
            line.Set(1, Color.FromArgb(0, 255, 0));
            line.Set(2, Color.FromArgb(0, 0, 255));
            pd.Lines.Add(line);
            // Writes the palette to LoadFile on disk, so the form, the name-list loader and reload
            // checks all read it back from the file rather than from this object.
            PalletData_SaveLoad.DataSave(pd);
            return pd;
        }

        // ---- palette window ----

        [Fact]
        public void PaletteWindow_OpensItpd_PickerAppliesToCell_SaveLoadsBack()
        {
            var dir = TempDir();
            var path = SkinPalette(dir).LoadFile;
            using (var form = new PalletViewForm())
            {
                // The start file is set before Show, so the palette is loaded as the window comes
                // up.
                form.SetDropStartFile(path);
                form.Show();
                // Pumps queued window messages so the work started by Show finishes before private
                // fields are inspected.
                Application.DoEvents();
                // Single also asserts that opening one file produced exactly one palette view.
                var view = F<System.Collections.IList>(form.MyCtrl, "Pallets").Cast<Control>().Single();
                var data = F<PalletData>(view, "MyData");
                Assert.Equal("skin", data.Lines[0].Name);

                // The click selects the cell that the colour picker's apply button later writes
                // into.
                Raise(view, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 65, 60, 0)); // line 0, row 1
                form.MyCtrl.BtColorOpen.PerformClick();
                var cpc = F<ColorPickControl>(form, "cpc");
                Raise(F<PictureBox>(cpc, "MainBox"), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 40, 40, 0));
                var picked = F<SelectColorPanel>(cpc, "CPClick").ColorGet();
                // The picked colour must differ from the cell's current green; otherwise the later
                // equality could pass even if apply wrote nothing.
                Assert.NotEqual(Color.FromArgb(0, 255, 0).ToArgb(), picked.ToArgb());
                F<Button>(cpc, "button1").PerformClick(); // 適用
                Assert.Equal(picked.ToArgb(), data.GetColor(0, 1).ToArgb());

                // Saving and then loading the file from disk shows the edit reached the file and
                // not only the in-memory data.
                F<Button>(view, "BtSave").PerformClick();
                Assert.Equal(picked.ToArgb(), PalletData_SaveLoad.DataLoad(path).GetColor(0, 1).ToArgb());

                var list = Path.Combine(dir, "set.itpn");
                // A name list with one entry, resolved against PalletTop, adds a second view
                // beside the one already open, hence the count of 2.
                File.WriteAllLines(list, new[] { "skin" });
                IceConnect.PalletTop = dir;
                form.MyCtrl.PalletFromPath(list);
                Assert.Equal(2, F<System.Collections.IList>(form.MyCtrl, "Pallets").Count);
            }
        }

        // ---- colour picker ----

        [Fact]
        public void ColorPicker_DroppedPngPanel_ClickPicksThatPixel()
        {
            var png = Path.Combine(TempDir(), "flat.png");
            using (var bmp = new Bitmap(50, 50))
            {
                // Every pixel is the same colour, so any click inside the zoomed image must return
                // (12, 34, 56).
                using (var g = Graphics.FromImage(bmp)) g.Clear(Color.FromArgb(12, 34, 56));
                bmp.Save(png);
            }
            using (var form = new Form())
            {
                var cpc = new ColorPickControl { Parent = form };
                form.Show();
                Color? got = null;
                // The handler keeps only the latest selected colour; got stays null until the
                // apply button fires the event.
                cpc.ColorSelected += (s, e) => got = e.Color;
                var main = F<PictureBox>(cpc, "MainBox");

                cpc._PanelClick(1); // HSV side map
                Raise(main, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 30, 30, 0));
                // The side-map colour is kept so the final assertion proves the image panel, not
                // the earlier map, supplied the picked colour.
                var side = F<SelectColorPanel>(cpc, "CPClick").ColorGet();

                Raise(cpc, "OnDragDrop", Drop(png));
                // After one drop the list holds three panels, and index 2 is the one for the
                // dropped file.
                var panels = F<List<ImagePanel>>(cpc, "Panels");
                Assert.Equal(3, panels.Count);
                Raise(panels[2], "OnClick", EventArgs.Empty);
                Raise(main, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, main.Width / 2, main.Height / 2, 0));
                F<Button>(cpc, "button1").PerformClick();
                Assert.Equal(Color.FromArgb(12, 34, 56).ToArgb(), got.Value.ToArgb());
                Assert.NotEqual(got.Value.ToArgb(), side.ToArgb());

                // A 4x4 PNG is zoomed to fit; a click just left of and above the centre picks pixel (1, 1).
                var grid = Path.Combine(TempDir(), "grid.png");
                using (var bmp = new Bitmap(4, 4))
                {
                    // Pixel (x, y) = (i % 4, i / 4) gets red x*60, green y*60 and blue 7, so pixel
                    // (1, 1), written at i = 5, is (60, 60, 7).
                    for (int i = 0; i < 16; i++) bmp.SetPixel(i % 4, i / 4, Color.FromArgb(i % 4 * 60, i / 4 * 60, 7));
                    bmp.Save(grid);
                }
                Raise(cpc, "OnDragDrop", Drop(grid));
                // panels is the same list object read earlier, so it now also holds the grid's
                // panel at index 3.
                Raise(panels[3], "OnClick", EventArgs.Empty);
                // (size + 1) / 2 rounds the centre up, and the 10-pixel offset moves the click
                // into the pixel up and to the left.
                Raise(main, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, (main.Width + 1) / 2 - 10, (main.Height + 1) / 2 - 10, 0));
                F<Button>(cpc, "button1").PerformClick();
                Assert.Equal(Color.FromArgb(60, 60, 7).ToArgb(), got.Value.ToArgb());
            }
        }

        // ---- name list and append panel ----

        [Fact]
        public void NameAndAppend_EditAndSaveItpnAndItpaFlag()
        {
            var dir = TempDir();
            var itpn = Path.Combine(dir, "set.itpn");
            var itpa = Path.Combine(dir, "set.itpa");
            File.WriteAllLines(itpn, new[] { "skin", "hair" });
            // The append file alternates key and value lines, giving DefaultFlag "ab" and
            // CheekBaseAlpha "40".
            File.WriteAllLines(itpa, new[] { "DefaultFlag", "ab", "CheekBaseAlpha", "40" });
            using (var form = new Form())
            {
                var pa = new PalletAndAppend { Parent = form };
                form.Show();
                var names = F<PalletNameControl>(pa, "cont");
                Raise(names, "OnDragDrop", Drop(itpn));
                F<ListBox>(names, "listBox").Items.Add("eye"); // what 追加 adds after its text dialog
                F<Button>(names, "btSave").PerformClick();
                // Saving writes every list item, one per line, in list order, including the item
                // added directly to the ListBox.
                Assert.Equal(new[] { "skin", "hair", "eye" }, File.ReadAllLines(itpn));

                // The append panel must be shown first; the assertion below checks that the button
                // made it visible.
                F<Button>(pa, "btApp").PerformClick();
                var append = F<PalletAppendControl>(pa, "append");
                Assert.True(append.Visible);
                Raise(append, "OnDragDrop", Drop(itpa));
                var tb = F<TextBox>(append, "tbFlag");
                Assert.Equal("ab", tb.Text);
                tb.Text = "+o";
                // The cheek base value loaded from the file is left as is, so the reload must
                // still give 40, while the pattern value is changed to 55.
                Assert.Equal("40", F<TextBox>(append, "tbCkBase").Text);
                F<TextBox>(append, "tbCkPtn").Text = "55";
                F<Button>(append, "btSave").PerformClick();
                // A fresh PalletName reads the saved file, so the values checked come only from
                // disk.
                var back = new PalletName();
                AppendSaveLoad.ReadAppend(itpa, back.Apnd);
                Assert.Equal("+o", back.Apnd.DefaultFlag);
                Assert.Equal(((byte)40, (byte)55), (back.Apnd.CheekDefaultData.BaseAlphaPer, back.Apnd.CheekDefaultData.PtnAlphaPer));
            }
        }

        // ---- palette run ----

        /// <summary>
        /// A run's bank: [base folder { 2x1 layer: red key, then an unknown colour }, top folder { an empty
        /// border layer (old core: first child of the top), a black line pixel }].
        /// </summary>
        static IceBank RunBank()
        {
            // Two BGRA pixels: the first (0, 0, 255, 255) is opaque red, the palette's key in row
            // 0, and the second (9, 9, 9) is a colour the palette does not hold.
            var px = new byte[] { 0, 0, 255, 255, 9, 9, 9, 255 };
            var bas = new IceBank(new List<IceImage> { new IceByte(px, new Size(2, 1), new Pos(Point.Empty)) { Name = "base" } }) { Name = "b" };
            // The border layer's four zero bytes make it a fully transparent 1x1 pixel; the black
            // line pixel sits at x = 5.
            var line = new IceBank(new List<IceImage> { new IceByte(new byte[4], new Size(1, 1), new Pos(Point.Empty)) { Name = "brd" }, new IceByte(new byte[] { 0, 0, 0, 255 }, new Size(1, 1), new Pos(new Point(5, 0))) { Name = "line" } }) { Name = "l" };
            return new IceBank(new List<IceImage> { bas, line });
        }

        [Fact]
        public void PalletRun_RecoloursByPaletteRows_NewOldAndFilter()
        {
            var dir = TempDir();
            SkinPalette(dir);
            File.WriteAllLines(Path.Combine(dir, "set.itpn"), new[] { "skin" });
            IceConnect.PalletTop = dir;
            var pal = PalletName.Loader.TryLoad(dir, "set");

            // A null pattern and "o" must give the same image, size and pixels.
            foreach (var ptn in new[] { null, "o" })
            {
                var keep = PalletRun.Run(RunBank(), new PalletInfo { Pattern = ptn }, pal);
                Assert.Equal(new Size(7, 1), keep.Size);
                var bt = BitmapConvert.ToByteData(keep.Img);
                Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), Px(bt, 0).ToArgb()); // key red -> row 1
                Assert.Equal(Color.Black.ToArgb(), Px(bt, 6).ToArgb());               // the line on top
                // Pixel 3 lies in the gap between the base layer and the line, so nothing is drawn
                // there.
                Assert.Equal(0, Px(bt, 3).A);
            }
            Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), Px(BitmapConvert.ToByteData(PalletRun.Run(RunBank(), new PalletInfo(), pal).Img), 0).ToArgb());

            // With the BlackOnly filter and no palette, the red key and the (9, 9, 9) pixel drop
            // to alpha 0 while the black line stays opaque.
            var black = PalletRun.Run(RunBank(), new PalletInfo { AddCode = PalletFilterCode.BlackOnly }, null);
            var fb = BitmapConvert.ToByteData(black.Img);
            Assert.Equal(new[] { 0, 0, 255 }, new int[] { Px(fb, 0).A, Px(fb, 1).A, Px(fb, 6).A });
            // With no palette nothing is recoloured, so the key pixel stays red.
            var plain = BitmapConvert.ToByteData(PalletRun.Run(RunBank(), new PalletInfo(), null).Img);
            Assert.Equal(Color.Red.ToArgb(), Px(plain, 0).ToArgb());

            // Old-format cheek data (no Image= line) with a "cheek" folder: the run still draws.
            File.WriteAllLines(Path.Combine(dir, "chk.itpa"), new[] { "<CheekData>", "BasePer = 20", "</CheekData>" });
            File.WriteAllLines(Path.Combine(dir, "old.itpn"), new[] { "skin", "chk.itpa" });
            var withCheek = RunBank();
            // The cheek folder goes in at index 1, between the base folder and the top folder,
            // with one red pixel.
            withCheek.Datas.Insert(1, new IceBank(new List<IceImage> { new IceByte(new byte[] { 0, 0, 255, 255 }, new Size(1, 1), new Pos(Point.Empty)) { Name = "c" } }) { Name = "cheek" });
            var cheek = PalletRun.Run(withCheek, new PalletInfo { Pattern = "o" }, PalletName.Loader.TryLoad(dir, "old"));
            Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), Px(BitmapConvert.ToByteData(cheek.Img), 0).ToArgb());
        }

        // ---- Ice model ----

        static string LayeredPsd(string dir)
        {
            // Layers are added bottom to top as PSD stores them: a Section 3 divider closes the
            // group and Section 1 opens it, so "a" ends up inside "grp".
            var psd = new PsdBytes(8, 8);
            psd.Layers.Add(new PsdBytes.Layer { Name = "bg", W = 4, H = 4, Bgra = PsdBytes.Fill(4, 4, 0, 0, 255, 255) });
            psd.Layers.Add(new PsdBytes.Layer { Name = "</Layer set>", Section = 3 });
            psd.Layers.Add(new PsdBytes.Layer { Name = "a", X = 4, Y = 4, W = 2, H = 2, Bgra = PsdBytes.Fill(2, 2, 255, 0, 0, 255) });
            psd.Layers.Add(new PsdBytes.Layer { Name = "grp", Section = 1 });
            var path = Path.Combine(dir, "layered.psd");
            File.WriteAllBytes(path, psd.ToArray());
            return path;
        }

        /// <summary>
        /// Checks the loaded tree: top entries bg and grp in order, bg as plain pixels, grp as a
        /// folder with exactly one layer "a".
        /// </summary>
        static void AssertTree(IceBank bank)
        {
            Assert.Equal(new[] { "bg", "grp" }, bank.Datas.Select(d => d.Name));
            var bg = Assert.IsType<IceByte>(bank.Datas[0]);
            // The expected points equal layer centre minus canvas centre; bg spans 0..4, centre 2,
            // minus 4 gives -2, and "a" spans 4..6, centre 5, minus 4 gives 1.
            Assert.Equal((new Point(-2, -2), new Size(4, 4)), (bg.Point, bg.Size));
            Assert.Equal(PsdBytes.Fill(4, 4, 0, 0, 255, 255), bg.Data);
            var grp = Assert.IsType<IceBank>(bank.Datas[1]);
            var a = Assert.IsType<IceByte>(grp.Datas.Single());
            Assert.Equal(("a", new Point(1, 1)), (a.Name, a.Point));
            Assert.Equal(PsdBytes.Fill(2, 2, 255, 0, 0, 255), a.Data);
        }

        [Fact]
        public void IceModel_MirrorLoad_WriteReadsBack_ViewBankDraws()
        {
            var dir = TempDir();
            var psd = new PsdData(LayeredPsd(dir));
            var bank = BankLoader.MirrorLoad(psd.Layers);
            AssertTree(bank);

            var outPath = Path.Combine(dir, "out.psd");
            // Writing with the original header and loading the output again must rebuild the same
            // tree, which shows the write round-trips.
            PsdFileCreateD.FileWrite(bank, psd.Header, outPath);
            AssertTree(BankLoader.MirrorLoad(new PsdData(outPath).Layers));

            var vb = new ViewBank();
            foreach (var d in bank.InObjects()) vb.Datas.Add(new IceView(d));
            // On the 8x8 canvas, bg covers 0..3, so (1, 1) is red; "a" covers 4..5, so (4, 5) is
            // blue; (7, 0) has no layer and stays transparent.
            using (var bmp = vb.OutPutImage(new Size(8, 8)))
            {
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(1, 1).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(4, 5).ToArgb());
                Assert.Equal(0, bmp.GetPixel(7, 0).A);
            }
        }

        [Fact]
        public void BankAssign_ReadsOnlyReadingSlots_AlignedFrontOrBack()
        {
            var layers = new PsdData(LayeredPsd(TempDir())).Layers;
            // With front alignment the two slots line up with bg and grp in order, so only the
            // second, reading slot is filled.
            var front = new ReadBlockBank(true) { Blocks = { new ReadBlock(false), new ReadBlock(true) } };
            var got = BankLoader.Assign(layers, front, null);
            Assert.Null(got.Datas[0]);
            Assert.Equal("grp", got.Datas[1].Name);

            // With IsFrontShift false the single reading slot lines up from the back and takes
            // grp, the last top-level entry.
            var back = new ReadBlockBank(true) { IsFrontShift = false, Blocks = { new ReadBlock(true) } };
            Assert.Equal("grp", BankLoader.Assign(layers, back, null).Datas.Single().Name);
        }
    }
}

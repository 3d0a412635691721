/*
 * Checks DalnoBex helpers on small inputs: saving and loading line data, finding a free numbered
 * file name, bounds and traversal of cipe trees, and pixel access in BGR byte buffers.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using DalnoBex;
using GeneralR;
using ImageCD;
using Xunit;

namespace DropTray.Tests
{
    public class DalnoBexTests
    {
        [Fact]
        public void SaveLoad_KeepsLines_SkipsBlank_AndEmptyDeletes()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".itps");
            var data = new SaveData();
            // The blank line is written but not read back, so the file yields only a=1 and b=2.
            // EpualCheck then finds the file equal to what was just read from it.
            using (var w = data.GetWriter()) { w.WriteLine("a=1"); w.WriteLine(""); w.WriteLine("b=2"); }
            MySaveRun.WriteRemoval(path, data);
            Assert.Equal(new[] { "a=1", "b=2" }, MyLoadRun.ReadKeepable(path).GetArray());
            Assert.True(MyLoadRun.EpualCheck(path, MyLoadRun.ReadKeepable(path)));

            // Writing empty data deletes the file, and reading a missing file returns null instead
            // of throwing.
            MySaveRun.WriteRemoval(path, new SaveData());
            Assert.False(File.Exists(path));
            Assert.Null(MyLoadRun.ReadKeepable(path));

            // a write that fails reaches the caller
            var dir = Path.GetDirectoryName(path);
            // A folder path cannot be opened as a file, so both writers pass
            // UnauthorizedAccessException on to the caller.
            Assert.Throws<System.UnauthorizedAccessException>(() => MySaveRun.WriteRemoval(dir, data));
            Assert.Throws<System.UnauthorizedAccessException>(() => MySaveRun.Write(dir, data));
        }

        [Fact]
        public void KakkoPath_NumbersPastExistingFiles()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var path = Path.Combine(dir, "a.png");
            // A free name is returned unchanged. With a.png and a(1).png both present, the next
            // number, 2, is used.
            Assert.Equal(path, MyPath.GetKakkoPath(path));
            File.WriteAllText(path, "");
            File.WriteAllText(Path.Combine(dir, "a(1).png"), "");
            Assert.Equal(Path.Combine(dir, "a(2).png"), MyPath.GetKakkoPath(path));
        }

        [Fact]
        public void CipeStatic_BoundsAndNestedBanks()
        {
            var a = new CipeByte { Point = new Point(10, 10), Size = new Size(4, 4) };
            var b = new CipeByte { Point = new Point(20, 30), Size = new Size(10, 2) };
            var empty = new CipeByte { Point = new Point(500, 500), Size = new Size(0, 9) };
            var inner = new CipeBank { Datas = { b } };
            var top = new CipeBank { Datas = { a, inner, empty } };

            var (size, point) = CipeStatic.GetSizePoint(new List<ICipe> { a, b, empty });
            Assert.Equal(new Size(17, 23), size);
            Assert.Equal(new Point(16, 19), point);

            // GetAllRaws lists the tree depth first, top included, with each bank before its
            // children. GetInLayers keeps only non-bank items, including the zero-width one.
            Assert.Equal(new ICipe[] { top, a, inner, b, empty }, CipeStatic.GetAllRaws((ICipe)top));
            Assert.Equal(new ICipe[] { a, b, empty }, CipeStatic.GetInLayers(top));
        }

        [Fact]
        public void ColorBit_ReadsAndWritesBgrPixels()
        {
            var bt = new byte[8];
            // Pixel index 1 starts at byte 4, and the colour is stored as blue, green, red, with
            // the fourth byte left untouched. GetColorInt reads it back as 0xRRGGBB, and
            // GetColorInt_Prime takes the byte offset 4 instead of the pixel index.
            ColorBit.SetColor(bt, 1, Color.FromArgb(1, 2, 3));
            Assert.Equal(new byte[] { 0, 0, 0, 0, 3, 2, 1, 0 }, bt);
            Assert.Equal(Color.FromArgb(1, 2, 3).ToArgb(), ColorBit.GetColor(bt, 1).ToArgb());
            Assert.Equal(0x010203, ColorBit.GetColorInt(bt, 1));
            Assert.Equal(ColorBit.GetColorInt(bt, 1), ColorBit.GetColorInt_Prime(bt, 4));
        }
    }
}

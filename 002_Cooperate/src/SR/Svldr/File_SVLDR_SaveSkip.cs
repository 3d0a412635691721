/*
 * Writes one cube as a marker block, and converts points, sizes, rectangles, byte lists and flag
 * lists to and from comma-joined text. Cube data is handed to the shared StorageWriter. The ID it
 * returns is written so the reader can find the stored data again.
 */
using System;
using System.Linq;
using System.IO;
using System.Drawing;
using ImageCD;
using Cooperate.MyRoot;
using System.Windows.Forms;

namespace Cooperate.SR.Svldr
{
    class OneCubeWriter
    {
        StorageWriter SW;
        internal OneCubeWriter(StorageWriter s)
        {
            SW = s;
        }

        internal void CubeWrite(StreamWriter sw, SrCube cb)
        {
            sw.WriteLine("Cube");
            StateWrite(sw, cb);
            XYWrite(sw, cb);
            // An "ID" pair is written only when TryStorage returns a non-null code.
            string code = SW.TryStorage(cb);
            if (code != null)
            {
                sw.WriteLine("ID");
                sw.WriteLine(code.ToString());
            }
            sw.WriteLine("CubeEnd");
        }

        void StateWrite(StreamWriter sw, SrCube cb)
        {
            if (cb.IsBank) sw.WriteLine("Bank");
        }

        void XYWrite(StreamWriter sw, SrCube cb)
        {
            // A cube with neither coordinate above zero, such as (0,0), gets no "XY" lines.
            if (cb.X > 0 || cb.Y > 0)
            {
                sw.WriteLine("XY");
                sw.WriteLine(TextConvert.PointTo(new Point(cb.X, cb.Y)));
            }
        }
    }

    static class TextConvert
    {
        internal static string PointTo(Point size)
        {
            return string.Join(",", size.X, size.Y);
        }

        internal static Point ToPoint(string text)
        {
            if (text == null) text = "";
            string[] temp = text.Split(',');
            // A missing part or a non-number throws and falls back; "5" alone has no second part
            // and gives (0,0).
            try { return new Point(int.Parse(temp[0]), int.Parse(temp[1])); }
            catch { return Point.Empty; }
        }

        internal static string SizeTo(Size size)
        {
            return string.Join(",", size.Width, size.Height);
        }

        internal static Size ToSize(string text)
        {
            if (text == null) text = "";
            string[] temp = text.Split(',');
            // An unreadable size falls back to 640x480, not to zero.
            try { return new Size(int.Parse(temp[0]), int.Parse(temp[1])); }
            catch { return new Size(640, 480); }
        }

        internal static string RectangleTo(Rectangle rect)
        {
            return string.Join(",", rect.X, rect.Y, rect.Width, rect.Height);
        }

        internal static Rectangle ToRectangle(string text)
        {
            if (text == null) text = "";
            string[] temp = text.Split(',');
            try { return new Rectangle(int.Parse(temp[0]), int.Parse(temp[1]), int.Parse(temp[2]), int.Parse(temp[3])); }
            catch { return Rectangle.Empty; }
        }

        internal static string BytesTo(byte[] bts)
        {
            return string.Join(",", bts);
        }

        internal static byte[] ToBytes(string text)
        {
            if (text == null) text = "";
            // Each unparsable piece becomes 0, so "1,x,3" gives {1,0,3}, and an empty string gives
            // {0}.
            return text.Split(',').Select(st =>{ byte bt; byte.TryParse(st, out bt); return bt; }).ToArray();
        }

        internal static string BoolsTo(bool[] bts)
        {
            // True is written as "o" and false as nothing, so {true,false,true} becomes "o,,o";
            // ToBools reads any other text as false.
            var e = bts.Select(b => b ? "o" : "");
            return string.Join(",", e);
        }

        internal static bool[] ToBools(string text)
        {
            if (text == null) text = "";
            return text.Split(',').Select(st => st == "o" ? true : false).ToArray();
        }

    }
}

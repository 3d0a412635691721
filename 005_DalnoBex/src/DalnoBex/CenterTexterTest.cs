/*
 * Paints a user control with a one-pixel black border and, when text is available, draws that text
 * centered both ways on a single line in an 8-point sans-serif font, trimmed with a path-style
 * ellipsis. The constructor hooks the Paint handler, which builds its format through GetMyFormat
 * on every paint.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DalnoBex
{
    internal class CenterTexterTest : UserControl
    {
        private string GetText() => null;

        internal CenterTexterTest()
        {
            Paint += ThisPaint;
        }

        private void ThisPaint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            // The minus one keeps the right and bottom border lines inside the client area,
            // because DrawRectangle covers Width plus one and Height plus one pixels.
            var rect = new Rectangle(0, 0, Width - 1, Height - 1);

            using (Pen pen = new Pen(Color.Black))
            {
                g.DrawRectangle(pen, rect);
            }

            string text = GetText();
            if (text == null) return;

            using (Brush brush = new SolidBrush(Color.Black))
            using (Font font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular))
            {
                var sf = GetMyFormat();
                g.DrawString(text, font, brush, rect, sf);
            }
        }

        private StringFormat GetMyFormat()
        {
            return new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisPath,
                FormatFlags = StringFormatFlags.NoWrap
            };
        }
    }
}

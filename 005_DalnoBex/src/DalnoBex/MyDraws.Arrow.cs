/*
 * Draws a solid black triangular arrow inside a rectangle. Fill shrinks the rectangle through
 * GetBox, builds a left- or right-pointing triangle from that smaller box, and fills it with the
 * shared DrawTool.BlackBrush.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DalnoBex
{
    public static partial class MyDraws
    {
        public static class Arrow
        {
            public static void Fill(Graphics g, Rectangle rect, bool vctR)
            {
                Point[] points = vctR ? GetPoints_Right(GetBox(rect)) : GetPoints_Left(GetBox(rect));
                g.FillPolygon(DrawTool.BlackBrush, points);
            }

            public static Rectangle GetBox(Rectangle rect)
            {
                return Extend_Rectangle.GetDeflateR(rect, .2f, .2f);
            }

            public static Point[] GetPoints_Left(Rectangle box)
            {
                // The tip sits at the vertical middle of the left edge; integer division means a
                // box 9 high puts it 4 below the top. The fourth point repeats the first so the
                // outline closes.
                return new Point[] {
                    new Point(box.Right, box.Top),
                    new Point(box.Left, box.Top + (int)(box.Height/2)),
                    new Point(box.Right, box.Bottom),
                    new Point(box.Right, box.Top),
                };
            }

            public static Point[] GetPoints_Right(Rectangle box)
            {
                // Mirror of GetPoints_Left, with the tip on the right edge and the base on the
                // left.
                return new Point[] {
                    new Point(box.Left, box.Top),
                    new Point(box.Right, box.Top + (int)(box.Height/2)),
                    new Point(box.Left, box.Bottom),
                    new Point(box.Left, box.Top),
                };
            }
        }
    }
}

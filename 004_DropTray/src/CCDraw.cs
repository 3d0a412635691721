/*
 * Static GDI+ helpers that paint tray cells. CCDraw draws a cell outline chosen from a RawBar's
 * flags, plus overlays: selection and active fills, a number label, and output-mode and pallet
 * badges in the bottom-right corner. SCDraw adds simple markers: circles, a red cross and an inset
 * frame. Every method draws into the given Graphics and rectangle and keeps no state apart from
 * cached brushes. Pens and brushes made inside a method are disposed before it returns, while the
 * static readonly brushes and the DrawTool pens are shared across calls and are not disposed here.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows;

using static DalnoBex.Extend_Rectangle;
using static DalnoBex.DrawTemp;
using DropTray.Raws;
using DropTray.Datas;
using static DalnoBex.DrawTool;

namespace DropTray
{
    internal static class CCDraw
    {
        /// <summary>
        /// Shorthand for an opaque black outline.
        /// </summary>
        public static void CubeDraw(Graphics g,Rectangle rect, RawBar rw)
        => CubeDraw(g, rect, rw, Color.Black, 255);

        /// <summary>
        /// The flags are checked in a fixed order and the first match wins: IsLeft, then IsNormal,
        /// then IsEmpty. A bar that is none of these can get both the invisible and the cross
        /// marks, or neither. DC and alpha are ignored on the empty path, which always uses opaque
        /// gray.
        /// </summary>
        public static void CubeDraw(Graphics g,Rectangle rect, RawBar rw, Color DC, byte alpha)
        {
            if (rw.IsLeft)
            {
                Draw_Left(g, rect, DC,alpha,rw.IsEmpty);
                return;
            }

            if (rw.IsNormal)
            {
                Pen pen = new Pen(Color.FromArgb(alpha, DC));
                g.DrawRectangle(pen, rect);
                pen.Dispose();
                return;
            }

            if (rw.IsEmpty)
            {
                // Empty bars draw corner brackets instead of a full frame, so they read as
                // placeholders.
                Draw_Empty(g, rect, rw.IsCross,EmptyColor(255),255);
            }
            else
            {
                if (rw.Invisible) Draw_Invisible(g, rect, DC,alpha);
                if (rw.IsCross) Draw_Cross(g, rect, DC,alpha);
            }
        }

        /// <summary>
        /// Draws a red diagonal from top-left to bottom-right over a frame at half the requested
        /// alpha. For example, alpha 200 gives the frame an alpha of 100.
        /// </summary>
        private static void Draw_Invisible(Graphics g,Rectangle rect, Color DC, byte alpha)
        {
            Point lt = rect.CornerPoint(Left: true, Top: true);
            Point rb = rect.CornerPoint(Left: false, Top: false);

            var penRed = new Pen(Color.FromArgb(alpha, Color.Red));
            var pen = new Pen(Color.FromArgb(alpha/2,DC));

            g.DrawLine(penRed, lt, rb);
            g.DrawRectangle(pen, rect);

            penRed.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Despite the name, this draws only the top and bottom edges of the rectangle, with no
        /// vertical sides.
        /// </summary>
        private static void Draw_Cross(Graphics g, Rectangle rect,Color DC,byte alpha)
        {
            var pen = new Pen(Color.FromArgb(alpha,DC));

            int x1 = rect.X;
            int y1 = rect.Y;
            int x2 = rect.Right;
            int y2 = rect.Bottom;

            g.DrawLine(pen, x1, y1, x2, y1);
            g.DrawLine(pen, x1, y2, x2, y2);

            pen.Dispose();
        }

        /// <summary>
        /// Draws two L-shaped brackets: the top-left corner and the bottom-right corner. Each has a
        /// vertical arm spanning the full height and a horizontal arm one tenth of the width. A
        /// 100x40 rectangle gives 10-pixel horizontal arms. When Cross is set, the pen colour is
        /// replaced by the green cross colour and DC is dropped, but alpha is kept.
        /// </summary>
        public static void Draw_Empty(Graphics g, Rectangle rect, bool Cross,Color DC,byte alpha)
        {

            var pen = new Pen(Color.FromArgb(alpha,DC));

            if (Cross)
            {
                pen.Color = CrossLineColor(alpha);
            }

            int sideWidth = rect.Width / 10;
            int sideHeight = rect.Height;

            Point lt = rect.CornerPoint(Left: true, Top: true);
            Point rb = rect.CornerPoint(Left: false, Top: false);

            g.DrawLine(pen, lt.X, lt.Y, lt.X, lt.Y + sideHeight);
            g.DrawLine(pen, lt.X, lt.Y, lt.X + sideWidth, lt.Y);

            g.DrawLine(pen, rb.X, rb.Y, rb.X, rb.Y - sideHeight);
            g.DrawLine(pen, rb.X, rb.Y, rb.X - sideWidth, rb.Y);

            pen.Dispose();
        }

        /// <summary>
        /// Draws a right-pointing arrowhead whose tip is at the middle of the right edge. Its depth
        /// is two thirds of the height, capped at the width. A 30-pixel-high, 100-pixel-wide cell
        /// gives a depth of 20, so the arrow starts at Right-20.
        /// </summary>
        private static void Draw_Left(Graphics g, Rectangle rect, Color DC,byte alpha,bool Empty)
        {
            int half = rect.Height*2 /3;
            int width = Math.Min(half, rect.Width);

            int right = rect.Right - width;

            Point lt = rect.CornerPoint(Left: true, Top: true);
            Point lb = rect.CornerPoint(Left: true, Top: false);
            Point rt = rect.CornerPoint(Left: false, Top: true);
            Point rb = rect.CornerPoint(Left: false, Top: false);

            Point rt_L = new Point(right, rect.Y);
            Point rc_L = new Point(rect.Right, rect.Y + rect.Height / 2);
            Point rb_L = new Point(right, rect.Bottom);

            Pen pen = new Pen(Color.FromArgb(alpha,DC));
            g.DrawLines(pen, new Point[] { rt_L, rc_L, rb_L });

            // Empty closes only the small box around the arrowhead. Otherwise the top, right and
            // bottom edges of the whole cell are drawn and the left side stays open.
            if (Empty)
            {
                g.DrawLines(pen, new Point[] { rt_L, rt, rb, rb_L });
            }
            else
            {
                g.DrawLines(pen, new Point[] { lt, rt, rb, lb });
            }

            pen.Dispose();
        }

        internal static Color CrossLineColor(byte a)=>Color.FromArgb(a, 100, 200, 100);

        internal static Color EmptyColor(byte a)=>Color.FromArgb(a,Color.Gray);

        /// <summary>
        /// Alpha 50 keeps the selection fill translucent, so the cell content shows through.
        /// </summary>
        public static Color SelectedColor=> Color.FromArgb(50, Color.DarkBlue);

        public static Color ActiveColor
        => Color.FromArgb(170, Color.Red);

        /// <summary>
        /// Fills a 10-pixel-wide strip along the right edge in translucent red, inside the
        /// rectangle.
        /// </summary>
        public static void ActiveFill(Graphics g, Rectangle rect)
        {
            int w = 10;

            var recB = new Rectangle(rect.Right - w, rect.Y, w, rect.Height);

            Brush brush = new SolidBrush(ActiveColor);
            g.FillRectangle(brush, recB);

            brush.Dispose();
        }

        public static void SelectedFill(Graphics g, Rectangle rect)
        {
            Brush brush = new SolidBrush(SelectedColor);
            g.FillRectangle(brush, rect);
            brush.Dispose();
        }

        /// <summary>
        /// Draws nothing in cells narrower than 20 or shorter than 15 pixels. The text starts 20
        /// pixels left of the right edge, level with the top.
        /// </summary>
        public static void NumberDraw(Graphics g,Rectangle rect,int num,Color color)
        {
            if (rect.Width < 20||rect.Height<15) return;

            int x = rect.Right - 20;
            int y = rect.Y;

            Font font = DalnoBex.DrawTemp.GetFont(12);

            Brush brush = new SolidBrush(color);

            g.DrawString(num.ToString(), font, brush, x, y);
            font.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Cached for the life of the program and shared by every call, so it is never disposed.
        /// </summary>
        private static readonly Brush OutDataBrush = new SolidBrush(Color.SkyBlue);

        public static void OutDataDraw(Graphics g,Rectangle rect,DropTray.Datas.OutPutMode OutMode)
        =>OutDataDraw(g, rect.X, rect.Y, rect.Width, rect.Height, OutMode);

        /// <summary>
        /// Draws a square badge in the bottom-right corner with side min(12, h). Non fills it sky
        /// blue, Each draws a horizontal line through its middle, and any other mode draws a
        /// diagonal from top-right to bottom-left. The outline is drawn in every case. With h=8 the
        /// badge is 8x8.
        /// </summary>
        public static void OutDataDraw(Graphics g, int x, int y, int w, int h, DropTray.Datas.OutPutMode OutMode)
        {
            int len = Math.Min(12, h);
            int right = x + w - len;
            int bottom = y + h - len;

            if (OutMode == OutPutMode.Non)
            {
                g.FillRectangle(OutDataBrush, right, bottom, len, len);
            }
            else
            {
                if (OutMode == OutPutMode.Each)
                {
                    int cen = bottom + len / 2;
                    g.DrawLine(DrawToolI.Pen, right, cen, right + len, cen);
                }
                else
                {
                    g.DrawLine(DrawToolI.Pen, right + len, bottom, right, bottom + len);
                }
            }
            g.DrawRectangle(DrawToolI.Pen, right, bottom, len, len);
        }

        private static readonly Brush PalletAcBrush = new SolidBrush( Color.Orange);

        public static void PalletActiveDraw(Graphics g,Rectangle rect)
        =>PalletActiveDraw(g, rect.X, rect.Y, rect.Width, rect.Height);

        /// <summary>
        /// Uses the same badge size as OutDataDraw but starts two badge widths from the right. The
        /// orange square therefore sits just left of the output badge without overlapping it.
        /// </summary>
        public static void PalletActiveDraw(Graphics g,int x,int y,int w,int h)
        {
            int len = Math.Min(12, h);
            int right = (x + w - len*2);
            int bottom = y + h - len;

            g.FillRectangle(PalletAcBrush,new Rectangle(right, bottom, len, len));
        }

    }

    internal static class SCDraw
    {
        /// <summary>
        /// Built once from ActiveColor when the class is first used.
        /// </summary>
        private static readonly Brush AcBrush = new SolidBrush(CCDraw.ActiveColor);
        private static readonly Brush BlBrush = new SolidBrush(Color.Blue);

        public static void ActivePointa(Graphics g, Rectangle rect)
        => ActivePointa(g, rect, false);

        /// <summary>
        /// Fills a circle of diameter min(12, Height/2) at the top-left. With under set, y is taken
        /// from rect.Height alone, not from rect.Y.
        /// </summary>
        public static void ActivePointa(Graphics g,Rectangle rect,bool under)
        {
            int x = rect.X;
            int y = rect.Y;

            int h = rect.Height;
            int side = Math.Min(12, h / 2);

            if (under) y = rect.Height - side;
            g.FillEllipse(AcBrush, new Rectangle(x, y, side, side));
        }

        /// <summary>
        /// Same size rule as ActivePointa, but the blue circle sits at the top-right corner.
        /// </summary>
        public static void TestOpenPointa(Graphics g,Rectangle rect)
        {
            int x = rect.X;
            int y = rect.Y;

            int w = rect.Width;
            int h = rect.Height;
            int side = Math.Min(12, h / 2);

            int right = x + w - side;

            g.FillEllipse(BlBrush, new Rectangle(right, y, side, side));
        }

        /// <summary>
        /// Marks a missing cell with a red X from corner to corner.
        /// </summary>
        public static void NullCube(Graphics g,Rectangle rect)
        {
            int left = rect.X;
            int top = rect.Y;

            int w=rect.Width;
            int h=rect.Height;

            g.DrawLine(DalnoBex.DrawTool.RedPen, left, top, left + w, top + h);
            g.DrawLine(DalnoBex.DrawTool.RedPen, left + w, top, left, top + h);
        }

        /// <summary>
        /// Outlines a rectangle shrunk to 90% width and 80% height and centred in the cell. For a
        /// 100x50 cell this gives 90x40 offset by (5,5). Integer truncation can shift it by a
        /// pixel.
        /// </summary>
        public static void BankCube(Graphics g,Rectangle rect)
        {
            int left = rect.X;
            int top = rect.Y;

            int w = rect.Width;
            int h = rect.Height;

            int wW = (int)(w * 0.9f);
            int hH = (int)(h * 0.8f);

            int offX = (w - wW) / 2;
            int offY = (h - hH) / 2;

            g.DrawRectangle(DalnoBex.DrawTool.Pen, left+offX, top+offY, wW, hH);
        }

    }

}

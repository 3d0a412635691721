/*
 * Geometry helpers for Rectangle and RectangleF: drawing a float rectangle, centring on a point,
 * reading corners, and shrinking by fixed margins or by ratios of the size. No result is clamped,
 * so margins larger than the rectangle give a negative width or height. Ratio versions change
 * ratios into margins and pass them to the fixed-margin versions.
 */
using System.Drawing;

namespace DalnoBex
{
    public static class Extend_Rectangle
    {
        public static void DrawRectangle(this Graphics g, Pen pen, RectangleF rectF)
        {
            // Graphics has no DrawRectangle that takes a RectangleF, so the rectangle is split
            // into its four floats.
            g.DrawRectangle(pen, rectF.X, rectF.Y, rectF.Width, rectF.Height);
        }
        public static Rectangle GetCenterMoving(this Rectangle rect, Point pt)
        {
            // Integer halving rounds down, so a width of 5 centred on X 10 starts at 8.
            return new Rectangle(pt.X - rect.Width / 2, pt.Y - rect.Height / 2, rect.Width, rect.Height);
        }
        public static RectangleF GetCenterMoving(this RectangleF rectF, PointF ptF)
        {
            return new RectangleF(ptF.X - rectF.Width / 2, ptF.Y - rectF.Height / 2, rectF.Width, rectF.Height);
        }
        public static Point CornerPoint(this Rectangle rect, bool Left, bool Top)
        {
            // Right and Bottom are X+Width and Y+Height, one past the last pixel inside the
            // rectangle.
            var x = Left ? rect.X : rect.Right;
            var y = Top ? rect.Y : rect.Bottom;
            return new Point(x, y);
        }
        public static PointF CornerPoint(this RectangleF rect, bool Left, bool Top)
        {
            var x = Left ? rect.X : rect.Right;
            var y = Top ? rect.Y : rect.Bottom;
            return new PointF(x, y);
        }
        /// <summary>
        /// int型
        /// </summary>
        public static Rectangle GetDeflate(this Rectangle rect, int dif)
        {
            // The same margin is used on both axes.
            return GetDeflate(rect, dif, dif);
        }
        /// <summary>
        /// int型
        /// </summary>
        public static Rectangle GetDeflate(this Rectangle rect, int w, int h)
        {
            // The struct is copied so the caller's rectangle stays as it was; a negative Inflate
            // takes w from each side, so (0,0,100,50) with 10 becomes (10,10,80,30).
            var NR = rect;
            NR.Inflate(-w, -h);
            return NR;
        }
        /// <summary>
        /// int型
        /// </summary>
        public static Rectangle GetDeflate(this Rectangle rect, int l, int t, int r, int b)
        {
            // Each side has its own margin; the origin moves by l and t, and the size loses l+r
            // and t+b.
            var NR = rect;
            NR.X += l;
            NR.Y += t;
            NR.Width -= l + r;
            NR.Height -= t + b;
            return NR;
        }

        /// <summary>
        /// float型
        /// </summary>
        public static RectangleF GetDeflate(this RectangleF rect, float dif)
        {
            // The same float margin is used on both axes.
            return GetDeflate(rect, dif, dif);
        }
        /// <summary>
        /// float型
        /// </summary>
        public static RectangleF GetDeflate(this RectangleF rect, float w, float h)
        {
            // As in the int version, each side loses the margin, so the width shrinks by 2w.
            var NR = rect;
            NR.Inflate(-w, -h);
            return NR;
        }
        /// <summary>
        /// float型
        /// </summary>
        public static RectangleF GetDeflate(this RectangleF rect, float l, float t, float r, float b)
        {
            // The float version of the per-side shrink: the origin moves by l and t, and the size
            // loses l+r and t+b.
            var NR = rect;
            NR.X += l;
            NR.Y += t;
            NR.Width -= (l + r);
            NR.Height -= (t + b);
            return NR;
        }
        /// <summary>
        /// int型
        /// </summary>
        public static Rectangle GetDeflateR(this Rectangle rect, float ratio)
        {
            // One ratio is used for both axes.
            return GetDeflateR(rect, ratio, ratio);
        }
        /// <summary>
        /// int型
        /// </summary>
        public static Rectangle GetDeflateR(this Rectangle rect, float rW, float rH)
        {
            // The ratio gives a margin per side, so 0.1 on a width of 100 takes 10 from each side
            // and leaves 80; the margin is truncated to an int.
            var w = (int)(rect.Width * rW);
            var h = (int)(rect.Height * rH);
            return GetDeflate(rect, w, h);
        }
        /// <summary>
        /// float型
        /// </summary>
        public static RectangleF GetDeflateR(this RectangleF rect, float ratio)
        {
            // One ratio is used for both axes.
            return GetDeflateR(rect, ratio, ratio);
        }
        /// <summary>
        /// float型
        /// </summary>
        public static RectangleF GetDeflateR(this RectangleF rect, float rW, float rH)
        {
            // Margins stay fractional here, unlike the int version.
            var w = rect.Width * rW;
            var h = rect.Height * rH;
            return GetDeflate(rect, w, h);
        }
        /// <summary>
        /// float型
        /// </summary>
        public static RectangleF GetDeflateR(this RectangleF rect, float rL, float rT, float rR, float rB)
        {
            // Left and right margins are ratios of the width, and top and bottom margins are
            // ratios of the height.
            var l = rect.Width * rL;
            var r = rect.Width * rR;
            var t = rect.Height * rT;
            var b = rect.Height * rB;
            return GetDeflate(rect, l, t, r, b);
        }
    }
}

/*
 * More rectangle helpers: named corner points, recentring on the current origin, swapping axes,
 * and turning rectangles into edge tuples.
 */
using System.Drawing;

namespace DalnoBex
{
    public static class Extend_Rectangle2
    {
        /// <summary>
        /// int
        /// </summary>
        public static Point LT(this Rectangle rect)
        {
            return new Point(rect.Left, rect.Top);
        }
        public static Point RT(this Rectangle rect)
        {
            // Right and Bottom are one past the last pixel inside, so RT, LB and RB lie just
            // outside the filled area.
            return new Point(rect.Right, rect.Top);
        }
        public static Point LB(this Rectangle rect)
        {
            return new Point(rect.Left, rect.Bottom);
        }
        public static Point RB(this Rectangle rect)
        {
            return new Point(rect.Right, rect.Bottom);
        }

        public static Rectangle ToCenter(this Rectangle rect)
        {
            // X and Y are taken as the wanted centre, so (10,10,4,6) becomes (8,7,4,6); the change
            // is made to a copy and returned.
            rect.X -= rect.Width / 2;
            rect.Y -= rect.Height / 2;
            return rect;
        }
        public static RectangleF ToCenter(this RectangleF rect)
        {
            rect.X -= rect.Width / 2;
            rect.Y -= rect.Height / 2;
            return rect;
        }
        public static Rectangle SpinXY(this Rectangle rect)
        {
            // X swaps with Y and width with height, which mirrors the rectangle across the
            // diagonal.
            return new Rectangle(rect.Y, rect.X, rect.Height, rect.Width);
        }
        public static (int L, int T, int R, int B) ToLTRB(this Rectangle rect)
        {
            // The last two values are Right and Bottom, not Width and Height.
            return (rect.X, rect.Y, rect.Right, rect.Bottom);
        }
        public static (float L, float T, float R, float B) ToLTRB(this RectangleF rect)
        {
            return (rect.X, rect.Y, rect.Right, rect.Bottom);
        }
    }
}

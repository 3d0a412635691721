/*
 * Converts between System.Drawing Size, Point and Rectangle values and named int tuples, so code
 * can use either form.
 */
using System.Drawing;
using GeneralR;

namespace DalnoBex
{
    public static class Extend_Convert
    {
        public static Size ToSize(this (int W, int H) t) => new Size(t.W, t.H);
        public static Point ToPoint(this (int X, int Y) t) => new Point(t.X, t.Y);
        public static (int X, int Y) ToTuple(this Point p) => (p.X, p.Y);
        public static (int W, int H) ToTuple(this Size p) => (p.Width, p.Height);
        /// <summary>
        /// Only the size is kept; the rectangle's X and Y are dropped.
        /// </summary>
        public static (int W, int H) ToTuple(this Rectangle r) => (r.Width, r.Height);
        public static Size ToSize(this Rectangle r) => new Size(r.Width, r.Height);
    }
}

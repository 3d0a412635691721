/*
 * Builds vertex arrays for drawing rectangles with a pseudo-3D look. Every method derives its
 * offsets from one value b, the rectangle height times difRatio truncated to int. A 100-pixel-high
 * rectangle gives b = 15, so the shapes keep their proportions as the height changes. The methods
 * share no state beyond difRatio, and each call returns a new array.
 */
using System.Linq;
using System.Drawing;

namespace Cooperate.SR
{
    /// <summary>
    /// 立体風の描画に使う頂点群
    /// </summary>
    internal static class CubeDrawPoints
    {
        /// <summary>
        /// Five vertices: from (Right - b/2, Y + b) leftward along the line Y + b, down the left
        /// edge, across the bottom and up the right edge to Y + 2b. For (0,0,80,100), b is 15 and
        /// b/2 truncates to 7, giving (73,15), (0,15), (0,100), (80,100), (80,30).
        /// </summary>
        internal static Point[] Layer6(this Rectangle r)
        {
            int b = (int)(r.Height * difRatio);
            return new Point[] {
                new Point(r.Right - b / 2, r.Y + b),
                new Point(r.X, r.Y + b),
                new Point(r.X, r.Bottom),
                new Point(r.Right, r.Bottom),
                new Point(r.Right, r.Y + b + b) };
        }
        /// <summary>
        /// Returns nine points. The outline starts at Y + 2b on the left and cuts the top-right
        /// corner from Right - b/3 down to Y + b. It then runs diagonally from (X + b/2, Bottom) up
        /// to (X, Y + 4b), across to (Right - b, Y + 4b), and ends at (Right - b/2, Bottom - b/2).
        /// </summary>
        internal static Point[] BankOpen8(this Rectangle r)
        {
            int b = (int)(r.Height * difRatio);
            return new Point[] {
                new Point(r.X, r.Y + b * 2),
                new Point(r.X, r.Y),
                new Point(r.Right - b / 3, r.Y),
                new Point(r.Right, r.Y + b),
                new Point(r.Right, r.Bottom),
                new Point(r.X + b / 2, r.Bottom),
                new Point(r.X, r.Y + b * 4),
                new Point(r.Right - b, r.Y + b * 4),
                new Point(r.Right - b / 2, r.Bottom - b / 2) };
        }
        /// <summary>
        /// Eight points: the same clipped-corner outline closed back at (X, Y + b), which is both
        /// the first and the seventh point, then a horizontal run to Right - b on that line.
        /// </summary>
        internal static Point[] BankClose8(this Rectangle r)
        {
            int b = (int)(r.Height * difRatio);
            return new Point[] {
                new Point(r.X, r.Y + b),
                new Point(r.X, r.Y),
                new Point(r.Right - b / 3, r.Y),
                new Point(r.Right, r.Y + b),
                new Point(r.Right, r.Bottom),
                new Point(r.X, r.Bottom),
                new Point(r.X, r.Y + b),
                new Point(r.Right - b, r.Y + b) };
        }
        /// <summary>
        /// Builds one inset five-point line and returns two shifted copies of it: low is moved down
        /// by herf and side is moved right by dif; the base array itself is not returned. For
        /// (0,0,80,100), dif is 15 and herf is 7, and the first base point is (22,30), so low
        /// starts at (22,37) and side at (37,30).
        /// </summary>
        internal static Point[][] DeepIn(this Rectangle r)
        {
            int dif = (int)(r.Height * difRatio);
            int herf = dif / 2;
            Point[] bs = new Point[] {
                new Point(r.X + dif + herf, r.Y + dif * 2),
                new Point(r.X + dif, r.Y + dif * 2),
                new Point(r.X + dif, r.Bottom - dif),
                new Point(r.Right - dif * 2, r.Bottom - dif),
                new Point(r.Right - dif * 2, r.Bottom - dif - herf) };
            Point[] low = bs.Select(p => new Point(p.X, p.Y + herf)).ToArray();
            Point[] side = bs.Select(p => new Point(p.X + dif, p.Y)).ToArray();
            return new Point[][] { low, side };
        }
        /// <summary>
        /// Five corners of the rectangle, with only the top-right corner cut from (Right - b/3, Y)
        /// to (Right, Y + b).
        /// </summary>
        internal static Point[] BankCForFill(this Rectangle r)
        {
            int b = (int)(r.Height * difRatio);
            return new Point[] {
                new Point(r.X, r.Y),
                new Point(r.Right - b / 3, r.Y),
                new Point(r.Right, r.Y + b),
                new Point(r.Right, r.Bottom),
                new Point(r.X, r.Bottom) };
        }
        /// <summary>
        /// Not an extension method; traces the band below Y + b as a loop whose last point repeats
        /// the first.
        /// </summary>
        internal static Point[] Get5Point(Rectangle r)
        {
            int b = (int)(r.Height * difRatio);
            return new Point[] {
                new Point(r.X, r.Y + b),
                new Point(r.X, r.Bottom),
                new Point(r.Right, r.Bottom),
                new Point(r.Right, r.Y + b),
                new Point(r.X, r.Y + b) };
        }
        /// <summary>
        /// Seven points: an outline with the top-left corner cut from (X, Y + b) to (X + b/2, Y),
        /// back to the start, then straight across to (Right, Y + b).
        /// </summary>
        internal static Point[] Get8PointB(Rectangle r)
        {
            int b = (int)(r.Height * difRatio);
            return new Point[] {
                new Point(r.X, r.Y + b),
                new Point(r.X + b / 2, r.Y),
                new Point(r.Right, r.Y),
                new Point(r.Right, r.Bottom),
                new Point(r.X, r.Bottom),
                new Point(r.X, r.Y + b),
                new Point(r.Right, r.Y + b) };
        }
        private static readonly float difRatio = 0.15f;
    }
}

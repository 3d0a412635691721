/*
 * Maps between bytes and ratios or percentages, and scales or adds int point tuples.
 */
using System.Windows.Forms;

namespace DalnoBex
{
    public static class Extend_Math
    {
        public static float ToRatio(this byte s) => s / 255f;
        /// <summary>
        /// The scaled value is passed to MyMath.MinMax with bounds 0 and 255, and the cast
        /// truncates, so 0.5 gives 127.
        /// </summary>
        public static byte ToByteFromRatio(this float s) => (byte)MyMath.MinMax(s * 255f, 0, 255f);
        /// <summary>
        /// A percentage is first made into a ratio, so 50 gives 127.5, which truncates to 127.
        /// </summary>
        public static byte ToByteFromPer(this float s) => (byte)MyMath.MinMax((s / 100f) * 255f, 0, 255f);

        public static (int X, int Y) PlusRatio(this (int X, int Y) T, float r)
        {
            // A ratio of exactly 1 returns the input as it is; otherwise each part is truncated
            // toward zero, so (10, 15) at 0.5 gives (5, 7).
            if (r == 1) return T;
            return ((int)(T.X * r),(int)(T.Y * r));
        }

        public static (int X, int Y) Plus(this (int X, int Y) T, (int X, int Y) P)
        {
            return (T.X + P.X, T.Y + P.Y);
        }

        public static void PlusSonomama(this (int X, int Y) T, (int X, int Y) P)
        {
            T.X += P.X;
            T.Y += P.Y;
        }
    }
}

/*
 * Clamps ints and floats into a range, and scales a pair by a factor, truncating toward zero:
 * RatioPlus(10, 15, 0.5f) gives (5, 7). When min exceeds max, MinMax returns max.
 */
namespace DalnoBex
{
    public static class MyMath
    {
        public static int MinMax(int num, int min, int max)
        {
            if (num < min) num = min;
            if (max < num) num = max;
            return num;
        }

        public static float MinMax(float num, float min, float max)
        {
            if (num < min) num = min;
            if (max < num) num = max;
            return num;
        }

        public static (int x, int y) RatioPlus(int x, int y, float r) => ((int)(x * r), (int)(y * r));

    }
}

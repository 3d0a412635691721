/*
 * A byte lookup table that scales each input by a fixed ratio.
 */
using System;

namespace DalnoBex
{
    public class RatioConv : ConvData
    {
        byte[] list;

        public override byte this[byte b] => list[b];
        public RatioConv(float r)
        {
            // All 256 results are computed once and clamped through MyMath.MinMax; with r 1.5,
            // input 200 scales to 300 and is stored as 255.
            Func<int, byte> setbyte = n => (byte)MyMath.MinMax(n * r, 0, 255);
            list = new byte[256];
            for (short i = 0; i < list.Length; i++)
            {
                list[i] = setbyte(i);
            }
        }
    }
}

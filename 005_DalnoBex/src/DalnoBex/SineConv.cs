/*
 * Builds a 256-entry byte lookup table from a SineCurver's mapping.
 */
namespace DalnoBex
{
    public class SineConv : ConvData
    {
        byte[] list;

        public override byte this[byte b] => list[b];

        public SineConv(SineCurver sn)
        {
            list = new byte[256];
            for (short i = 0; i < list.Length; i++)
            {
                // The curve is evaluated once per byte, so later lookups are plain array reads.
                list[i] = sn.UserConvert((byte)i);
            }
        }
    }
}

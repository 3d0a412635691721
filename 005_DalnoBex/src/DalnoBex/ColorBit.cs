/*
 * Reads and writes colours in a flat pixel byte array that uses four bytes per pixel, with blue at
 * offset 0, green at 1 and red at 2; the fourth byte is left alone. It also converts colours to a
 * packed 0xRRGGBB int and back to three bytes, and to and from a text form of three numbers.
 * Callers pass a pixel index, so index 3 starts at byte 12.
 */
using System.Drawing;
using System.Text.RegularExpressions;

namespace DalnoBex
{
    public static class ColorBit
    {
        public static Color GetColor(byte[] bt, int i)
        {
            // The pixel index is multiplied by 4 with a shift; alpha is not read, so the result is
            // always fully opaque.
            return Color.FromArgb(bt[(i << 2) + 2], bt[(i << 2) + 1], bt[(i << 2)]);
        }
        public static void SetColor(byte[] bt, int i, Color c)
        {
            bt[(i << 2) + 2] = c.R;
            bt[(i << 2) + 1] = c.G;
            bt[(i << 2)] = c.B;
        }
        public static int GetColorInt(byte[] bt, int i)
        {
            return bt[(i << 2) + 2] << 16 | bt[(i << 2) + 1] << 8 | bt[(i << 2)];
        }
        public static int GetColorInt_Prime(byte[] bt, int i)
        {
            // Unlike GetColorInt, i here is already a byte offset, not a pixel index, so index 3
            // must be passed as 12.
            return bt[i + 2] << 16 | bt[i + 1] << 8 | bt[i];
        }

        public static int ToColorInt(Color X)
        {
            return X.R << 16 | X.G << 8 | X.B;
        }
        public static int ToColorInt(byte r, byte g, byte b)
        {
            return r << 16 | g << 8 | b;
        }
        public static byte[] IntToByte(int cint)
        {
            // Bytes come out lowest first (blue, green, red), which matches the order the pixel
            // buffer stores.
            return
                new byte[]
                {
                    (byte)((cint >> 0) & 0xff),
                    (byte)((cint >> 8) & 0xff),
                    (byte)((cint >> 16) & 0xff)
                };
        }

        public static byte[] ColorToByte(Color c)
        {
            return new byte[] { c.B, c.G, c.R };
        }

        public static Color StringToColor(string prime)
        {
            // A null string, fewer than three digit runs, or a run above 255 all fall through to
            // Color.Empty.
            if (prime != null)
            {
                byte[] t = new byte[3];
                // Only digit runs are matched, so a minus sign is dropped: "-5" is read as 5, and
                // "10 20 30 40" uses the first three.
                var a = Regex.Matches(prime, "[0-9]+");
                for (int i = 0; i < a.Count && i < 3; i++)
                {
                    if (!byte.TryParse(a[i].Value, out t[i]))
                    {
                        break;
                    }
                    if (i == 2)
                    {
                        return Color.FromArgb(t[0], t[1], t[2]);
                    }
                }
            }
            return Color.Empty;
        }
        public static string StringFromColor(Color c)
        {
            // The order is R, G, B, which StringToColor reads back in the same order.
            return MyText.CommonJoin(new byte[] { c.R, c.G, c.B });
        }
    }
}

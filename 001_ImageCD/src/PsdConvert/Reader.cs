using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;

namespace PsdConvert {
    internal static class Reader {
        internal static string ReadEncode(byte[] read, ref long I, int count) {
            var bt = new byte[count];
            Array.Copy(read, I, bt, 0L, count);
            I += count;
            // Code page 932 is Shift_JIS.
            return Encoding.GetEncoding(932).GetString(bt);
        }
        internal static uint ReadUInt(byte[] read, ref long I, int count) {
            uint result = 0u;
            // Reads the most significant byte first, so bytes 01 02 with count 2 give 0x0102,
            // which is 258.
            for (int i = count - 1; i > -1; i--) {
                uint v = read[I];
                v <<= 8 * i;
                result |= v;
                I++;
            }
            return result;
        }
        internal static int ReadInt(byte[] read, ref long I, int count) {
            int result = 0;
            for (int i = count - 1; i > -1; i--) {
                int v = read[I];
                v <<= 8 * i;
                result |= v;
                I++;
            }
            return result;
        }
        internal static short ReadShort(byte[] read, ref long I, int count) {
            int result = 0;
            for (int i = count - 1; i > -1; i--) {
                int v = read[I];
                v <<= 8 * i;
                result |= v;
                I++;
            }
            // The cast keeps the low 16 bits, so FF FF reads as -1.
            return (short)result;
        }
        internal static byte ReadByte(byte[] read, ref long I, int count) {
            // count is not used; exactly one byte is read.
            byte b = read[I];
            I++;
            return b;
        }
        internal static Bitmap ImageFromByte(byte[] bt, Size size) {
            // A zero width or height gives null instead of a bitmap.
            if (size.Width == 0 || size.Height == 0) {
                return null;
            }
            var img = new Bitmap(size.Width, size.Height);
            var data = img.LockBits(new Rectangle(Point.Empty, img.Size), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            long bufferSize = (long)Math.Abs(data.Stride) * data.Height;
            // Copies no more than the smaller of the source and the locked buffer, so short input
            // leaves the rest of the bitmap untouched.
            int copyLength = (int)Math.Min(bt.Length, bufferSize);
            Marshal.Copy(bt, 0, data.Scan0, copyLength);
            img.UnlockBits(data);
            return img;
        }
        internal static void FourBaiSkip(ref long I) {
            int r = (int)I % 4;
            if (r != 0) {
                I += 4 - r;
            }
        }
    }
}

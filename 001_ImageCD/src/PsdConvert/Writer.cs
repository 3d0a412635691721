/*
 * Writes big-endian integers, raw bytes and Shift_JIS strings into a preallocated array, advancing
 * the shared position I.
 */
using System.Text;

namespace PsdConvert {
    internal static class Writer {
        internal static void WriteInt(byte[] file, ref long I, int count, int num) {
            for (int i = count - 1; i > -1; i--) {
                // Writes the most significant byte first and keeps only the low count bytes, so
                // 258 with count 2 writes 01 02.
                file[I] = (byte)(num >> 8 * i);
                I++;
            }
        }
        internal static void WriteUInt(byte[] file, ref long I, int count, uint num) {
            for (int i = count - 1; i > -1; i--) {
                file[I] = (byte)(num >> 8 * i);
                I++;
            }
        }
        internal static void WriteByte(byte[] file, ref long I, byte[] bt) {
            for (int i = 0; i < bt.Length; i++) {
                file[I] = bt[i];
                I++;
            }
        }
        internal static void WriteString(byte[] file, ref long I, string st) {
            var bt = GetStringBytes(st);
            WriteByte(file, ref I, bt);
        }
        internal static byte[] GetStringBytes(string st) {
            // Uses code page 932, matching Reader.ReadEncode.
            return Encoding.GetEncoding(932).GetBytes(st);
        }
    }
}

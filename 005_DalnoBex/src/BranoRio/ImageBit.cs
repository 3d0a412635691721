/*
 * Converts between a Bitmap and a flat byte array of its pixels. The array uses 32-bit ARGB
 * layout, four bytes per pixel, row by row. BitToImg can rebuild what ImgToBit produced when it is
 * given the same size.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace BranoRio {
    /// <summary>
    /// 画像変換
    /// </summary>
    public static class ImageBit {
        /// <summary>
        /// Bitmapからbyte配列を作成
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        public static Byte[] ImgToBit(Bitmap img) {
            int width = img.Width;
            int height = img.Height;

            BitmapData bd = img.LockBits(new Rectangle(0, 0, width, height),
                    ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

            // With Format32bppArgb each row is width*4 bytes, so a 10x5 image gives 200 bytes,
            // which is the whole locked area.
            Byte[] buf = new Byte[width * height * 4];
            Marshal.Copy(bd.Scan0, buf, 0, buf.Length);
            img.UnlockBits(bd);
            return buf;
        }

        /// <summary>
        /// byte配列からBitmapを作成
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        public static Bitmap BitToImg(Byte[] buf, Size s) {
            int width = s.Width;
            int height = s.Height;
            Bitmap bmp2 = new Bitmap(width, height);
            BitmapData bd2 = bmp2.LockBits(new Rectangle(0, 0, width, height),
                    ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

            // Expects buf to hold width*height*4 bytes for s, as ImgToBit returns.
            Marshal.Copy(buf, 0, bd2.Scan0, buf.Length);
            bmp2.UnlockBits(bd2);
            return bmp2;
        }

    }

}

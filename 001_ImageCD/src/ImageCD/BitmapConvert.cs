using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ImageCD {
    /// <summary>
    /// Converts between Bitmaps and 32bpp byte arrays (B,G,R,A per pixel, rows W*4 bytes with no
    /// padding) and resizes Bitmaps.
    /// </summary>
    public static class BitmapConvert {

        /// <summary>
        /// Null data or an empty size gives null.
        /// </summary>
        public static Bitmap ToBitmap(this byte[] bgra, Size size) {
            if (bgra == null || size.Width <= 0 || size.Height <= 0) { return null; }
            var img = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
            var data = img.LockBits(new Rectangle(Point.Empty, size), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            int row = size.Width * 4;
            for (int y = 0; y < size.Height; y++) {
                Marshal.Copy(bgra, y * row, data.Scan0 + y * data.Stride, row);
            }
            img.UnlockBits(data);
            return img;
        }

        public static byte[] ToByteData(this Bitmap img) {
            if (img == null) { return null; }
            int row = img.Width * 4;
            var bt = new byte[row * img.Height];
            var data = img.LockBits(new Rectangle(Point.Empty, img.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < img.Height; y++) {
                Marshal.Copy(data.Scan0 + y * data.Stride, bt, y * row, row);
            }
            img.UnlockBits(data);
            return bt;
        }

        /// <summary>
        /// The new size is truncated: 101 px at 0.5 becomes 50 px.
        /// </summary>
        public static Bitmap ZoomChange(Bitmap source, float zoom) {
            return ZoomChange(source, new Size((int)(source.Width * zoom), (int)(source.Height * zoom)));
        }

        /// <summary>
        /// Always returns a new Bitmap, so the caller may dispose the source; at the same size it
        /// is an exact 32bpp copy.
        /// </summary>
        public static Bitmap ZoomChange(Bitmap source, Size size) {
            if (source.Size == size) { return source.ToByteData().ToBitmap(size); }
            var img = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(img))
            using (var attr = new ImageAttributes()) {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                // Mirrors the edge pixels so the border does not fade into transparency.
                attr.SetWrapMode(WrapMode.TileFlipXY);
                g.DrawImage(source, new Rectangle(Point.Empty, size), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, attr);
            }
            return img;
        }
    }
}

using System.Drawing;
using System.Drawing.Imaging;

namespace ImageCD {
    public static class ImageDraw {
        /// <summary>
        /// Draws the bitmap into the rectangle at the given alpha (1 = opaque); the Pale filter
        /// halves it.
        /// </summary>
        public static void _Draw(Graphics g, Bitmap img, float x, float y, float w, float h, float alpha, ViewFilter filter) {
            if (filter == ViewFilter.Pale) alpha /= 2;
            var rect = new RectangleF(x, y, w, h);
            if (alpha >= 1f) {
                g.DrawImage(img, rect);
                return;
            }
            using (var ia = new ImageAttributes()) {
                ia.SetColorMatrix(new ColorMatrix { Matrix33 = alpha });
                var dest = new[] { new PointF(x, y), new PointF(x + w, y), new PointF(x, y + h) };
                g.DrawImage(img, dest, new RectangleF(0, 0, img.Width, img.Height), GraphicsUnit.Pixel, ia);
            }
        }
    }
}

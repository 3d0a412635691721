using DalnoBex;
using GeneralR;
using System.Drawing;

namespace ImageCD {
    public static class ImageDrawSecond {
        /// <summary>
        /// Draws the layers of img into a view of viewSize, the headSize canvas fitted and centred,
        /// then outlines the canvas in red.
        /// </summary>
        public static void SubViewCoreDraw(Graphics g, ICipe img, Size headSize, Size viewSize) {
            var drawParams = new DrawParamsData(viewSize, headSize, 0);
            drawParams.GetParams1(out PointF zero, out float zoom);

            foreach (var i in img.InClayers()) {
                var v = CipeConvert.ByteToView(i);
                if (v.Img == null) { continue; }
                float x = zero.X + (v.XY.X - v.WH.Width / 2) * zoom;
                float y = zero.Y + (v.XY.Y - v.WH.Height / 2) * zoom;
                ImageDraw._Draw(g, v.Img, x, y, v.WH.Width * zoom, v.WH.Height * zoom, 1, ViewFilter.None);
                v.Img.Dispose();
            }

            var drawRect = drawParams.GetDrawRectF();
            g.DrawRectangle(DrawTool.RedPen, drawRect.X, drawRect.Y, drawRect.Width, drawRect.Height);
        }

        /// <summary>
        /// The thread-line copy of an image: each visible pixel on the edge of a shape becomes
        /// opaque black, everything else transparent.
        /// </summary>
        public static Bitmap ItoFilteringImg(Bitmap img) {
            int w = img.Width, h = img.Height;
            var src = img.ToByteData();
            var dst = new byte[src.Length];
            bool seen(int x, int y) => 0 <= x && x < w && 0 <= y && y < h && src[(y * w + x) * 4 + 3] != 0;

            for (int y = 0; y < h; y++) {
                for (int x = 0; x < w; x++) {
                    if (seen(x, y) && !(seen(x - 1, y) && seen(x + 1, y) && seen(x, y - 1) && seen(x, y + 1))) {
                        dst[(y * w + x) * 4 + 3] = 255;
                    }
                }
            }
            return dst.ToBitmap(new Size(w, h));
        }
    }
}

/*
 * Draws bitmaps centred on a GDI+ surface at a Pos offset, zoom and alpha (both percentages),
 * outlines that placement, and edits 32bpp ARGB pixels. The pixel routines share one path: lock
 * the bitmap as Format32bppArgb, copy its bytes to a managed array, let a Byte* routine walk each
 * 4-byte BGRA pixel, then copy back and unlock. Draw and ViewDraw fade through AlphaConvert, so
 * the caller's bitmap keeps its own pixels. ZoomChange rescales by drawing through Draw.
 */
namespace DropTray
{
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;

    using IceDatas;

    static class Composit
    {
        #region ネット上引用

        public static void Draw(Graphics g, Size size, Bitmap source, Point point)
        {
            var pos = new Pos(point);

            Draw(g, size, source, pos);
        }

        /// <summary>
        /// Centres the zoomed image on the surface, then shifts it by pos.Point. Example: surface
        /// 200x100, source 40x20, Zoom 50 and Point (10,0) give a 20x10 image at x = 100 + 10 - 10
        /// = 100, y = 50 + 0 - 5 = 45.
        /// </summary>
        public static void Draw(Graphics g, Size size, Bitmap source, Pos pos)
        {
            if (source == null) return;

            var w = size.Width;
            var h = size.Height;
            //合成前のサイズを2で割りゼロ地点を中心地にし、移動量足す
            float x, y;
            //拡大縮小用
            float wed = (source.Width * pos.Zoom) / 100.0f;
            float hed = (source.Height * pos.Zoom)/ 100.0f;

            // w / 2 and h / 2 are integer divisions, so an odd surface size puts the centre half a
            // pixel up or to the left.
            x = w / 2 + pos.Point.X - (source.Width * pos.Zoom) / 100.0f / 2;
            y = h / 2 + pos.Point.Y - (source.Height * pos.Zoom) / 100.0f / 2;
                        
            // This is an exact float test: any Alpha other than 100 builds a faded full-size copy,
            // which is drawn and disposed at once.
            if (pos.Alpha != 100.0f)
            {
                using (var faded = AlphaConvert(source, pos.Alpha))
                {
                    g.DrawImage(faded, x, y, wed, hed);
                }
                return;
            }

            g.DrawImage(source, x, y, wed, hed);
        }

        #endregion

        #region キャンバス企画

        /// <summary>
        /// 基本 pos情報を使った画像描画メソッド
        /// </summary>
        /// <param name="g"></param>
        /// <param name="im"></param>
        /// <param name="pos"></param>
        /// <param name="zoom"></param>
        /// <param name="viewsize"></param>
        public static void ViewDraw(Graphics g, Bitmap im, Pos pos, float zoom, Size viewsize)
        {
            float cW = viewsize.Width / 2.0f;
            float cH = viewsize.Height / 2.0f;

            ViewDraw(g, im, pos, zoom, cW, cH);
        }

        /// <summary>
        /// Both the image size and the pos offset are multiplied by the view zoom, while pos.Zoom,
        /// a percentage, scales only the image. Example: a 100x50 image, zoom 2, pos.Zoom 50, Point
        /// (5,0) and centre (150,100) give w 100, h 50, x = 150 - 50 + 10 = 110 and y = 100 - 25 =
        /// 75.
        /// </summary>
        public static void ViewDraw(Graphics g, Bitmap im, Pos pos, float zoom, float cW, float cH)
        {
            if (im == null) return;

            //おおもとの画像を、非影響な画像にする
            Bitmap image = null;
            //透明度の調整
            if (pos.Alpha != 100.0f)
            {
                image = AlphaConvert(im, pos.Alpha);
            }
            else image = im;

            //ズーム値、ピクセルサイズ
            var poZo = pos.Zoom / 100.0f;
            float w, h;
            w = im.Width * zoom * poZo;
            h = im.Height * zoom * poZo;

            //移動ポイント
            float px, py;
            px = pos.Point.X * zoom;
            py = pos.Point.Y * zoom;
         
            float x, y;
            x = cW - (w / 2) + px;
            y = cH - (h / 2) + py;

            g.DrawImage(image, x, y, w, h);         
            // Only the temporary faded copy is disposed; im stays with the caller.
            if (image != im) image.Dispose();
        }

        /// <summary>
        /// 中心から外周まで囲い線を描く
        /// </summary>
        /// <param name="g"></param>
        /// <param name="im"></param>
        /// <param name="pos"></param>
        /// <param name="zoom"></param>
        /// <param name="viewsize"></param>
        /// <param name="c"></param>
        public static void Border(Graphics g, Bitmap im, Pos pos, float zoom, Size viewsize, Color c)
        {
            float cW = viewsize.Width / 2.0f;
            float cH = viewsize.Height / 2.0f;

            Pen p = new Pen(c, 1.5f);

            //ズーム値、ピクセルサイズ
            float w, h;
            // The size uses the view zoom without pos.Zoom, so the outline matches the image at
            // 100 percent; the offset is scaled as in ViewDraw.
            w = im.Width * zoom;
            h = im.Height * zoom;

            //移動ポイント
            float px, py;
            px = pos.Point.X * zoom;
            py = pos.Point.Y * zoom;

            float x, y;
            x = cW - (w / 2) + px;
            y = cH - (h / 2) + py;

            g.DrawRectangle(p, x, y, w, h);
        }

        public static void Border(Graphics g, Bitmap im, Pos pos, float zoom, Size viewsize)
        {
            Border(g, im, pos, zoom, viewsize, Color.Black);
        }
        #endregion

        #region 画像加工
        /// <summary>
        /// Scales alpha in place on img itself. The w*h*4 buffer matches the locked stride because
        /// 32bpp rows need no padding.
        /// </summary>
        public static void AlphaChange(Bitmap img, float per)
        {
            int w = img.Width;
            int h = img.Height;

            //1ピクセル32BitARGB
            BitmapData data = img.LockBits(
                new Rectangle(0, 0, w, h),
                ImageLockMode.ReadWrite,
                PixelFormat.Format32bppArgb
            );

            byte[] image = new byte[w * h * 4];
            Marshal.Copy(data.Scan0, image, 0, image.Length);

            ByteAlpha(image, per);

            Marshal.Copy(image, 0, data.Scan0, image.Length);
            img.UnlockBits(data);
        }

        /// <summary>
        /// Copies the pixels out, fades the copy and writes it into a new bitmap of the same size;
        /// the caller owns the result and should dispose it.
        /// </summary>
        public static Bitmap AlphaConvert(Bitmap img, float per)
        {
            Bitmap result = new Bitmap(img.Width, img.Height);
            int w = img.Width;
            int h = img.Height;

            byte[] im = new byte[w * h * 4];

            BitmapData data = img.LockBits(
            new Rectangle(0, 0, w, h),
            ImageLockMode.ReadWrite,
            PixelFormat.Format32bppArgb
            );

            Marshal.Copy(data.Scan0, im, 0, im.Length);
            img.UnlockBits(data);


            ByteAlpha(im, per);


            BitmapData res = result.LockBits(
                new Rectangle(0, 0, w, h),
                ImageLockMode.ReadWrite,
                PixelFormat.Format32bppArgb
            );

            Marshal.Copy(im, 0, res.Scan0, im.Length);
            result.UnlockBits(res);

            return result;
        }

        /// <summary>
        /// Sets the RGB of every visible pixel to c in place while each pixel keeps its alpha,
        /// leaving a one-colour silhouette.
        /// </summary>
        public static void ColorClip(Bitmap img, Color c)
        {
            int w = img.Width;
            int h = img.Height;

            //1ピクセル32BitARGB
            BitmapData data = img.LockBits(
                new Rectangle(0, 0, w, h),
                ImageLockMode.ReadWrite,
                PixelFormat.Format32bppArgb
            );

            byte[] image = new byte[w * h * 4];
            Marshal.Copy(data.Scan0, image, 0, image.Length);

            ByteColorClip(image, c);

            Marshal.Copy(image, 0, data.Scan0, image.Length);
            img.UnlockBits(data);
        }
        #endregion

        #region 画像加工サブ
        /// <summary>
        /// Offset 3 of each BGRA pixel is alpha, and per is a percentage. The result is truncated,
        /// so alpha 200 at per 50 becomes 100 and alpha 1 becomes 0. Above 100 the value can pass
        /// 255 and the unchecked byte cast wraps: 200 at per 150 gives 300, stored as 44.
        /// </summary>
        public static void ByteAlpha(byte[] cat,float per)
        {
            for (int i = 0; i < cat.Length / 4; i++)
            {
                //透明部分は、それを維持
                if (cat[i * 4 + 3] == 0) continue;

                float alpha = cat[i * 4 + 3];
                alpha *= (per / 100.0f);

                cat[i * 4 + 3] = (byte)(int)alpha;
            }
        }

        public static void ByteColorClip(byte[] cat, Color c)
        {
            for (int i = 0; i < cat.Length / 4; i++)
            {
                //透明部分は、それを維持
                if (cat[i * 4 + 3] == 0) continue;

                cat[i * 4] = c.B;
                cat[i * 4 + 1] = c.G;
                cat[i * 4 + 2] = c.R;
            }
        }

        /// <summary>
        /// Blends buffer dog over cat in place, weighted by dog's alpha. Pixels where dog is fully
        /// transparent are skipped, and the loop length comes from cat, so dog must be at least as
        /// long. Example: cat alpha 128 and red 100 under dog alpha 51 and red 200 give A = 128 +
        /// 127 * 0.2 = 153.4, stored as 153, and R = 100 + 100 * 0.2 = 120.
        /// </summary>
        public static void ToByteFromByte(byte[] cat,byte[] dog)
        {


            for (int i = 0; i < cat.Length / 4; i++)
            {
                //透明部分は、それを維持
                if (dog[i * 4 + 3] == 0) continue;

                float bA = cat[i * 4 + 3];
                float bR, bG, bB;
                bR = cat[i * 4 + 2];
                bG = cat[i * 4 + 1];
                bB = cat[i * 4];

                float fA = dog[i * 4 + 3];
                float fR, fG, fB;
                fR = dog[i * 4 + 2];
                fG = dog[i * 4 + 1];
                fB = dog[i * 4];

                float A, R, G, B;

                A = bA + (255 - bA) * (fA / 255.0f);
                R = bR + (fR - bR) * (fA / 255.0f);
                G = bG + (fG - bG) * (fA / 255.0f);
                B = bB + (fB - bB) * (fA / 255.0f);

                cat[i * 4 + 3] = (byte)(int)A;
                cat[i * 4 + 2] = (byte)(int)R;
                cat[i * 4 + 1] = (byte)(int)G;
                cat[i * 4] = (byte)(int)B;
            }
        }
        #endregion

        #region 画像加工座標系
        /// <summary>
        /// A ratio of exactly 1 returns a clone. Otherwise the canvas is Width*ratio by
        /// Height*ratio, truncated, so 101 pixels at 0.5 become 50; a side truncated to 0 makes the
        /// Bitmap constructor throw. The source is drawn through Draw with Pos.Default's Zoom
        /// multiplied by ratio.
        /// </summary>
        public static Bitmap ZoomChange(Bitmap source, float ratio)
        {
            Bitmap result;

            if (ratio == 1.0f) return (Bitmap)source.Clone();       

            int w = (int)(source.Width * ratio);
            int h = (int)(source.Height * ratio);

            result = new Bitmap(w,h);
            Graphics g = Graphics.FromImage(result);
            Pos pos = IceDatas.Pos.Default;
            pos.Zoom *= ratio;

            Draw(g, result.Size, source, pos);
            g.Dispose();

            return result;

        }
        #endregion

        #region Hash
        /// <summary>
        /// 配列の中身を比較する
        /// </summary>
        /// <param name="dog"></param>
        /// <param name="cat"></param>
        /// <returns></returns>
        public static bool HashCheck(byte[] dog, byte[] cat)
        {
            // Returns false on a length mismatch or at the first differing byte, and true
            // otherwise, including for two empty arrays; a null array throws on Length.
            if (dog.Length != cat.Length) return false;

            for(int i = 0; i < dog.Length;i++)
            {
                if (dog[i] != cat[i]) return false;
            }

            return true;
        }
        #endregion
    }
}

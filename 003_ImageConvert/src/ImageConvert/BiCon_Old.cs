/*
 * Moves pixels between GDI+ bitmaps and flat 32bpp ARGB byte arrays, four bytes per pixel in B, G,
 * R, A memory order, and edits those arrays in place. ColorChange runs a bitmap through
 * ToByteData, ColorMask and ToBitmap32. Draw scales and centres a bitmap, and for partial opacity
 * draws a faded copy made by AlphaConvert and ByteAlpha. DifRed marks where two same-layout
 * buffers differ in alpha.
 */
using DalnoBex;
using IceDatas;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ImageConvert
{
    public static class BiCon_Old
    {
        static Bitmap ToBitmap32(byte[] bt, Size size)
        {
            // Returns null for a zero dimension or missing data. bt must hold no more than
            // Width*Height*4 bytes, since the copy writes bt.Length bytes from Scan0 and a 32bpp
            // row has no padding.
            if (size.Width == 0 || size.Height == 0 || bt == null) return null;

            Bitmap bitmap = new Bitmap(size.Width, size.Height);

            BitmapData data =
                bitmap.LockBits(
                    new Rectangle(Point.Empty, bitmap.Size),
                    ImageLockMode.WriteOnly,
                    PixelFormat.Format32bppArgb);

            Marshal.Copy(bt, 0, data.Scan0, bt.Length);

            bitmap.UnlockBits(data);
            return bitmap;
        }

        static byte[] ToByteData(Bitmap img)
        {
            if ( img == null ) return null;
            byte[] dst = new byte[img.Width * img.Height * 4];
            BitmapData bmpData = img.LockBits(new Rectangle(Point.Empty,img.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

            Marshal.Copy(bmpData.Scan0, dst, 0, dst.Length);
            img.UnlockBits(bmpData);

            return dst;
        }
        static void Draw(Graphics g, Size size, Bitmap source, Pos pos)
        {
            if (source == null) return;

            int cavasWidth = size.Width;
            int cavasHeight = size.Height;

            float x, y;
            float w = source.Width * pos.Zoom / 100f;
            float h = source.Height * pos.Zoom / 100f;

            // Centres the scaled image on the canvas centre, then shifts it by pos.Point. For
            // example, canvas width 101, source width 40, zoom 50 and Point.X 0 give w 20 and x =
            // 50 - 10 = 40; the canvas half-width uses integer division.
            x = cavasWidth / 2 + pos.Point.X - (source.Width * pos.Zoom / 100f / 2);
            y = cavasHeight / 2 + pos.Point.Y - (source.Height * pos.Zoom / 100f / 2);

            if(pos.Alpha != 100)
            {
                // AlphaConvert returns a new bitmap whenever the percentage is not 100, so
                // disposing the faded copy never disposes source.
                using (var faded = AlphaConvert(source, pos.Alpha)) g.DrawImage(faded, x, y, w, h);
                return;
            }

            
            g.DrawImage(source,x,y,w,h);
        }


        static Bitmap AlphaConvert(Bitmap img, float per)
        {
            if (img == null) return null;
            // At exactly 100 the input instance itself is returned, not a copy.
            if (per == 100f) return img;
            int w = img.Width; int h = img.Height;

            byte[] bt = new byte[w * h * 4];
            BitmapData bmpData = img.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

            Marshal.Copy(bmpData.Scan0, bt, 0, bt.Length);
            img.UnlockBits(bmpData);

            ByteAlpha(bt, per);

            Bitmap nBit = new Bitmap(w, h);
            BitmapData InData = nBit.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            Marshal.Copy(bt, 0, InData.Scan0, bt.Length);
            nBit.UnlockBits(InData);
            return nBit;
        }
        static void ByteAlpha(byte[] cat, float per)
        {
            int CountI = cat.Length / 4;
            for (int i = 0; i < CountI; i++)
            {
                if (cat[i * 4 + 3] != 0)
                {
                    
                    // Scales alpha by per percent and clamps it to 0–255. Alpha 200 at 50 gives
                    // 100; at 150 it gives 300, clamped to 255. Fully transparent pixels stay at
                    // 0.
                    short Result = (short)((per / 100) * cat[i * 4 + 3]);
                    if (Result < 0) Result = 0;
                    else if (Result > 255) Result = 255;
                    cat[i * 4 + 3] = (byte)Result;
                }
            }
        }
        static Bitmap ColorChange(Bitmap img, Color c)
        {
            if (img == null) return null;
            byte[] dst = ToByteData(img);
            
            
            ColorMask(dst, c);
            return ToBitmap32(dst, img.Size);
            
        }

        static void ColorMask(byte[] bt, Color color)
        {
            int PointCount = bt.Length / 4;

            // color.R ends up in byte 2 and color.B in byte 0, which are the R and B slots of the
            // B, G, R, A layout. Alpha is untouched, so only visible pixels take the colour and
            // the shape is kept.
            byte BaB = color.R;
            byte BaG = color.G;
            byte BaR = color.B;
            for (int i = 0; i < PointCount; i++)
            {
                if (bt[i * 4 + 3] != 0)
                {
                    bt[i * 4] = BaR;
                    bt[i * 4 + 1] = BaG;
                    bt[i * 4 + 2] = BaB;
                }
            }
        }

        /// <summary>
        /// Both arrays use the same pixel layout, and dog must be at least as long as cat. Where
        /// cat is more opaque, its alpha is halved (200 against 100 gives 100) and it is tinted
        /// green. Where dog is more opaque, cat takes dog's alpha and a dark red tint. Equal alphas
        /// are left unchanged.
        /// </summary>
        public static void DifRed(byte[] cat, byte[] dog)
        {
            int Count = cat.Length/4;
            for (int i = 0; i < Count; i++)
            {
                if (cat[i * 4 + 3] != 0 || dog[i * 4 + 3] != 0)
                {
                    if (cat[i * 4 + 3] > dog[i * 4 + 3])
                    {
                        cat[i * 4 + 3] = (byte)(cat[i * 4 + 3] / 2);
                        ColorBit.SetColor(cat, i, Color.Green);
                    }
                    else if (cat[i * 4 + 3] < dog[i * 4 + 3])
                    {
                        cat[i * 4 + 3] = dog[i * 4 + 3];
                        ColorBit.SetColor(cat, i, Color.DarkRed);
                    }
                }
            }
        }
    }
}

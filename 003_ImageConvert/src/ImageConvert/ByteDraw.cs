/*
 * Resamples one 4-byte-per-pixel image onto a canvas of another size with bilinear interpolation,
 * and also holds a nearest-neighbour rescale for two-dimensional byte grids. Draw maps each canvas
 * pixel centre into source space and asks GetFloat for one channel at a time.
 */
using DalnoBex;

namespace ImageConvert
{
    public static class ByteDraw
    {

        public static void Draw(byte[] canvas, int w, int h, byte[] dog, int dw, int dh)
        {
            for (int y = 0; y < h; y++)
            {
                // Maps the pixel centre into source rows. For example, h 4, dh 8 and y 0 give 0.5,
                // so source rows 0 and 1 are mixed equally.
                float di = (y + 0.5f) / h * dh - 0.5f;
                int dyInt = (int)di;
                float dyDif = di - dyInt;

                // GetFloat reads the next row and column, so samples whose integer part reaches
                // the last row or column are skipped, and those canvas pixels keep their old
                // values.
                if(dyInt < 0 || dyInt >= dh - 1) continue;
                for (int x = 0; x < w; x++)
                {
                    float dj = (x + 0.5f) / w * dw - 0.5f;
                    int dxInt = (int)dj;
                    float dxDif = dj-dxInt;

                    if(dxInt < 0 || dxInt >= dw - 1) continue;
                    int dogIndex = (dyInt * dw + dxInt) * 4;
                    float ab = GetFloat(dog, dogIndex, dw, dxDif, dyDif, 3);
                    // Only samples with some alpha write to the canvas, and all four channels are
                    // replaced rather than blended.
                    if(ab == 0f) continue;

                    float br = GetFloat(dog, dogIndex, dw, dxDif, dyDif, 2);
                    float bg = GetFloat(dog, dogIndex, dw, dxDif, dyDif, 1);
                    float bb = GetFloat(dog, dogIndex, dw, dxDif, dyDif, 0);


                    int cIndex = (y * w + x) * 4;
                    canvas[cIndex + 3] = (byte)ab;
                    canvas[cIndex + 2] = (byte)br;
                    canvas[cIndex + 1] = (byte)bg;
                    canvas[cIndex] = (byte)bb;
                }
            }
        }

        /// <summary>
        /// Interpolates channel bit along x in the top row, then in the row below (dw*4 bytes
        /// further on), then blends the two results by the y fraction.
        /// </summary>
        static float GetFloat(byte[] dog, int dIndex, int dw,  float dxDifRatio, float dyDifRatio, byte bit)
        {
            float top = dog[dIndex + bit] * (1f - dxDifRatio) + dog[dIndex + 4 + bit] * dxDifRatio;
            dIndex += dw * 4;
            float dn = dog[dIndex + bit] * (1f - dxDifRatio) + dog[dIndex + 4 + bit] * dxDifRatio;
            return top * (1f - dyDifRatio) + dn * dyDifRatio;
        }




        /// <summary>
        /// Steps through the source by the size ratio and truncates the position. Source width 10
        /// scaled to 4 samples columns 0, 2, 5 and 7, stepping 2.5 each time. Any exception inside
        /// returns null instead of propagating.
        /// </summary>
        static byte[,] SimpleRescaleImage(byte[,] data, int hxSize, int hySize)
        {
            try
            {
                int srcWidth = data.GetLength(0);
                int srcHeight = data.GetLength(1);

                double srcX, srcY;
                double ratioX = (double)srcWidth / hxSize;
                double ratioY = (double)srcHeight / hySize;

                byte[,] destination = new byte[hxSize, hySize];
                srcY = 0;

                for (int y = 0; y < hySize; y++)
                {
                    srcX = 0;
                    for (int x = 0; x < hxSize; x++)
                    {
                        destination[x, y] = data[(int)srcX, (int)srcY];
                        srcX += ratioX;
                    }
                    srcY += ratioY;
                }

                return destination;
            }
            catch
            {
                return null;
            }
        }
    }
}

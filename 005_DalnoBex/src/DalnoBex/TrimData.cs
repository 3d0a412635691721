/*
 * Holds an original width and height and a centred trim size that is kept within them. Trims can
 * be set directly, as fractions of the original, or as padding fractions, and are read back as a
 * size, as fractions, or as a centred rectangle in original coordinates. Originals must be set
 * before trims, because each trim setter clamps against the current original.
 */
using System;
using System.Drawing;

namespace DalnoBex
{
    public class TrimData
    {
        int originalW;
        int originalH;
        int trimW;
        int trimH;

        public void SetOriginalW(int value)
        {
            if (value < 0) { value = 0; }
            originalW = value;
        }
        public void SetOriginalH(int value)
        {
            if (value < 0) { value = 0; }
            originalH = value;
        }
        public void SetTrimW(int value)
        {
            // The upper clamp comes first, so with an original of 0 any value ends as 0.
            if (OriginalW < value) { value = OriginalW; }
            if (value < 0) { value = 0; }
            trimW = value;
        }
        public void SetTrimH(int value)
        {
            if (OriginalH < value) { value = OriginalH; }
            if (value < 0) { value = 0; }
            trimH = value;
        }
        public int OriginalW => originalW;
        public int OriginalH => originalH;
        public int TrimW => trimW;
        public int TrimH => trimH;

        public void SetOriginal(Size s)
        {
            SetOriginal(s.Width, s.Height);
        }
        public void SetOriginal(int w, int h)
        {
            SetOriginal(w, h, true);
        }
        /// <summary>
        /// With reset, the trim becomes the full new size; without it, the old trim is only clamped
        /// to fit the new original.
        /// </summary>
        public void SetOriginal(int w, int h, bool reset)
        {
            SetOriginalW(w);
            SetOriginalH(h);
            if (reset)
            {
                SetTrimW(w);
                SetTrimH(h);
            }
            else
            {
                SetTrimW(TrimW);
                SetTrimH(TrimH);
            }
        }
        public void SetTrim(int w, int h)
        {
            SetTrimW(w);
            SetTrimH(h);
        }
        public void SetTrimFromPadPer(float xf, float yf)
        {
            // Padding fractions are turned into kept fractions, so 0.2 padding keeps 0.8 of each
            // side.
            SetTrimFromPer(1f - xf, 1f - yf);
        }
        public void SetTrimFromPer(float xf, float yf)
        {
            float fw = OriginalW * xf;
            float fh = OriginalH * yf;

            // Rounding up means a fractional trim is never smaller than asked; 101 × 0.5 = 50.5
            // becomes 51.
            int iw = (int)Math.Ceiling(fw);
            int ih = (int)Math.Ceiling(fh);
            SetTrimW(iw);
            SetTrimH(ih);
        }
        public void GetTrimPer(out float xf, out float yf)
        {
            // With a zero original, the float division gives NaN or infinity instead of throwing.
            xf = (float)trimW / originalW;
            yf = (float)trimH / originalH;
        }
        public Size GetTrimSize() => new Size(trimW, trimH);

        public RectangleF GetTrimRectF()
        {
            // The trim is centred, so an original of 100 with a trim of 51 starts at 24.5.
            float x = (originalW - trimW) / 2f;
            float y = (originalH - trimH) / 2f;
            return new RectangleF(x, y, trimW, trimH);
        }

        public bool IsEmpty
        {
            get
            {
                // Returns false when either original side is below 1 and true only when both are
                // at least 1.
                if (OriginalW < 1) { return false; }
                if (OriginalH < 1) { return false; }
                return true;
            }
        }
    }
}

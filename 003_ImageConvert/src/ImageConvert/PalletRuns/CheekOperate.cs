/*
 * Overlays a tiled pattern image on an ICipe's 4-byte-per-pixel data and passes the result to each
 * base map through CheekOnAttack. Patterns are looked up by file name in the pallet folder, then
 * in its "pattern" subfolder, and are cached in a static dictionary. A failed lookup is cached as
 * null, so a missing file is not searched for again. Two modes build the coloured canvas. Normal
 * mode scales the source alpha by a fixed percentage, while the colour mode also weights it by the
 * pixel's brightness. Both write each pixel through PixelCompo_MaskAndColor2 into a new zeroed
 * array.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ImageCD;
using ImageCD.PalletData;
using ImageCD.PalletData.ApData;
using DalnoBex;
using GeneralR;
using ImageConvert.ByteImages;

namespace ImageConvert.PalletRuns
{
    internal static class CheekOperate
    {
        /// <summary>
        /// Cache shared by all calls and keyed by image head; a null value records that neither
        /// path held the file.
        /// </summary>
        private static Dictionary<string, Bitmap> ImageDic { get; } = new Dictionary<string, Bitmap>();

        private static void CheakPattarnCreate(string head)
        {
            if (head.IsNothing()) return;
            // The root pallet folder is checked before the pattern subfolder, so a file in the
            // root takes precedence.
            string path = System.IO.Path.Combine(SysPath.PalletFolder, head);
            string path_pt = System.IO.Path.Combine(SysPath.PalletFolder, "pattern", head);
            if (System.IO.File.Exists(path))
            {
                ImageDic[head] = ImageLoad.FromPath(path);
            }
            else if (System.IO.File.Exists(path_pt))
            {
                ImageDic[head] = ImageLoad.FromPath(path_pt);
            }
            else
            {
                // Storing null makes ContainsKey true, so ToCheekByte will not call this again for
                // the same head.
                ImageDic[head] = null;
            }

        }

        internal static void PalletBaseDraw(ICipe data, List<PalletMap> Bases, 
            PalletName pn, CheekData cd)
        {
            var tg = data.Data;
            var size = data.Size;
            // The cipe's left-top point is passed with the bytes as their placement offset on each
            // map.
            var pt = data.LT().ToPoint();
            var ch = ToCheekByte(tg, size, pn, cd);
            foreach(var map in Bases)
            {
                map.CheekOnAttack(ch, size, pt);
            }
        }

        /// <summary>
        /// Returns the input array itself when there is no head, no pattern image, an empty size or
        /// null data; otherwise it returns a new array of the same length.
        /// </summary>
        internal static byte[] ToCheekByte(byte[] dog, System.Drawing.Size size, PalletName pn, CheekData cd)
        {
            string head = cd.ImageHead;
            if (head.IsNothing()) return dog;
            if (!ImageDic.ContainsKey(head)) CheakPattarnCreate(head);
            Bitmap cov;
            if (!ImageDic.TryGetValue(head, out cov)) return dog;
            if (cov == null || size.IsEmpty || dog == null) return dog;
            // The bitmap is converted to bytes on every call, but only the Bitmap is cached.
            byte[] covB = cov.ToByteData();
            if (!cd.RgbUse) return ByteCreate_Normal(dog, size, covB, cov.Size, pn, cd);
            else return ByteCreate_Colors(dog, size, covB, cov.Size, pn, cd);
        }

        private static byte[] ByteCreate_Colors(byte[] dog, System.Drawing.Size dSize, 
            byte[] cov, System.Drawing.Size cSize, PalletName pn, CheekData cd)
        {
            // The canvas starts all zero, so source pixels with alpha 0 stay fully transparent and
            // black.
            byte[] canvas = new byte[dog.Length];

            byte base_rPer = cd.BaseAlphaPer;
            // Green and blue weights come from integer division of the base percentage: 90 gives
            // 90, 60 and 30, and 100 gives 100, 66 and 33.
            byte base_gPer = (byte)(base_rPer / 3 * 2);
            byte base_bPer = (byte)(base_rPer / 3);
            byte bRa, bGa, bBa;
            { var tc = cd.BaseColor; bRa = tc.R; bGa = tc.G; bBa = tc.B; }
            byte ptn_alphaPer = cd.PtnAlphaPer;
            byte cRa, cGa, cBa;
            { var tc = cd.PtnColor; cRa = tc.R; cGa = tc.G; cBa = tc.B; }

            int dAw = dSize.Width;
            int dAh = dSize.Height;
            int cAw = cSize.Width;
            int cAh = cSize.Height;

            for (int i = 0; i < dAh; i++)
            {
                for (int j = 0; j < dAw; j++)
                {
                    // Pixels are laid out row by row as B, G, R, A, so offset +2 is red, +1 green,
                    // +0 blue and +3 alpha.
                    int imgb = (i * dAw + j) * 4;
                    byte baseA = dog[imgb + 3];
                    if (baseA == 0) continue;

                    // The pattern is tiled by wrapping both coordinates: with a 16x16 pattern,
                    // pixel row 20, column 35 samples pattern row 4, column 3.
                    int covb = ((i % cAh) * cAw + (j % cAw)) * 4;
                    byte covA = cov[covb + 3];

                    // Each channel adds its weighted brightness: a white pixel at 90% gives 0.9 +
                    // 0.6 + 0.3 = 1.8, which the compositor clamps to 1, and a black pixel gives
                    // 0.
                    float rt = (dog[imgb + 2] / 255F) * base_rPer / 100F;
                    float gt = (dog[imgb + 1] / 255F) * base_gPer / 100F;
                    float bt = (dog[imgb + 0] / 255F) * base_bPer / 100F;


                    float dAlphaF = (baseA / 255F) * (rt + gt + bt);
                    PixelCompo_MaskAndColor2(canvas, imgb, dAlphaF,
                        bRa, bGa, bBa,
                        covA, ptn_alphaPer,
                        cRa, cGa, cBa);
                }
            }

            return canvas;
        }
        private static byte[] ByteCreate_Normal(byte[] dog, System.Drawing.Size dSize, 
            byte[] cov, System.Drawing.Size cSize, PalletName pn, CheekData cd)
        {
            byte[] canvas = new byte[dog.Length];

            byte base_alphaPer = cd.BaseAlphaPer;
            byte bRa, bGa, bBa;
            { var tc = cd.BaseColor; bRa = tc.R; bGa = tc.G; bBa = tc.B; }
            byte ptn_alphaPer = cd.PtnAlphaPer;
            byte cRa, cGa, cBa;
            { var tc = cd.PtnColor; cRa = tc.R; cGa = tc.G; cBa = tc.B; }

            int dAw = dSize.Width;
            int dAh = dSize.Height;
            int cAw = cSize.Width;
            int cAh = cSize.Height;

            for (int i = 0; i < dAh; i++)
            {
                for (int j = 0; j < dAw; j++)
                {
                    int imgb = (i * dAw + j) * 4;
                    byte baseA = dog[imgb + 3];
                    if (baseA == 0) continue;

                    int covb = ((i % cAh) * cAw + (j % cAw)) * 4;
                    byte covA = cov[covb + 3];

                    // Alpha here ignores colour: a source alpha of 255 at 50% gives 0.5 for every
                    // such pixel.
                    float dAlphaF = (baseA / 255F) * (base_alphaPer / 100F);
                    PixelCompo_MaskAndColor2(canvas, imgb, dAlphaF,
                        bRa, bGa, bBa,
                        covA, ptn_alphaPer,
                        cRa, cGa, cBa);
                }
            }

            return canvas;
        }

        /// <summary>
        /// Blends a solid colour over the pixel already in the canvas with source-over. The mask
        /// alpha is the product of the two given alphas, the output is unpremultiplied, and nothing
        /// happens when the pattern alpha is 0.
        /// </summary>
        private static void PixelCompo_MaskAndColor(byte[] canvas, Color color, int i, byte dogAlpha, byte covAlpha)
        {
            if (covAlpha == 0) return;
            float baseA = canvas[i + 3] / 255F;
            float baseR = canvas[i + 2] / 255F;
            float baseG = canvas[i + 1] / 255F;
            float baseB = canvas[i + 0] / 255F;

            float maskR = color.R / 255F;
            float maskG = color.G / 255F;
            float maskB = color.B / 255F;

            float maskA = (dogAlpha / 255F) * (covAlpha / 255F);
            float newA = 1f - (1f - baseA) * (1f - maskA);

            canvas[i + 2] = (byte)(((maskA * maskR + (1f - maskA) * baseA * baseR) / newA) * 255);
            canvas[i + 1] = (byte)(((maskA * maskG + (1f - maskA) * baseA * baseG) / newA) * 255);
            canvas[i + 0] = (byte)(((maskA * maskB + (1f - maskA) * baseA * baseB) / newA) * 255);
            canvas[i + 3] = (byte)(newA * 255);

        }
        /// <summary>
        /// Overwrites one canvas pixel with the base colour at alpha min(dAlphaF, 1), and blends
        /// the pattern colour over it with source-over. The pattern's alpha is scaled by the base
        /// alpha, so the pattern shows only where the base does. For example, base 0.5 and pattern
        /// alpha 255 at 100% give a mask of 0.5, a new alpha of 1 - 0.5 * 0.5 = 0.75, and red =
        /// (0.5 * patternR + 0.25 * baseR) / 0.75.
        /// </summary>
        private static void PixelCompo_MaskAndColor2(byte[] canvas, int i,
            float dAlphaF, byte dR, byte dG, byte dB,
            byte cAlpha, byte cAlphaPer, byte cR, byte cG, byte cB)
        {
            float baseA = Math.Min(dAlphaF, 1);
            float baseR = dR / 255F;
            float baseG = dG / 255F;
            float baseB = dB / 255F;
            float maskR = cR / 255F;
            float maskG = cG / 255F;
            float maskB = cB / 255F;
            float maskA = baseA * (cAlpha / 255F) * (cAlphaPer / 100F);
            // The percentage is a byte and may exceed 100, so the mask alpha is clamped to 1.
            maskA = Math.Min(maskA, 1);
            float newA = 1f - (1f - baseA) * (1f - maskA);

            canvas[i + 2] = (byte)(((maskA * maskR + (1f - maskA) * baseA * baseR) / newA) * 255);
            canvas[i + 1] = (byte)(((maskA * maskG + (1f - maskA) * baseA * baseG) / newA) * 255);
            canvas[i + 0] = (byte)(((maskA * maskB + (1f - maskA) * baseA * baseB) / newA) * 255);
            canvas[i + 3] = (byte)(newA * 255);

        }

    }

}

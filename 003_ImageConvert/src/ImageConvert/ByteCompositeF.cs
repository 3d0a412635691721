using System;
using System.Collections.Generic;
using System.Drawing;
using DalnoBex;
using ImageCD;

namespace ImageConvert
{
    /// <summary>
    /// Filters over B,G,R,A buffers. OneLayer* place a layer on a canvas with the centres aligned
    /// and then shifted by dif (as BankComposit.FilterComposit_OneLayerDraw); OneScan* change a
    /// buffer in place.
    /// </summary>
    public static class ByteCompositeF
    {
        /// <summary>
        /// Composites only the visible pixels whose colour (0xRRGGBB) passes isCopy.
        /// </summary>
        public static void OneLayerFlt_IsCopy(byte[] can, Size canS, Point dif, byte[] dog, Size dogS, Func<int, bool> isCopy)
        {
            ByteComposite.Overlap(canS, dif, dogS, (c, d) =>
            {
                if (dog[d + 3] != 0 && isCopy(ColorBit.GetColorInt_Prime(dog, d)))
                    ByteComposite.PixelComposite(can, c, dog, d);
            });
        }
        /// <summary>
        /// Composites the layer with every pixel painted col (B,G,R), keeping its alpha.
        /// </summary>
        public static void OneLayerFlt_OneColor(byte[] can, Size canS, Point dif, byte[] dog, Size dogS, byte[] col)
        {
            byte[] px = new byte[4];
            ByteComposite.Overlap(canS, dif, dogS, (c, d) =>
            {
                if (dog[d + 3] == 0) return;
                px[0] = col[0]; px[1] = col[1]; px[2] = col[2]; px[3] = dog[d + 3];
                ByteComposite.PixelComposite(can, c, px, 0);
            });
        }
        /// <summary>
        /// Composites the layer with its colours converted through dic (see ConvertOne).
        /// </summary>
        public static void OneLayerFlt_Convert(byte[] can, Size canS, Point dif, byte[] dog, Size dogS, Dictionary<int, byte[]> dic, bool through)
        {
            byte[] px = new byte[4];
            ByteComposite.Overlap(canS, dif, dogS, (c, d) =>
            {
                if (dog[d + 3] == 0) return;
                Array.Copy(dog, d, px, 0, 4);
                ConvertOne(px, 0, dic, through);
                if (px[3] != 0) ByteComposite.PixelComposite(can, c, px, 0);
            });
        }
        public static void OneScan_OneColor(byte[] bt, byte[] col)
        {
            for (int i = 0; i < bt.Length; i += 4)
            {
                bt[i] = col[0]; bt[i + 1] = col[1]; bt[i + 2] = col[2];
            }
        }
        public static void OneScan_Convert(byte[] bt, Dictionary<int, byte[]> dic, bool through)
        {
            for (int i = 0; i < bt.Length; i += 4)
            {
                if (bt[i + 3] != 0) ConvertOne(bt, i, dic, through);
            }
        }
        /// <summary>
        /// Where the mask covers the layer, the layer colour moves toward color by the mask alpha
        /// passed through conv (255 = fully color).
        /// </summary>
        public static void OneLayer_ColorMask(byte[] can, Size canS, Point dif, byte[] mask, Size maskS, byte[] color, ConvData conv)
        {
            ByteComposite.Overlap(canS, dif, maskS, (c, m) =>
            {
                int r = conv[mask[m + 3]];
                for (int k = 0; k < 3; k++)
                    can[c + k] = (byte)(can[c + k] + (color[k] - can[c + k]) * r / 255);
            });
        }
        /// <summary>
        /// Where the mask covers the layer, the layer alpha is cut by the mask alpha passed
        /// through conv (255 = erased).
        /// </summary>
        public static void OneLayer_Erase(byte[] can, Size canS, Point dif, byte[] mask, Size maskS, ConvData conv)
        {
            ByteComposite.Overlap(canS, dif, maskS, (c, m) =>
            {
                int r = conv[mask[m + 3]];
                can[c + 3] = (byte)(can[c + 3] * (255 - r) / 255);
            });
        }

        /// <summary>
        /// A colour found in dic takes its value; an empty value (transparent target) erases the
        /// pixel. A colour not found stays when through, otherwise it is filled black.
        /// </summary>
        static void ConvertOne(byte[] bt, int i, Dictionary<int, byte[]> dic, bool through)
        {
            if (dic.TryGetValue(ColorBit.GetColorInt_Prime(bt, i), out var to))
            {
                if (to.Length == 0) { bt[i] = bt[i + 1] = bt[i + 2] = bt[i + 3] = 0; return; }
                bt[i] = to[0]; bt[i + 1] = to[1]; bt[i + 2] = to[2];
            }
            else if (!through)
            {
                bt[i] = bt[i + 1] = bt[i + 2] = 0;
            }
        }
    }
}

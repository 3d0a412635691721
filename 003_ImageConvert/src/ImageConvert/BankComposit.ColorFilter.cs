/*
 * Flattens a bank's layers into one RGBA canvas, keeping only pixels whose color is in the given
 * list, or not in it when notReverse is false. The canvas size and position come from the bank
 * after BankSub.Composit_CanvasSize adjusts it. A zero size returns an empty keep from
 * ZeroSizeData. Layers are placed by their offset from the bank center and blended in list order
 * with ByteComposite.PixelComposite.
 */
using IceDatas;
using ImageCD;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms.VisualStyles;

namespace ImageConvert
{
    static partial class BankComposit
    {
        #region 色を指定しての合成Filter
        public static IceKeeping FilterComposit(List<Color> dic, IceBank bank, bool notReverse)
        {
            //まず、ImageSizeが外に行っていないか確認する
            List<IceImage> Subs = bank.InObjects();
            //最後にレイヤーとキャンバスのサイズ調整
            BankSub.Composit_CanvasSize(Subs, bank);
            if (ExPand2.IsUnUse(bank.Size))
            {
                var ZeroPack = new ZeroSizeData();
                return ZeroPack.ToKeep();
            }
            //レイヤーごとに、合成していく。正直、指定色の探索はPointの増加度を合わせれば最適化は十分にできる。
            Size sizeCanvas = bank.Size; Point bankPoint = bank.Point;

            // The new buffer is all zeros, so uncopied pixels stay transparent.
            byte[] stand = new byte[sizeCanvas.Width * sizeCanvas.Height * 4];

            // Lookups use Color equality, so list entries must equal the values ColorBit.GetColor
            // returns for matching pixels.
            var hash = new HashSet<Color>(dic);
            Func<Color, bool> isFound;
            if (notReverse) isFound = (Color c) => hash.Contains(c);
            else isFound = (Color c) => !hash.Contains(c);

            foreach (var item in Subs)
            {
                // Layers with a zero width or height contribute nothing and are skipped.
                if (item.Size.Width * item.Size.Height == 0) continue;
                var dog = item.Data;
                Point dif = new Point(item.Point.X - bankPoint.X, item.Point.Y - bankPoint.Y);
                FilterComposit_OneLayerDraw(stand, sizeCanvas, dif, dog, item.Size, isFound);
            }

            return new IceKeeping(stand, sizeCanvas, bankPoint);
        }

        private static void FilterComposit_OneLayerDraw(byte[] can, Size canS,Point dif,byte[] dog,Size dogS,Func<Color,bool> isCopy)
        {
            // The layer's top-left corner is the canvas center minus half the layer plus its
            // offset. Example: canvas 100, layer 40, dif.X 10 gives 50 - 20 + 10 = 40.
            int ww = canS.Width / 2 - dogS.Width / 2 + dif.X;
            int hh = canS.Height / 2 - dogS.Height / 2 + dif.Y;
            // A layer starting left of or above the canvas throws, so it must lie inside the
            // adjusted canvas.
            if (ww < 0 || hh < 0) throw new Exception();
            int stc = hh * canS.Width + ww;

            int dogOrder = 0;
            // After each layer row, the canvas index jumps the remaining width. For canvas 100 and
            // layer 40 that is 60.
            int parSkip = (canS.Width - dogS.Width);
            for (int y = 0; y < dogS.Height; y++)
            {
                for (int x = 0; x < dogS.Width; x++)
                {
                    // Transparent layer pixels are skipped before the color test.
                    if (dog[dogOrder * 4 + 3] != 0)
                    {
                        Color pick = DalnoBex.ColorBit.GetColor(dog, dogOrder);
                        if (isCopy(pick))
                            ByteComposite.PixelComposite(can, stc * 4, dog, dogOrder * 4);
                    }
                    stc++;
                    dogOrder++;
                }
                stc += parSkip;
            }
        }
        #endregion
    }
}

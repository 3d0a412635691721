/*
 * Flattens a bank's layers into one RGBA canvas in the same way as FilterComposit, but selects
 * pixels by integer keys in hash. When notReverse is false, keys not in hash are kept instead.
 * Per-layer placement and copying are done by ByteCompositeF.OneLayerFlt_IsCopy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using ImageCD;
using IceDatas;

namespace ImageConvert
{
    static partial class BankComposit
    {
        #region 番号を指定しての合成Filter
        public static IceKeeping FilterComposit2(HashSet<int> hash, IceBank bank, bool notReverse)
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
            //レイヤーごとに、合成していく。
            Size sizeCanvas = bank.Size; Point bankPoint = bank.Point;

            // The zeroed buffer leaves every pixel that is not copied transparent.
            byte[] stand = new byte[sizeCanvas.Width * sizeCanvas.Height * 4];

            Func<int, bool> isFound;
            // The set is used as given, so later changes to hash by the caller affect this
            // predicate.
            if (notReverse) isFound = (int c) => hash.Contains(c);
            else isFound = (int c) => !hash.Contains(c);

            foreach (var item in Subs)
            {
                if (item.Size.Width * item.Size.Height == 0) continue;
                var dog = item.Data;
                // The offset is relative to the bank point, matching how the canvas was sized.
                Point dif = new Point(item.Point.X - bankPoint.X, item.Point.Y - bankPoint.Y);
                ByteCompositeF.OneLayerFlt_IsCopy(stand, sizeCanvas, dif, dog, item.Size, isFound);
            }

            return new IceKeeping(stand, sizeCanvas, bankPoint);
        }
        #endregion
    }
}

/*
 * Cuts the selected region out of the floor data and turns it into an SrBlock tree. Prepare stores
 * the region and options, and Operation_AndResult throws if either is missing or the region is
 * empty. It then runs three steps in order. A01 checks that the region's top and bottom rows are
 * indexes of the floor array. A02 copies that slice of floor bytes and requires that no value
 * falls below the first. A03 builds the block with BlockCreateObject. A failing step posts a
 * status message and stops.
 */
using DalnoBex;
using System.Linq;
using System;

namespace Cooperate.SR.Sndr
{
    /// <summary>
    /// 地層++範囲選択の情報からSrBlock配列を取得(単体処理)
    /// </summary>
    class BlockCreateRoad : SrUnderUnit
    {
        private RegionData rg;

        private SendInOption opt;

        /// <summary>
        /// Set only when A03 succeeds; callers treat a null result as failure.
        /// </summary>
        private SrBlock result;

        internal void Prepare(RegionData r, SendInOption o)
        {
            rg = r;
            opt = o;
        }

        internal SrBlock Operation_AndResult()
        {
            if (rg == null) throw new Exception();
            if (opt == null) throw new Exception();
            if (rg.IsEmpty) throw new Exception();

            Operation_A01();

            return result;
        }


        //地層から選択範囲で切り取って結果を返す
        private void Operation_A01()
        {
            /* -rg-                                                    *
             * 
             * 　　　　　　　　　mx
             *　┌───────────┐
             * │　　╔○────┐   ｜
             *　│　　││．　　　｜   ｜
             * │　　││－　　　｜ my   ｜
             *　│　　││｜　　　｜   ｜
             * │　　╚────┘  mh  mw
             *　└───────────┘
             * 　　　　　　　　　mw
             * 
             * ※矢印の先のやつがそれ
             * 
             * 階層は左三列を見よう
             *  */ 

            var pRect = rg.GetPointRect();
            var floor = data.Floor.GetFloor();
            var TopY = pRect.Y;
            var BottomY = pRect.Bottom;

            //比較用Point で境界線越えチェック
            if (!floor.IndexContains(TopY) || !floor.IndexContains(BottomY))
            {
                unit.Rel.State("範囲オーバー");
                return;
            }

            Operation_A02( floor , pRect);
        }

        //地層から、切り取る
        private void Operation_A02(byte[] floor, System.Drawing.Rectangle pRect)
        {
            var addY = pRect.Y;
            // Height + 1 because Bottom is inclusive: Y 2, Height 3 copies the 4 bytes floor[2]
            // through floor[5].
            var addH = pRect.Height + 1;

            var cut = new byte[addH];

            //これ使いたかっただけ省略不可
            Array.Copy(floor, addY, cut, 0, addH);

            if (!FloorCurrectCheck(cut))
            {
                unit.Rel.State("階層範囲が不適正");
                return;
            }

            Operation_A03(pRect,cut);
        }

        //ブロック変換
        private void Operation_A03(System.Drawing.Rectangle pRect,byte[] cut)
        {
            var mass = unit.CB.Get.GetSelectRegion(pRect);

            var addX = pRect.X;
            // Width and height get +1 for the same inclusive reason, so the block spans pRect.X
            // through pRect.Right.
            var addW = pRect.Width + 1;

            var addY = pRect.Y;
            var addH = pRect.Height + 1;

            var obj = new BlockCreateObject();
            obj.Prepare1(cut, mass);
            obj.Prepare2(addX, addY, addW, addH); 
            if (opt.GroupOn)
            {
                obj.Group = true;
            }

            // This local shadows the field; the field is assigned only after the null check below.
            var result = obj.CreateOperation();
            if (result == null)
            {
                unit.Rel.State("エラー:ブロック変換");
                return;
            }

            this.result = result;
        }

        /// <summary>
        /// ※0スタートじゃないのは気を付けて
        /// </summary>
        private bool FloorCurrectCheck(byte[] cut)
        {
            if (cut == null) return false;
            if (cut.Length == 0) return false;

            var first = cut[0];
            // Rejects a slice in which any later value is smaller than the first: {2,3,2} passes,
            // {2,1,3} fails.
            if (cut.Where(deep => deep < first).Count() != 0) return false;

            return true;
        }


    }
}

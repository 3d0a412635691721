/*
 * Builds one composed image from a layer bank filtered by pattern, driven by palette name data.
 * The steps run in order: scan layers, then build base maps, border maps and line layers, then run
 * cloud and boost steps. Next the bases are rendered, masked by cover layers and trimmed by
 * borders, and the cloud steps run again. Finally the base layers and then the line layers are
 * stacked into a CustomComper, with per-line color, conversion and mask items queued ahead of each
 * line. The order matters because later steps read the maps that earlier steps filled.
 */
using DalnoBex;
using GeneralR;
using ImageCD;
using ImageCD.PalletData;
using IceDatas;
using ApData = ImageCD.PalletData.ApData;
using System.Collections.Generic;

namespace ImageConvert.PalletRuns
{
    /// <summary>
    /// 期待する表示を得られるCore機能<para/>
    /// 今回は指定カラーを他と反転して維持や変更が手早くできるアップデート<para/>
    /// ・基底色<para/>
    /// ・境界色<para/>
    /// ・線画群<para/>
    /// ＿欠損判定<para/>
    /// ＿一定個数積み重ね<para/>
    /// ・雲群<para/>
    /// </summary>
    static class Run_Core_New
    {
        #region MainData
        public static IceKeeping GetChange(PalletPrime pd, ICipe bank,string pattern)
        {
            //Scan
            var lsp = LayersScan.Scan(bank, pattern);
            // When the scan produced a cover list at index 1, BaseCreate gets 2 instead of 1.
            int select = lsp[1] == null ? 1 : 2;//BankのLayersは基底がSelect==0で使われる。

            //Name
            var nd = pd as PalletName;//探索用
            // The cast yields null when pd is not a PalletName.
            NameMemory palletData = new NameMemory(nd);

            //基底
            var bases = CreateAssign.BaseMapsCreate(lsp, palletData);

            //境界
            var borders = CreateAssign.BorderMapsCreate(lsp, bases, nd);

            //線生成
            var line1 = CreateAssign.LinesAssign(lsp, bases, nd, false);
            // Covers are the same index-1 entry tested for select above.
            var covers = lsp[1];

            //クラウド生成
            CreateAssign.LinesAssign(lsp, bases, nd, true);

            //ブースト
            CloudSystem.BoostAndChange(lsp, borders, bases, nd, palletData);

            //画像部分
            BaseCreate(bases, select);
            // Covers mask the bases only after BaseCreate has filled them.
            if (covers != null) CoverCover(bases, covers);
            BorderCover(bases, borders);

            //クラウド前処理
            CloudSystem.CloudOperate(lsp, bases, palletData);
            CloudSystem.CompoPrepare(lsp, line1, palletData);

            //合成部分
            var stack2 = BaseCollect(bases);
            var cstm = CreateCustom(stack2, line1);
            // Bases are composited first so that the line layers land on top.
            BaseComposit(cstm, stack2);
            LineComposit(cstm, line1, palletData);

            return cstm.ResultKeeping();
        }
        #endregion
        #region Core Method
        static void BaseCreate(List<ByteImages.PalletMap> Bases, int basic)
        {
            foreach (var one in Bases)
            {
                one.BaseCreate(basic);
            }
        }
        /// <summary>
        /// Every cover layer masks every base map, placed at the cover's left-top point.
        /// </summary>
        static void CoverCover(List<ByteImages.PalletMap> Bases, List<ICipe> Covers)
        {
            foreach (var cvr in Covers)
            {
                foreach (var one in Bases)
                {
                    var point = cvr.LT().ToPoint();
                    one.MaskCover(cvr.Data, cvr.Size, point);
                }
            }
        }
        /// <summary>
        /// Every border map is applied to every base map.
        /// </summary>
        static void BorderCover(List<ByteImages.PalletMap> Bases, List<ByteImages.PalletMap> Borders)
        {
            foreach (var brd in Borders)
            {
                foreach (var one in Bases)
                {
                    one.BoderCover(brd);
                }
            }
        }
        static List<ICipe> BaseCollect(List<ByteImages.PalletMap> Bases)
        {
            var result = new List<ICipe>();
            foreach (var one in Bases)
            {
                var tuple = one.GetLayer();
                result.Add(tuple);
            }
            return result;
        }
        static Compositer.CustomComper CreateCustom(List<ICipe> bases, List<ICipe> lines)
        {
            var ccp = new List<ICipe>();
            ccp.AddRange(bases);
            ccp.AddRange(lines);
            var cstm = new Compositer.CustomComper(ccp);
            return cstm;
        }
        static void BaseComposit(Compositer.CustomComper cstm, List<ICipe> stack)
        {
            foreach (var lp in stack)
            {
                cstm.OneCompoStart2(lp);
            }
        }
        static void LineComposit(Compositer.CustomComper cstm,List<ICipe> stack, NameMemory nm)
        {
            int color = 0;
            foreach (var lp in stack)
            {
                // Items are stacked before OneCompoStart2 runs for this layer. The same out
                // variable is reused for each layer.
                if (nm.NData.Apnd.TryGetOneColor(lp.Name, true, out color))
                    cstm.StackItem(new Compositer.CstmOneColor(color));//一色系にしたいのか?

                if (nm.NData.Apnd.TryGetOne(lp.Name, typeof(ApData.ConvertLineData)) is ApData.ConvertLineData cnd)
                    cstm.StackItem(new Compositer.CstmConvertLine(cnd.GetDic(), !cnd.DefaultBlock));//こっちは奇数を消す作業

                // For each mask, change-line data or erase-line data stored under the mask's name
                // can add an item for this line layer.
                if(nm.Masks != null)//マスクを指定されたものがあるなら。
                foreach(var msk in nm.Masks)
                {
                    if (nm.NData.Apnd.TryGetOne(msk.Name, typeof(ApData.ChangeLineData)) is ApData.ChangeLineData cld)
                    if (cld.GetDic().TryGetValue(lp.Name, out var bt))
                        cstm.StackItem(new Compositer.CstmMaskLine(msk, bt, cld.GetConv()));

                    if (nm.NData.Apnd.TryGetOne(msk.Name, typeof(ApData.EraseLineData)) is ApData.EraseLineData eld)
                    if (eld.IsTarget(lp.Name))
                        cstm.StackItem(new Compositer.CstmEraseLine(msk, eld.GetConv()));

                }

                cstm.OneCompoStart2(lp);
            }
        }
        #endregion
    }
}

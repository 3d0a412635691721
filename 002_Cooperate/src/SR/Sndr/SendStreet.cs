/*
 * Runs the send flow for one region without UI, posting each stage through unit.Rel.State. Prepare
 * stores the region and options, and Operation throws when either is missing or the region is
 * empty. The steps then chain in order. BlockCreateRoad builds the block tree, and SendPathUnit2
 * supplies the target .psd path, by dialog if needed. CC_Loop flattens the tree into a CipeBankPS
 * sized to the project, and Cipe_O_Psd writes it. A null block or path ends the chain without a
 * further message from this class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DalnoBex;
using ImageCD;

namespace Cooperate.SR.Sndr
{
    /// <summary>
    /// 一連の流れから保存までのデータ処理を集める（UIなし）
    /// </summary>
    class SendStreet : SrUnderUnit
    {
        private RegionData rg;
        private SendInOption opt;

        /// <summary>
        /// 準備
        /// </summary>
        /// <param name="r">処理に関わるRegionデータ</param>
        /// <param name="o">処理に関わるOptionデータ</param>
        internal void Prepare(RegionData r,SendInOption o)
        {
            rg = r;
            opt = o;
        }

        /// <summary>
        /// Set before Operation to force the name dialog even when opt already has a HeadName.
        /// </summary>
        internal bool absDialog { get; set; }


        /// <summary>
        /// 実行開始。完了してから再度アクセス
        /// </summary>
        internal void Operation()
        {
            if (rg == null) throw new Exception();
            if (opt == null) throw new Exception();
            if (rg.IsEmpty) throw new Exception();

            Operation_Block();
        }

        private void Operation_Block()
        {
            unit.Rel.State("範囲策定━━");

            var obj = new BlockCreateRoad();
            obj.DataSet(data, lcl, unit);
            obj.Prepare(rg,opt);

            var result = obj.Operation_AndResult();
            // Every null result from BlockCreateRoad has already posted its own status message.
            if( result == null)
            {
                return;
            }

            Operation_Path(result);
        }

        private void Operation_Path(SrBlock tree)
        {
            unit.Rel.State("パス取得━━");
            var path = unit.SD.Path2.GetSendPath(opt, absDialog);
            if (path == null)
            {
                return;
            }

            // The head is stored without extension as soon as a path is chosen, because
            // CombinePath adds .psd back on later calls.
            opt.HeadName = Path.GetFileNameWithoutExtension(path);
            Operation_Cipe(tree , path);
        }

        /// <summary>
        /// 全ての準備を終えてブロック→キューブに変換
        /// </summary>
        /// <param name="tree">レイヤーの分岐情報</param>
        private void Operation_Cipe(SrBlock tree , string path)
        {
            unit.Rel.State("保存用データ作成━━");

            var result = new CipeBankPS();
            result.ProjectSize = data.MySize;

            // The top-level call of CC_Loop is used, so top-level joins without a cube get "null"
            // placeholders and keep their positions in the file.
            var list = SendReturnStatic.CC_Loop(tree);
            result.Datas.AddRange(list);

            Operation_Send(result , path);
        }


        private void Operation_Send( CipeBankPS bank , string path)
        {
            unit.Rel.State("psd変換＆保存━━");
            // Write errors are caught and turned into a status message, so Operation does not
            // throw for them.
            try
            {
                Cipe_O_Psd.FileWrite(bank, path);
                unit.Rel.State("send完了:" + path);
            }
            catch
            {
                unit.Rel.State("エラー:psd保存");
            }
        }

    }
}

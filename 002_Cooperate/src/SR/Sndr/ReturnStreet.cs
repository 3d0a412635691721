/*
 * Runs the return flow for a region without UI, posting each stage through unit.Rel.State. Prepare
 * stores the region and options, and Operation throws on missing data or an empty region. It then
 * builds the block tree through BlockCreateRoad and asks SendPathUnit2 for the return path.
 * Operation_Read and Operation_Return load a PSD into a CipeBank, trim it with CipeVanish, write
 * its entries into the tree's cubes with RR_Loop, and reload the view.
 */
using System;
using DalnoBex;
using ImageCD;

namespace Cooperate.SR.Sndr
{
    /// <summary>
    /// 一連の流れから保存までのデータ処理を集める（UIなし）
    /// </summary>
    class ReturnStreet : SrUnderUnit
    {
        private RegionData rg;
        private SendInOption opt;

        internal void Prepare(RegionData r, SendInOption o)
        {
            rg = r;
            opt = o;
        }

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
            // DataSet hands over the same data, local state and unit this street uses, which
            // BlockCreateRoad reads for the floor and status calls.
            obj.DataSet(data, lcl, unit);
            obj.Prepare(rg, opt);

            var result = obj.Operation_AndResult();
            // Every null path inside BlockCreateRoad has already posted a status message, so none
            // is added here.
            if (result == null)
            {
                return;
            }

            Operation_Path(result);
        }

        private void Operation_Path(SrBlock tree)
        {
            unit.Rel.State("パス取得━━");
            unit.SD.Path2.GetReturnPath(opt);
        }

        private void Operation_Read(SrBlock tree, string path)
        {
            unit.Rel.State("psd読込━━");
            var bank = MyRoot.RootLoadP.CreateCipe(path);
            if( bank == null)
            {
                unit.Rel.State("エラー:psd読込");
                return;
            }

            Operation_Return(tree, bank ,path);
        }

        private void Operation_Return(SrBlock tree , CipeBank bank , string path)
        {
            unit.Rel.State("データ換装━━");
            CipeVanish.OmitAndClip(bank);

            // RR_Loop writes the bank's entries into the tree's cubes by index, and the level cube
            // view is reloaded afterwards so the new data shows.
            SendReturnStatic.RR_Loop(tree, bank);

            unit.Rel.MainReload_LevelCube();
            unit.Rel.State("return完了:" + path);
        }

    }
}

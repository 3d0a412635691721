/*
 * Writes every layer to a PSD without building a block tree. Prepare stores the options, and
 * Operation throws without them. It then takes a .psd path from SendPathUnit2, asking by dialog
 * when needed, and stores the name back as HeadName. SimpleOut2 collects one CipeView per X index,
 * tracking progress through PP, and converts the views to byte data. CipeToPsdRoad then builds the
 * PsdData that is written to the path.
 */
using ImageCD;
using Cooperate.MyRoot;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalnoBex;

namespace Cooperate.SR.Sndr
{
    /// <summary>
    /// ブロック変換を行わない
    /// </summary>
    class SimpleOutStreet : SrUnderUnit
    {
        private SendInOption opt;

        internal void Prepare(SendInOption o)
        {
            opt = o;
        }

        internal bool absDialog { get; set; }

        internal void Operation()
        {
            if (opt == null) throw new Exception();

            Operation_Path();
        }

        private void Operation_Path()
        {
            unit.Rel.State("パス取得━━");
            var path = unit.SD.Path2.GetSendPath(opt, absDialog);
            if (path == null)
            {
                return;
            }

            opt.HeadName = Path.GetFileNameWithoutExtension(path);

            unit.Rel.State("データ作成━━");
            SimpleOut2(path);

        }


        /// <summary>
        /// Internal, so a caller can set a progress label with PrepareLabel before Operation, as
        /// TestSimple does.
        /// </summary>
        internal ProcessUnit PP = new ProcessUnit();

        private void SimpleOut(string path)
        {
            // Takes GetXCount() - 1 layers as byte data directly, one fewer than SimpleOut2
            // collects.
            var layerCount = unit.FL.Info.GetXCount() - 1;
            PP.Start(layerCount);
            var targets = new List<CipeData>();
            for (int i = 0; i < layerCount; i++)
            {
                targets.Add(unit.CB.Data.GetSimpleByte(i));
                PP.Next();
            }
            PP.End();

            Operation_Psd(path, targets);
        }
        

        private void SimpleOut2(string path)
        {
            var layerCount = unit.FL.Info.GetXCount();
            // Start, then one Next per layer, then End, so progress counts exactly layerCount
            // steps.
            PP.Start(layerCount);
            var targets = new List<CipeView>();
            for (int i = 0; i < layerCount; i++)
            {
                targets.Add(unit.CB.Data.GetSimpleView(i));
                PP.Next();
            }
            PP.End();

            unit.Rel.State("byte変換━━");
            // Each view becomes a CipeData byte entry in the same order, which is the layer order
            // of the PSD.
            var list = targets.Select(v => CipeConvert.ViewToByte(v)).ToList<CipeData>();

            Operation_Psd(path, list);
        }


        private void Operation_Psd(string path,List<CipeData> list)
        {
            unit.Rel.State("Psd変換━━");
            var bank = new CipeBankPS();
            bank.Datas = list;
            bank.ProjectSize = data.MySize;

            var obj = new CipeToPsdRoad();
            obj.Prepare(bank);
            obj.Operation();
            var psd = obj.GetResult();
            // A null result means the conversion failed; nothing is written, and only a status
            // message is posted.
            if( psd == null)
            {
                unit.Rel.State("エラー:Psd変換");
                return;
            }
            Operation_Save(path, psd);
        }

        private void Operation_Save(string path, PsdConvert.PsdData psd)
        {
            unit.Rel.State("保存━━");
            // Exceptions from writing are not caught here and reach the caller.
            PsdConvert.PsdFileCreate.FileWrite(psd, path);

            unit.Rel.State("out完了 :" + path);
        }

    }
}

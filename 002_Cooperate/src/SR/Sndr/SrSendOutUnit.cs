/*
 * Sends the whole project instead of a selection. SendOut builds a RegionDataS covering every X
 * index and every full row, then passes it to the pair unit's Send, optionally forcing the name
 * dialog. TestSimple runs SimpleOutStreet with a fresh SendInOption and the current status label.
 * SimpleOut and SimpleOut2 write layers straight to a PSD file at a given path.
 */
using System.Collections.Generic;
using System.Linq;
using ImageCD;

namespace Cooperate.SR.Sndr
{
    class SrSendOutUnit : SrUnderUnit
    {
        internal void SendOut()
        {
            SendOut(false);
        }
        internal void SendOut(bool AbsDialog)
        {
            var rg = new RegionDataS();
            var h = unit.FL.Info.GetFullCount();
            var w = unit.FL.Info.GetXCount();
            // The region spans 0..w-1 and 0..h-1; e.g. 5 X indexes and 8 full rows give 0,0 to
            // 4,7.
            rg.SetData(0, 0, w - 1, h - 1);
            unit.SD.SR.Send(rg , AbsDialog);
        }

        internal void TestSimple()
        {
            var obj = new SimpleOutStreet();
            obj.DataSet(data, lcl, unit);
            obj.Prepare(new SendInOption());
            // The label is prepared before Operation, which starts PP inside its layer loop.
            obj.PP.PrepareLabel(unit.Rel.GetState());
            obj.Operation();
        }

        internal void SimpleOut(string path)
        {
            // Takes GetXCount() - 1 layers, one fewer than the X count SendOut covers.
            var layerCount = unit.FL.Info.GetXCount() - 1;
            var targets = new List<CipeData>();

            for (int i = 0; i < layerCount; i++)
            {
                var simp = unit.CB.Data.GetSimpleByte(i);
                targets.Add(simp);
            }

            var bank = new CipeBankPS();
            bank.Datas = targets;
            bank.ProjectSize = data.MySize;

            // Write errors are not caught here and reach the caller.
            Cipe_O_Psd.FileWrite(bank, path);
        }

        internal void SimpleOut2(string path)
        {
            // SimpleOut2 here also takes GetXCount() - 1 views, but converts each view to byte
            // data before writing.
            var layerCount = unit.FL.Info.GetXCount() - 1;
            var targets = new List<CipeView>();
            for (int i = 0; i < layerCount; i++)
            {
                targets.Add(unit.CB.Data.GetSimpleView(i));
            }

            var list = targets.Select(v => CipeConvert.ViewToByte(v)).ToList<CipeData>();

            var bank = new CipeBankPS();
            bank.Datas = list;
            bank.ProjectSize = data.MySize;

            Cipe_O_Psd.FileWrite(bank, path);

        }


    }
}

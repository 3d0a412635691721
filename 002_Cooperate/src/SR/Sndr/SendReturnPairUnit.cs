/*
 * Runs sending and returning for send entries. Send2 passes a SendNewData's region and option to a
 * SendStreet, optionally forcing the name dialog. Send converts a RegionDataS to a block, gets a
 * path, writes a PSD from it, and on success stores the file name as the option's HeadName. Return
 * takes the active send, converts it to a block, and loads the PSD at its return path. It then
 * trims the data and writes it into the block's cubes before reloading the view. Each step that
 * comes up empty returns early.
 */
using ImageCD;
using DalnoBex;
using System.IO;

namespace Cooperate.SR.Sndr
{
    /// <summary>
    /// Send Return ペアのコード
    /// </summary>
    class SendReturnPairUnit : SrUnderUnit
    {
        private SrSendPnit send = new SrSendPnit();
        private SrReturnPnit rtrn = new SrReturnPnit();

        internal void Send2(SendNewData sd)
        {
            Send2(sd, false);
        }
        internal void Send2(SendNewData sd,bool AdsDialog)
        {
            var rg = sd.Region;

            // SendStreet.Operation throws on an empty region, so this check makes that case a
            // silent no-op.
            if (rg.IsEmpty)
            {
                return;
            }

            var Piled = new SendStreet();
            Piled.DataSet(data, lcl, unit);
            Piled.Prepare(rg, sd.Option);
            if (AdsDialog)
            {
                Piled.absDialog = true;
            }
            Piled.Operation();
        }



        private SendAnaryzeUnit Anal { get { return unit.SD.Anal; } }

        internal void Send(RegionDataS region)
        {
            Send(region, false);
        }
        internal void Send(RegionDataS region , bool AbsDialog)
        {
            if (region.IsEmpty)
            {
                return;
            }

            var block = Anal.ConvertBlock(region);
            if( block == null)
            {
                return;
            }

            var path = unit.SD.Path.GetSendPath(region, AbsDialog);
            if(path == null)
            {
                return;
            }

            if ( CreatePsd_Cipe( block , path))
            {
                // The head is stored without .psd because CombinePath appends the extension again
                // on the next send or return.
                region.Option.HeadName = Path.GetFileNameWithoutExtension(path);
                unit.Rel.State("作成:" + path);
            }
            else
            {
                unit.Rel.State("エラー:psdファイル作成");
            }
        }


        private bool CreatePsd_Cipe( SrBlock block , string path)
        {
            var cipe = send.Create_Cipe(block);
            var size = data.MySize;

            // Any exception from writing becomes false, so Send posts one error status instead of
            // throwing.
            try
            {
                Cipe_O_Psd.FileWrite(cipe, size , path);
                return true;
            }
            catch
            {
                return false;
            }
        }

        internal void Return()
        {
            var sel = unit.Dat.GetActiveSend();
            if (sel == null)
            {
                return;
            }

            if (sel.IsEmpty)
            {
                return;
            }

            Return(sel);
        }
        internal void Return(RegionDataS region)
        {
            var block = Anal.ConvertBlock(region);
            if (block == null)
            {
                return;
            }

            var path = unit.SD.Path.GetReturnPath(region);
            if (path == null)
            {
                return;
            }

            var cipe = MyRoot.RootLoadP.CreateCipe(path);
            if (cipe == null)
            {
                return;
            }

            // The loaded data is trimmed before Return_Cipe maps it onto the block.
            CipeVanish.OmitAndClip(cipe);

            rtrn.Return_Cipe( block , cipe);

            unit.Rel.State("読み込み:" + path);
            // Reloads after the cubes receive their new data so the view shows it.
            unit.Rel.MainReload_LevelCube();

        }
    }
}

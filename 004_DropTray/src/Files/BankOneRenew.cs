/*
 * Refreshes one JointPrime's image bank against its source, choosing one case. No source clears
 * MainBank, and a source without ActivePath leaves an empty IceBank. A path equal to renewPath, or
 * any path when renewPath is null, reloads images from that file and merges them into the bank.
 * Each case returns whether it counts the entry as changed, which RawBankRenew uses to decide on
 * auto-trace.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using DropTray.Raws;
using DropTray.Raws.Joint;
using DalnoBex;

using IceDatas;

namespace DropTray.Files
{
    static class BankOneRenew
    {
        /// <summary>
        /// A non-null renewPath naming another file returns false and leaves the bank untouched; on
        /// a match, a null renewPath forces all on.
        /// </summary>
        public static bool OneRenewStart(JointPrime rw,string renewPath,bool all)
        {
            //リソースがない
            if (rw.ThisSource == null)
            {
                return Ptn_SourceNull(rw);
            }

            string rwPath = rw.ThisSource.ActivePath;
            //原本にバンクがない
            if (rwPath == null)
            {
                return Ptn_SourcePathLost(rw);
            }

            //原本のパスが指定パスと一致し、あるいはnullなら全部リニューする
            if (rwPath == renewPath || renewPath == null)
            {
                //パスがnull、もしくはオールだと無条件で更新処理を行う
                bool allget = (all == true || renewPath == null);

                return Ptn_PathBINGO(rw, allget ,rwPath);
            }

            return false;
        }

        #region パス毎処理
        //原本にバンクがない
        static bool Ptn_SourceNull(JointPrime rw)
        {
            // Returns true only when there was a bank to clear, so a second call reports no
            // change.
            if (rw.MainBank != null)
            {
                rw.MainBank = null;
                return true;
            }
            else return false;
        }

        //原本のパスが取れなかったとき
        static bool Ptn_SourcePathLost(JointPrime rw)
        {
            var bank = rw.MainBank as IceBank;

            if (bank == null)
            {
                rw.MainBank = new IceBank();
                return true;
            }
            else
            {
                // The result is taken before ToEmpty runs, so it reflects the bank's state before
                // clearing; a MainBank that is not an IceBank is replaced by a new one and counts
                // as a change.
                bool result = (!BankSub.IsEmpty(bank));

                BankSub.ToEmpty(bank); ;
                return result;
            }
        }
        #endregion

        //原本のパスが指定パスと一致するとき
        static bool Ptn_PathBINGO(JointPrime rw,bool AllGet,string sourcePath)
        {
            var block =  DropTray.Images.CreateReadBlock.LetsGo(rw, AllGet, true);
            var bankDatas = DropTray.Files.Input.ImageInput.Read_Assign(sourcePath, block);

            BankOverride(rw, bankDatas);

            return true;
        }

        //バンクを受け取りその内容をオーバーライドする
        static void BankOverride(JointPrime rw, List<IceImage> datas)
        {
            // A null list from the reader removes the bank rather than emptying it.
            if (datas == null)
            {
                rw.MainBank = null;
                return;
            }

            var bank = rw.MainBank as IceDatas.IceBank;

            if (bank == null)
            {
                bank = new IceBank();
                rw.MainBank = bank;
            }

            // The new images are merged through OverRide into the existing bank, so rw.MainBank
            // keeps the same instance.
            var bank2 = new IceBank(datas);

            BankSub.OverRide(bank,bank2);

            
        }
    }
}

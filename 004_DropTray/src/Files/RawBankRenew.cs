/*
 * Runs BankOneRenew over every JointPrime in a tray under a busy lock. When auto-trace is enabled
 * and at least one entry changed, it then re-collects data for every tray slot and shows progress
 * in the status bar.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using DropTray.Raws;
using DropTray.Raws.Joint;
using DalnoBex;

using IceDatas;

namespace DropTray.Files
{
    static class RawBankRenew
    {
        public static void RenewStart(RawBar tray,string path,bool all)
        {
            // Returns at once while another run holds the lock; the lock is released in finally,
            // so a failed load does not leave it set.
            if (IceSub.BtLockOn()) return;
            try
            {

            //対象列挙
            List<JointPrime> targets = tray.GetAllRaws().Where(rw => rw is JointPrime)
                .Select(rw => (JointPrime)rw).ToList();
            //処理
            bool isAutoTraceSeries = false;
            // All entries are processed even after one reports a change; the flag only records
            // that one did.
            foreach (JointPrime rw in targets)
            {
                //処理された内容
                bool isDone = BankOneRenew.OneRenewStart(rw, path, all);
                //処理連発は一度だけ
                if (isDone && !isAutoTraceSeries)
                    isAutoTraceSeries = true;
            }
            //自動アニメトレース
            if (IceParam.AutoTrace)
            {
                if (isAutoTraceSeries)
                {
                    AutoTraceRun(tray);
                }
            }
            }
            finally { IceSub.BtLockOff(); }
        }

        /// <summary>
        /// Runs DataCollect once for each slot index from 0 to Len - 1, each time with a fresh list
        /// and CollectMode(true). Refresh makes the in-progress text paint before the synchronous
        /// loop, and the final text is built from the saved original.
        /// </summary>
        public static void AutoTraceRun(RawBar rw)
        {
            int size = rw.Len;
            string osN = IceForm.State.Text;
            IceForm.State.Text = osN + "/トレース中…";
            IceForm.State.Refresh();

            for(int i = 0;i < size;i++)
            {
                var mode = new CollectMode(true);
                rw.DataCollect(i, 0, new List<IceData>(), null, mode);
            }

            IceForm.State.Text = osN + "/トレース完了";
        }

    }
}

/*
 * Plays a preview by running a timer on the UI thread. After a countdown taken from the frame
 * count of the current column, the timer slides the view to the next column. The timer is created
 * on the first switch-on and reused afterwards, and PR must be assigned before the first tick.
 */
using System.Windows.Forms;
using System.Timers;

namespace Cooperate.SR
{
    /// <summary>
    /// プレビュータイマー
    /// </summary>
    internal class PreviewUnit : SrUnderUnit
    {
        /// <summary>
        /// ここでのtmはフィールドのような使い方しないこと！
        /// </summary>
        private System.Timers.Timer tm;
        internal SrFrameManeger PR;
        /// <summary>
        /// ボタンからの呼び出し
        /// </summary>
        internal void PreviewSwich()
        {
            if (lcl.BtPrev.PushChange())
            {
                if (tm == null) { CreateTimer(); }
                tm.Start(); return;
            }
            else
            {
                if(tm!=null) { tm.Stop(); }
            }
        }
        /// <summary>
        /// タイマー生成
        /// </summary>
        private void CreateTimer()
        {
            tm = new System.Timers.Timer();
            // With SynchronizingObject set to the main form, Elapsed runs on the UI thread, so
            // Tick may touch controls.
            tm.SynchronizingObject = lcl.Main;
            tm.Interval = 41;
            tm.Elapsed += (s, e) => { Tick(); };
        }
        private int ChargeTime = 5;
        private void Tick()
        {
            if(lcl.VP.IsRightMap())
            {
                TickTack();
            }
        }
        /// <summary>
        /// 再生のタイマー本体
        /// </summary>
        private void TickTack()
        {
            // For a frame count of 3, the next three ticks count 3 down to 0 and the fourth
            // slides, so each column lasts count + 1 ticks; the countdown pauses while the view
            // point is outside the right map.
            if (ChargeTime < 1)
            {
                PR.SL.Slide(true);
                int x = lcl.VP.GetX();
                ChargeTime = PR.List.GetFrame(x);
                return;
            }
            ChargeTime--;
        }
    }
}

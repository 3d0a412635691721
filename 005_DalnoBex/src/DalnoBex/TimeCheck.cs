/*
 * Measures elapsed time against one shared start time, for debugging and throttling, and can show
 * results in a registered Label or a message box. Start and Check both move the shared time, so
 * calls from different places affect each other.
 */
using System;
using System.Windows.Forms;

namespace DalnoBex
{
    public static class TimeCheck
    {
        static DateTime dt;
        static Label state;

        public static void Start()
        {
            dt = DateTime.Now;
        }

        public static void Result(bool mesShow = false)
        {
            DateTime now = DateTime.Now;
            TimeSpan ts = now - dt;
            // Elapsed time is truncated to whole milliseconds before formatting, so 12.7 ms shows
            // as 12ms.
            double ms = (int)ts.TotalMilliseconds;

            string restime = ms.ToString() + "ms";

            if(!mesShow)
            {
                DebugState(restime);
            }
            else
            {
                MessageBox.Show(restime);
            }

        }

        public static void DebugStateSet(Label lb)
        {
            state = lb;
        }

        static int count = 0;
        static void DebugState(string st)
        {
            if (state != null)
            {
                state.Text = st;
            }
        }

        /// <summary>
        /// 経過時間で継続か否かを判定する
        /// </summary>
        /// <param name="ms">指定時間</param>
        /// <returns>true：経過時間内、false：時間外（キャンセル）</returns>
        public static bool Check(int ms)
        {
            DateTime newTime = DateTime.Now;
            TimeSpan ts = newTime - dt;
            int dn = ms;

            int diff = (int)ts.TotalMilliseconds;
            // For example, with ms 100 and the last time at 0, a call at 150 returns true and
            // moves the time to 150. A call at 180 then returns false and leaves the time
            // unchanged. A clock set backwards also counts as expired.
            if (dn < diff || diff < 0)
            {
                dt = newTime;

                return true;
                // 十分経っているから、処理を止めない。そして、最後の処理の時間を最新に指定しなおす
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 経過時間でエラーか否かを判定する
        /// </summary>
        /// <param name="ms">指定時間</param>
        /// <returns>true：経過時間外、false：時間内</returns>
        public static bool Error(int ms)
        {
            return !Check(ms);
        }

        public static void CountUp()
        {
            count++;
            DebugState(count.ToString());

        }

        public static void WaitingOne()
        {
            // Sleep blocks the calling thread, which freezes the form when called from the UI
            // thread.
            System.Threading.Thread.Sleep(1000);
        }

        public static void Waiting(int ms)
        {
            System.Threading.Thread.Sleep(ms);
        }

    }

}

/*
 * Wraps a System.Timers.Timer. On each tick it shows the seconds since the previous tick on an
 * optional label, then runs the stored action. SetInterval sets the period in milliseconds, and
 * On, Off and Switch start, stop or toggle the timer.
 */
using System;
using System.Timers;
using System.Windows.Forms;

namespace GeneralR
{
    public class TickPakkage
    {
        private Action action { get; set; }
        private DateTime lastdate { get; set; }
        private int interval { get; set; }
        private System.Timers.Timer timer { get; set; } = new System.Timers.Timer();

        public TickPakkage()
        {
            timer.Elapsed += Timer_Elapsed;
        }

        /// <summary>
        /// Elapsed fires on a thread-pool thread. The action therefore runs off the UI thread; the
        /// label update is passed to the label's own thread.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            TimeCheck(e.SignalTime);
            Action sa = action;
            if (sa != null) sa();
        }
        /// <summary>
        /// lastdate starts at DateTime's default value, so the first tick shows a very large
        /// number. Later ticks show the real gap rounded to two places, for example 0.5 with a 500
        /// ms interval.
        /// </summary>
        private void TimeCheck(DateTime current)
        {
            DateTime old = lastdate;
            TimeSpan dd = current - old;
            double ds = dd.TotalSeconds;
            ds = Math.Round(ds, 2);
            string st = ds.ToString();
            LabelReload(st);
            lastdate = current;
        }

        public void On() { timer.Start(); }
        public void Off() { timer.Stop(); }
        public void Switch() { timer.Enabled = !timer.Enabled; }

        public void SetAction(Action a) { action = a; }
        /// <summary>
        /// The timer throws for an interval of zero or less, so val must be positive.
        /// </summary>
        public void SetInterval(int val) { timer.Interval = (interval = val); }
        public void Setlabel(Label a) { label = a; }

        private Label label { get; set; }
        private void LabelReload(string st)
        {
            Label a = label;
            if (a != null)
            {
                // BeginInvoke does not wait, so the timer thread may run the action before the
                // label shows this tick's value.
                if (a.InvokeRequired)
                {
                    a.BeginInvoke(new Action(() => { a.Text = st; a.Refresh(); }));
                    return;
                }
                a.Text = st;
                a.Refresh();
            }
        }
    }
}

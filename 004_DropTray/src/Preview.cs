using System;
using System.Diagnostics;
using System.Windows.Forms;
using DropTray.Freeze;
using DropTray.OnView;

namespace DropTray
{
    /// <summary>
    /// Timed playback of the view point and the frame steps of the keys. Playback runs at the
    /// tray's FPS times IceParam.ViewSpeed percent; with FrameSkip a late tick jumps the frames it
    /// missed.
    /// </summary>
    internal static class Preview
    {
        static Timer timer;
        static readonly Stopwatch watch = new Stopwatch();
        static long shown;

        public static bool IsPreview => timer != null && timer.Enabled;

        public static void TimerSet(Timer t) => timer = t;

        /// <summary>
        /// null flips the playback.
        /// </summary>
        public static void TimerSwitch(bool? on = null)
        {
            if (timer == null) return;
            if (on ?? !timer.Enabled)
            {
                timer.Interval = Math.Max(1, (int)(1000 / FramesPerSecond));
                shown = 0;
                watch.Restart();
                timer.Start();
            }
            else
            {
                timer.Stop();
                watch.Stop();
            }
        }

        static float FramesPerSecond
        {
            get
            {
                var vp = IceForm.Free?.Raw?.ViewSet;
                float fps = vp != null && vp.FPS > 0 ? vp.FPS : 1;
                return Math.Max(0.01f, fps * IceParam.ViewSpeed / 100f);
            }
        }

        public static void timerShow_Tick(object sender, EventArgs e)
        {
            var fr = IceForm.Free;
            if (fr == null || fr.Raw == null) { TimerSwitch(false); return; }
            int step = 1;
            if (IceParam.FrameSkip)
            {
                long due = (long)(watch.Elapsed.TotalSeconds * FramesPerSecond);
                step = (int)Math.Max(1, due - shown);
            }
            shown += step;
            NextFrame(fr, step);
        }

        /// <summary>
        /// Makes the view point one that shows a composite (a head row or the compo strip), and
        /// with top also rewinds it to frame 0.
        /// </summary>
        public static void ViewPointReset(Freezer fr, MapPoint mp, bool top = true)
        {
            if (mp.Map != MapName.Head && mp.Map != MapName.Compo) mp.Map = MapName.Compo;
            if (top || mp.Frame < 0 || fr.Raw.Len <= mp.Frame) mp.Frame = 0;
            if (mp.Row < 0) mp.Row = 0;
            fr.ViewPoint = mp;
            IceForm.ReFree(ViewReflect.Freeze);
        }

        /// <summary>
        /// Steps the view point by dif frames, wrapping round the tray's length.
        /// </summary>
        public static void NextFrame(Freezer fr, int dif)
        {
            int len = fr.Raw.Len;
            if (len <= 0) return;
            MapPoint mp = fr.ViewPoint;
            if (mp.Map != MapName.Head && mp.Map != MapName.Compo) mp.Map = MapName.Compo;
            mp.Frame = ((mp.Frame + dif) % len + len) % len;
            fr.ViewPoint = mp;
            IceForm.ReFree(ViewReflect.Freeze);
        }

        /// <summary>
        /// Moves the view point to the first frame of the next or the previous item in its row.
        /// </summary>
        public static void NextCube(Freezer fr, bool next)
        {
            int len = fr.Raw.Len;
            MapPoint mp = fr.ViewPoint;
            int f = mp.Frame;
            var now = ItemAt(fr, mp, f);
            if (next)
            {
                while (f < len - 1 && ItemAt(fr, mp, f) == now) f++;
            }
            else
            {
                while (0 < f && ItemAt(fr, mp, f) == now) f--;
                var prev = ItemAt(fr, mp, f);
                while (0 < f && ItemAt(fr, mp, f - 1) == prev) f--;
            }
            NextFrame(fr, f - mp.Frame);
        }

        static Raws.RawBar ItemAt(Freezer fr, MapPoint mp, int frame)
        {
            mp.Map = MapName.Content;
            mp.Frame = frame;
            return fr.Raw.GetOperateRaw(mp);
        }

        /// <summary>
        /// Moves the view point one row down or up, within the tray's rows.
        /// </summary>
        public static void UpDownFrame(Freezer fr, bool down)
        {
            MapPoint mp = fr.ViewPoint;
            int row = mp.Row + (down ? 1 : -1);
            if (row < 0 || fr.Raw.RowCount <= row) return;
            mp.Row = row;
            fr.ViewPoint = mp;
            IceForm.ReFree(ViewReflect.Freeze);
        }
    }
}

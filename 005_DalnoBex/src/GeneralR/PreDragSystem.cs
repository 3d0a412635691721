/*
 * Runs a drag inside one control in two phases. A press over an item starts a threshold check.
 * Once the pointer leaves the threshold box, the start callback runs and the moving and drop
 * callbacks take over until the button is released. Prepare must run first to bind the control and
 * the threshold, and SetActs supplies the four callbacks by position. The picked item stays in obj
 * from press to drop and goes to every moving and drop call.
 */
using DalnoBex;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GeneralR
{
    public class PreDragSystem
    {
        // drag target

        private object obj;
        private int dif;
        private Point memo;
        private Point press;
        private Control c;

        private Func<Point, object> ditem; // fetch item target
        private Action dstart;
        private Action<object, Point> dmoving;  // location
        private Action<object, Point> ddrop;

        public void Prepare(Control cc, int dd)
        {
            c = cc;
            dif = dd;
            c.MouseDown += c_MouseDown;
        }
        /// <summary>
        /// Expects at least four entries, in the order item getter, start, moving, drop. An entry
        /// of another delegate type becomes null and its step is skipped, and a shorter array
        /// throws.
        /// </summary>
        public void SetActs(object[] os)
        {
            ditem = os[0] as Func<Point, object>;
            dstart = os[1] as Action;
            dmoving = os[2] as Action<object, Point>;
            ddrop = os[3] as Action<object, Point>;
        }

        private void c_MouseDown(object sender, MouseEventArgs e)
        {
            memo = e.GetPoint();
            press = memo;

            object dd = ditem != null ? ditem(memo) : null;
            if (dd != null)
            {
                obj = dd;
                c.MouseMove += c_MouseMove;
                c.MouseUp += c_MouseUp;
            }
        }
        private void c_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing before the threshold is crossed ends the gesture without calling start or
            // drop.
            obj = null;
            c.MouseMove -= c_MouseMove;
            c.MouseUp -= c_MouseUp;
        }
        private void c_MouseMove(object sender, MouseEventArgs e)
        {
            Point p2 = e.GetPoint();
            int dx = Math.Abs(p2.X - press.X);
            int dy = Math.Abs(p2.Y - press.Y);

            // The test runs per axis against the press point, so slow movement still starts the
            // drag once the total distance on one axis passes dif.
            if (dx > dif || dy > dif)
            {
                if (dstart != null) dstart();

                // The threshold handlers are swapped for the drag-phase handlers, so later moves
                // go straight to the moving callback and the threshold is not tested again.
                c.MouseMove -= c_MouseMove;
                c.MouseUp -= c_MouseUp;

                // move system on

                c.MouseMove += cc_MouseMove;
                c.MouseUp += cc_MouseUp;
            }
            memo = p2;
        }
        private void cc_MouseMove(object sender, MouseEventArgs e)
        {
            if (dmoving != null) dmoving(obj, e.GetPoint());
        }
        private void cc_MouseUp(object sender, MouseEventArgs e)
        {
            if (ddrop != null) ddrop(obj, e.GetPoint());

            c.MouseMove -= cc_MouseMove;
            c.MouseUp -= cc_MouseUp;

            // Clearing the item after the drop callback means the next press starts from a clean
            // state.
            obj = null;
        }
    }
}

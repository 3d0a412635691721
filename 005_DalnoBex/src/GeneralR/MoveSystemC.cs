/*
 * Replaces the base move handler to report the pointer's offset from the previous position, then
 * stores the current point as the next reference. For example, memo (10,10) and pointer (14,7)
 * pass (4,-3) to the action.
 */
using DalnoBex;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GeneralR
{
    public class MoveSystemC : MoveSystemPrime
    {
        public MoveSystemC(Control cc, Action<Point> act) : base(cc, act)
        {
        }

        protected override void c_MouseMove(object sender, MouseEventArgs e)
        {
            Point p = e.GetPoint();
            Point p1 = new Point(p.X - memo.X, p.Y - memo.Y);
            if (action != null)
            {
                action(p1);
            }

            // When the screen cursor is within 4 pixels of the left or top screen edge, the stored
            // reference is shifted 3 pixels on that axis.
            Point p2 = Cursor.Position;
            if (p2.X < 4) p.X += 3;
            if (p2.Y < 4) p.Y += 3;
            memo = p;
        }

    }
}

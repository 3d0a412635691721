/*
 * Starts a drag-and-drop copy from a control once the pointer, pressed over an item, moves past a
 * threshold. The constructor hooks MouseDown for good. On a press the item callback maps the point
 * to an object, and only a non-null result attaches the MouseMove and MouseUp handlers. Moving
 * past the threshold calls DoDragDrop with the item stored under the format string myWord and then
 * detaches the handlers. Releasing the button first only detaches them.
 */
using DalnoBex;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GeneralR
{
    public class DragSystem
    {
        // drag target
        private readonly int dif = 15;
        private object obj;
        private Point memo;
        private Control c;

        // drag setting
        private string myWord;

        // source setting
        private Func<Point,object> itemGet;

        public DragSystem(Control cc,string st,Func<Point,object> fnc)
        {
            c = cc;
            myWord = st;
            itemGet = fnc;

            c.MouseDown += c_MouseDown;
        }

        private void c_MouseDown(object sender, MouseEventArgs e)
        {
            memo = e.GetPoint();

            object d = itemGet != null ? itemGet(memo) : null;
            if (d != null) ReadyOn(d);
        }
        private void c_MouseUp(object sender, MouseEventArgs e)
        {
            ReadyOff();
        }

        private void ReadyOn(object set)
        {
            if (set == null) return;
            // A second arming while an item is held is ignored, so the move and up handlers are
            // never attached twice.
            if (obj != null) return;
            obj = set;
            // move
            c.MouseMove += c_MouseMove;
            c.MouseUp += c_MouseUp;
        }
        private void ReadyOff()
        {
            if (obj == null) return;
            obj = null;
            c.MouseMove -= c_MouseMove;
            c.MouseUp -= c_MouseUp;
        }
        private void c_MouseMove(object sender, MouseEventArgs e)
        {
            Point p2 = e.GetPoint();
            int dx = Math.Abs(p2.X - memo.X);
            int dy = Math.Abs(p2.Y - memo.Y);

            if (dx > dif || dy > dif)
            {
                DragStart();
                // DoDragDrop returns only when the drag ends, so disarming afterwards removes the
                // handlers that ReadyOn added.
                ReadyOff();
            }
        }

        private void DragStart()
        {
            object o = obj;
            string s = myWord;
            if (o != null && s != null && c != null)
            {
                DataObject data = new DataObject(s, o);
                c.DoDragDrop(data, DragDropEffects.Copy);
            }
        }
    }
}

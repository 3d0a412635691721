/*
 * Builds a settings panel with two MyLine rows: code 0 for the core rectangle at the top and code
 * 1 for the blank rectangle below it. Both rows share the screen package and the preview picture
 * box. The package must already be set through DataSet, because each row reads its size from it as
 * soon as it is created.
 */
using DalnoBex;
using System.Drawing;
using System.Windows.Forms;

namespace GeneralR.Scr
{
    public class ScrControler : ScrerPrime
    {
        public Panel GetPanelTest(PictureBox pb)
        {
            Panel me = new Panel();
            me.Size = new Size(500, 300);
            SetOnPanel(me, pb);
            return me;
        }

        public void SetOnPanel(Panel c,PictureBox pb)
        {
            Panel p1 = new Panel();
            p1.LocatRect(10, 10, 270, 30);
            p1.Parent = c;
            MyLine ml1 = new MyLine();
            ml1.DataSet(0, pb, main);
            ml1.DockOn(p1);

            Panel p2 = new Panel();
            p2.LocatRect(10, 60, 270, 30);
            p2.Parent = c;
            MyLine ml2 = new MyLine();
            ml2.DataSet(1, pb, main);
            ml2.DockOn(p2);
        }
    }

}

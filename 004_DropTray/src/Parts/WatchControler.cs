/*
 * A 300x200 control holding a label, a check box and a button stacked at y = 0, 50 and 100 with
 * fixed text; it attaches no event handlers, so it only displays them.
 */
using System.Windows.Forms;

namespace DropTray.Parts
{
    class WatchControler : Control
    {
        readonly Label lb = new Label();
        readonly CheckBox cb = new CheckBox();
        readonly Button bt = new Button();

        public WatchControler()
        {
            this.Width = 300;
            this.Height = 200;

            lb.Parent = this;
            lb.Top = 0;

            cb.Parent = this;
            cb.Top = 50;

            bt.Parent = this;
            bt.Top = 100;

            lb.Text = "label";
            cb.Text = "Check";
            bt.Text = "button";
        }
    }
}

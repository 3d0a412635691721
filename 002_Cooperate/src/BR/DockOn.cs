/*
 * UserControl that fills a given panel, with double buffering, once DockSet is called.
 */
using System.Windows.Forms;

namespace Cooperate.BR
{
    class DockOn : UserControl
    {
        internal DockOn()
        {
        }

        internal void DockSet(Panel panel)
        {
            this.Parent = panel;
            this.Dock = DockStyle.Fill;
            this.DoubleBuffered=true;
        }
    }
}

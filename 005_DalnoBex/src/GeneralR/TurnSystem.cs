/*
 * Swaps what a host control shows: On clears every child of the host and adds the given control as
 * its only child. The removed children are not disposed by Clear.
 */
using System.Windows.Forms;

namespace GeneralR
{
    public class TurnSystem
    {
        private Control under;
        public TurnSystem(Control c1)
        {
            under = c1;
        }
        public void On(Control c)
        {
            under.Controls.Clear();
            under.Controls.Add(c);
        }
    }
}

/*
 * A double-buffered control that fills its parent. SetCallBack places a 35-pixel arrow switch at
 * its bottom-left that runs the given action on a left click.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms;
using DalnoBex;

namespace Cooperate.SR
{
    internal class TurnControlPrime : UserControl
    {
        internal TurnControlPrime()
        {
            this.DoubleBuffered = true;
            this.Dock = DockStyle.Fill;
        }

        internal void SetCallBack(Action action)
        {
            var SwitchArrow = new SwitchArrowSR();
            SwitchArrow.On = false;
            SwitchArrow.Parent = this;
            int aa = 35;
            SwitchArrow.Size = new Size(aa, aa);
            // The position uses the current Height, and the Bottom anchor keeps the 10-pixel gap
            // when the control is resized. Each call adds another switch.
            SwitchArrow.Location = new Point(0, this.Height - aa - 10);
            SwitchArrow.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            SwitchArrow.LeftMouse += (s, e) => action();
        }
    }
}

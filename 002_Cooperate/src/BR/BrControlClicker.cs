/*
 * Turns mouse releases on the plus, minus and header-toggle controls into edits of the shared
 * data, and follows each edit with a full reload through the core so every view redraws from the
 * changed state.
 */
using System;
using System.Windows.Forms;

namespace Cooperate.BR
{
    class BrControlClicker
    {
        BrCore Core;
        BrData Data;

        internal BrControlClicker(BrCore core, BrData data)
        {
            Core = core;
            Data = data;

            // These handlers hook MouseUp and never check the button, so a release of any mouse
            // button triggers them.
            Data.CbPramai.Mynus.MouseUp += Mynus_Click;
            Data.CbPramai.Plus.MouseUp += Plus_Click;
            Data.CbHead.MouseUp += CbHead_MouseUp;
        }

        private void CbHead_MouseUp(object sender, MouseEventArgs e)
        {
            bool tf = !Data.CbHead.On;
            Data.CbHead.On = tf;
            Data.HeadView = tf;
            Core.AllReload();
        }

        private void Plus_Click(object sender, MouseEventArgs e)
        {
            Data.TopLine.CubeCreate();
            Core.AllReload();
        }

        private void Mynus_Click(object sender, MouseEventArgs e)
        {
            var cbs = Data.TopLine.Cubes;

            // Removal always leaves at least one cube: with one cube left, or none, the click does
            // nothing and nothing is reloaded.
            if (cbs.Count < 2)
            {
                return;
            }

            cbs.RemoveAt(cbs.Count - 1);
            Core.AllReload();
        }
    }
}

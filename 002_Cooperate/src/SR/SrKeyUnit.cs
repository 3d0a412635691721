/*
 * Handles keys on the main form: the left and right arrows report a state text and slide the view
 * back or forward, and Space only reports a state text.
 */
using System.Windows.Forms;

namespace Cooperate.SR
{
    internal class SrKeyUnit
    {
        SrData data;
        SrLocal lcl;
        SrUnit unit;
        internal SrKeyUnit(SrData dt, SrLocal local, SrUnit uni)
        {
            data=dt;
            lcl=local;
            unit=uni;
            lcl.Main.PreviewKeyDown += Main_PreviewKeyDown;
            lcl.Main.KeyDown += Main_KeyDown;
        }



        /// <summary>
        /// PreviewKeyDown sees arrow keys even when the focused control would treat them as
        /// navigation. Comparing KeyData exactly means combinations such as Shift+Right are
        /// ignored.
        /// </summary>
        private void Main_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyData == Keys.Left)
            {
                unit.Rel.State("left");
                unit.Frm.SL.Slide(false);
            }
            else if (e.KeyData == Keys.Right)
            {
                unit.Rel.State("right");
                unit.Frm.SL.Slide(true);
            }
        }

        private void Main_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyData==Keys.Space)
            {
                unit.Rel.State("spaceでプレビュー予定");
            }
        }
    }
}

/*
 * Creates the frame units and gives them the shared data, local state and unit. Its ViewPointData
 * is published as lcl.VP so every unit reads the same view point, and Prev.PR points back here so
 * the preview can reach SL and List.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Cooperate.SR
{
    internal class SrFrameManeger
    {
        SrData data;
        SrLocal lcl;
        SrUnit unit;
        internal SrFrameManeger(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
            lcl=local;
            unit=uni;
            lcl.VP = VwP;
            VwP.DataSet(data, lcl, unit);
            SL.DataSet(data, lcl, unit);
            Prev.DataSet(data, lcl, unit);
            Prev.PR = this;
            List.DataSet(data,lcl,unit);
        }
        internal FrameSlideUnit SL = new FrameSlideUnit();
        internal PreviewUnit Prev = new PreviewUnit();
        internal ListFrameUnit List = new ListFrameUnit();
        private ViewPointData VwP = new ViewPointData();
    }
}

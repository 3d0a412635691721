/*
 * Sub-view panel bound to an SrUnit. SetData throws for any other object or for a unit whose
 * CB.Data is null, and otherwise keeps that unit. GetViewData reports no image and an empty
 * header.
 */
using System;
using System.Drawing;
using IceDatas;
using ImageCD;
using Cooperate.SR.Cubr;

namespace Cooperate.SR
{
    class SrSubView : Cooperate.MyRoot.RootSubViewPanel
    {
        DataGetUnit mane = null;

        internal override void SetData(object obj) 
        {
            var unit = obj as SrUnit;
            if (!(obj is SrUnit)) { throw new Exception(); }

            var dtg = unit.CB.Data;
            if (dtg == null) { throw new Exception(); }

            mane = dtg;
        }
        protected override bool GetViewData(out IceImage img, out Size header)
        {
            var dtg = mane;
            img = null;
            header = Size.Empty;
            return false;
        }
    }
}

/*
 * Moves the current view column one step forward or back within a range, wrapping at the ends,
 * then stores the new view point and reloads the display; nothing happens unless the view point
 * lies in the Compo or Cont part.
 */
using System;
using System.Drawing;

namespace Cooperate.SR
{
    internal class FrameSlideUnit : SrUnderUnit
    {
        internal void Slide(bool next)
        {
            ViewPointData box = lcl.VP;
            if(box.IsRightMap())
            {
                if (next)
                { 
                    SlideNext(box); 
                }
                else 
                { 
                    SlideBack(box); 
                }
                lcl.SelectPoint = box.GetViewPoint();
                unit.Rel.MainReload_Region();
                unit.Rel.ReView();
            }
        }
        private void SlideNext(ViewPointData vp)
        {
            int xn = vp.GetX();
            Point rg = GetRange();
            // At the upper end the column wraps to the lower end: with range (0,9), next from 9
            // gives 0, and back from 0 gives 9.
            if(xn<rg.Y){vp.NextX(); return;}
            vp.SetX(rg.X);
        }
        private void SlideBack(ViewPointData vp)
        {
            int xn = vp.GetX();
            Point rg = GetRange();
            if(rg.X<xn){vp.BackX();return;}
            vp.SetX(rg.Y);
        }
        /// <summary>
        /// Starts from the column span 0..XCount-1 and narrows it to the top region. With 10
        /// columns and region (3,20) the result is (3,9); if the two do not overlap, the full span
        /// is used.
        /// </summary>
        private Point GetRange()
        {
            int xc = unit.FL.Info.GetXCount();
            int hi =Math.Max(0, xc - 1);
            Point rr=new Point(0, hi);
            RegionSideData rgs = lcl.Slct.TopRegion;
            if(rgs.IsEmpty) { return rr; }
            Point rgn = rgs.GetData();
            int a = Math.Max(rr.X, rgn.X);
            int b = Math.Min(rr.Y, rgn.Y);
            if(a<(b+1)){return new Point(a, b);}
            return rr;
        }
    }
}

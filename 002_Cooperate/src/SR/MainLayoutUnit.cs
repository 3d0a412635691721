/*
 * Computes screen rectangles from the floor grid. LayoutAll runs three steps in order: the grid
 * sets the pointer's edge arrays, cube placement reads those edges through the pointer, and region
 * layout maps each non-empty region to a drawing rectangle. The last step also places send-region
 * boxes and group heads. LayoutRegionOnly reruns only that last step over the existing grid
 * points.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Cooperate.SR
{
    class MainLayoutUnit
    {
        readonly int headW = 60;
        readonly int topH = 30;
        readonly int oneH = 65;
        readonly int oneW = 80;

        private SendLayoutPnit SD = new SendLayoutPnit();
        private GroupLayoutPnit GP = new GroupLayoutPnit();

        internal void LayoutAll(SrData data, SrLocal lcl, SrUnit unit) 
        {
            GridLayout(data, lcl, unit);
            CubeLayout2(data, lcl, unit);
            RegionsLayout(data, lcl, unit);
        }

        internal void LayoutRegionOnly(SrData data, SrLocal lcl, SrUnit unit)
        {
            RegionsLayout(data, lcl, unit);
        }

        private void GridLayout(SrData data, SrLocal lcl, SrUnit unit)
        {
            // Each array has two entries more than the reverse count; index 0 stays 0 and later
            // entries step by oneW from headW, so XP is {0, 60, 140, 220, ...}.
            int YN = unit.FL.Info.GetVYRevCount() + 1 + 1;
            int XN = unit.FL.Info.GetXRevCount() + 1 + 1;
            int[] XP = new int[XN];
            int[] YP = new int[YN];

            for (int X = 1; X < XP.Length; X++)
            {
                XP[X] = headW + (X - 1) * oneW;
            }
            for (int Y = 1; Y < YP.Length; Y++)
            {
                YP[Y] = topH + (Y - 1) * oneH;
            }

            lcl.Pointer.SetPoints(XP, YP);
        }

        private void CubeLayout2(SrData data, SrLocal lcl, SrUnit unit)
        {
            SrPointer pnt = lcl.Pointer;
            // Without grid points, cubes keep their previous rectangles.
            if (!pnt.NotEmpty()) { return; }

            // Cube
            foreach (var cb in data.Cubes)
            {
                int Y = unit.FL.Base.TryRowChangeView(cb.Y);

                // A stored row with no view row gets an empty rectangle rather than keeping an old
                // one.
                if (-1 < Y)
                {
                    var rg = pnt.GetRegion_Cont(cb.X, Y);
                    cb.Rect = CubeRectDeflate(rg);
                }
                else
                {
                    cb.Rect = Rectangle.Empty;
                }
            }
        }

        /// <summary>
        /// For an 80x65 cell, w is 72 and bh is min(65, 61) = 61. Inflate(-8, -4) then removes that
        /// much on every side, giving a centred 64x57 rectangle; an empty input is returned
        /// unchanged.
        /// </summary>
        private Rectangle CubeRectDeflate(Rectangle rg)
        {
            if (rg.IsEmpty) { return rg; }
            float rateW = 0.9f;
            float rateH = 0.85f;

            int w = (int)(rg.Width * rateW);
            int h = (int)(w * rateH);
            int bh = Math.Min(rg.Height, h);
            rg.Inflate(-(rg.Width - w), -(rg.Height - bh));

            return rg;
        }

        private void RegionsLayout(SrData data, SrLocal lcl, SrUnit unit)
        {
            var dm = unit.Dat;
            var pnt = lcl.Pointer;
            foreach (var rgd in dm.GetAllRegion())
            {
                if (!rgd.IsEmpty)
                {
                    var pr = rgd.GetPointRect();
                    var vr = unit.FL.ChangeR.MapToRegion(pr, true);

                    var rg = pnt.GetRegionRange(vr);
                    rgd.Drawer = rg;

                    if (rgd is RegionDataS)
                    {
                        SD.Send(rgd as RegionDataS,rg);
                    }
                }
            }
            // Group heads read each group's region Drawer, so this loop must follow the region
            // loop that sets it.
            foreach (var gp in data.Groups)
            {
                GP.InnerSet(gp, gp.Region.Drawer);
            }
        }


        private void OneRegion(RegionData rg, SrLocal lcl, SrUnit unit)
        {
        }
    }
}

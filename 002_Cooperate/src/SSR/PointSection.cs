/*
 * Recomputes the main panel's dot positions from the map origin, spacing, cell counts and current
 * panel size. It then rebuilds the stored click region so it lines up with the new grid. Prepare
 * sets default widths before the first reload.
 */
using System.Drawing;
using System.Linq;
using DalnoBex;

namespace Cooperate.SSR;

internal class PointSection : SsSection
{
    internal override void Prepare()
    {
        Lcl.Points.Dot.SetDefaultW(80, 60);
        PointsReload();
    }
    internal void PointsReload()
    {
        LocalPoints SCH = L.Points;
        LocalCipe l = L.Cipe;
        SsDotData DotDatas = SCH.Dot;
        MainMapData AllData = SCH.AllMap;
        Rectangle main = L.Panels.MainA.GetDrawRect();
        (int cw, int ch) = l.GetCountWH();
        // The per-row lengths of the band shape the height layout. The array is null when there is
        // no band.
        int[]? arry = L.Cipe.TopBand?.RowLens().ToArray();

        DotDatas.SetAndMakeW(AllData.X, AllData.Sp, cw, main.Width);
        DotDatas.SetAndMakeH(AllData.Y, AllData.Sp, ch, main.Height, arry);
        RegionReload();
    }

    internal void RegionReload()
    {
        SelectData click = Lcl.Points.ClickSelect;
        // Only an IsFourMate click has a grid cell, so only then is its region recomputed from the
        // cross's x,y.
        if (click.Code.IsFourMate)
        {
            var g = Lcl.Points.Dot.ToGridData();
            var (x, y) = click.Cross.GetXY();
            click.SetRegion(x, y, g.GetRegion(x, y));
        }
    }
}

/*
 * Paints the main panel MainA. It draws red horizontal lines at the dot Y positions, the TopBand
 * grid with its named cells, row heads and column markers, the click and OnSelect highlights, and
 * finally two gray lines through the AllMap origin. Prepare also registers border drawing on three
 * panels. All cell geometry comes from Lcl.Points.Dot through ToGridData, so the dot data must be
 * recalculated before a paint can reflect new sizes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DalnoBex;

namespace Cooperate.SSR;

internal class PaintSection : SsSection
{
    internal override void Prepare()
    {
        LocalPanels p = Lcl.Panels;
        MyDraws.Bord.AddEvent(p.B2_Right, BordPtn.Left);
        MyDraws.Bord.AddEvent(p.R3_Border, BordPtn.All);
        MyDraws.Bord.AddEvent(p.R3_Main, BordPtn.All);
        p.MainA .Paint += (s, e) => { MainPaint  (e.Graphics, ((Control)s) .GetDrawRect()); };
    }
    private void MainPaint(Graphics g, Rectangle rect)
    {
        var (x, y) = Lcl.Points.Dot.GetDouble();
        int ax = Lcl.Points.AllMap.X;  int ay = Lcl.Points.AllMap.Y;

        // calc
        foreach (float n in y)
        {
            // A pen is created and disposed for each line. Each line runs from AllMap X to the
            // right edge at that dot's Y.
            using var pen = DrawTemp.GetPen(Color.Red, 120, 1);
            g.DrawLine(pen, ax, n, rect.Right, n);
        }

        // Draw order decides what lies on top: red lines, then band cells, then highlight fills,
        // then the gray origin lines last.
        BandPaint(g, rect);
        BorderAndClick(g);

        // 境界線
        {
            (int mx, int my) = (Lcl.Points.AllMap.X, Lcl.Points.AllMap.Y);
            g.DrawLine(DrawTool.GrayPen, mx, 0, mx, rect.Bottom);
            g.DrawLine(DrawTool.GrayPen, 0, my, rect.Right, my);
        }
    }

    private void BorderAndClick(Graphics g)
    {
        //クリック線引き//
        SelectData click = Lcl.Points.ClickSelect;
        // The click region is filled only for an IsFourMate code. ClickRegion is kept in step with
        // the grid by RegionReload.
        if (click.Code.IsFourMate)
        { g.FillRectangle(DrawToolS.PaleBlue, click.ClickRegion); }

        //境界線//
        MapCodeData mcd = Lcl.Points.OnSelect.Code;
        if (mcd.IsBorder)
        {
            // The border code is turned into a pixel rectangle by AllMap against MainA.
            Rectangle r = Lcl.Points.AllMap.GetMap(mcd.Code, Lcl.Panels.MainA);
            g.FillRectangle(DrawToolS.PalePaleRed, r);
        }
    }

    private void BandPaint(Graphics g, Rectangle rect)
    {
        //明示条件//
        RowBand? topBand = L.Cipe.TopBand;
        // Without a band, the heads and column markers are skipped as well.
        if (topBand == null) { return; }
        GridDataSs band = Lcl.Points.Dot.ToGridData();
        int wC = topBand.BlockCount(); int hC; hC = topBand.RowCount();

        for (int y = 0; y < hC; y++)
        {
            for (int x = 0; x < wC; x++)
            {
                // Each cell is shrunk by 0.05. A free row also draws r2, shrunk a second time,
                // giving a double outline.
                RectangleF r = band.GetRegion(x, y).GetDeflateR(0.05f);
                RectangleF r2 = r.GetDeflateR(0.05f);
                // Unnamed cells show a dash.
                string str = topBand.GetName(x, y) ?? "─";
                bool isFree = topBand.TypeFree(y);
                
                g.DrawString(str, FF.Font, DrawTool.BlackBrush, r, FF.Format);
                g.DrawRectangle(DrawTool.Pen, r);
                if (isFree) { g.DrawRectangle(DrawTool.Pen, r2); }
            }
        }

        BandHeadPaint(g, band, topBand);
        BandCompoPaint(g, band, wC, topBand);
    }

    private void BandHeadPaint(Graphics g, GridDataSs grid, RowBand band)
    {
        int Hc = band.RowCount();
        List<int> fList = band.GetFloors();
        for (int y = 0; y < Hc; y++)
        {
            RectangleF r = grid.GetHeadRect(y).GetDeflateR(0.05f);
            // Positive floor values indent the head, using only the first of the four deflate
            // arguments. Example: floor 2 deflates that side by 0.1.
            int floor = fList.IndexTryGet(y);
            //ヘッド階級サイズ
            const float SIZE = 0.05f;
            if (floor > 0) { r = r.GetDeflateR(SIZE * floor, 0f, 0f, 0f); }

            // A free row is labelled "free" in its head.
            if (band.TypeFree(y)) { g.DrawString("free", FF2.Font, DrawTool.BlackBrush, r, FF2.Format); }
            g.DrawRectangle(DrawTool.Pen, r);
        }
    }
    private void BandCompoPaint(Graphics g, GridDataSs grid, int wC, RowBand band)
    {
        for (int x = 0; x < wC; x++)
        {
            RectangleF r = grid.GetCompoRect(x);
            // Each column marker is deflated by 0.05 on one axis and 0.2 on the other.
            r = r.GetDeflateR(0.05f, 0.2f);
            g.DrawRectangle(DrawTool.Pen, r);
        }
    }


    /// <summary>
    /// Font boxes are keyed by name: "mini" for cell text and "ssrhead" for row heads.
    /// </summary>
    FontFormBox FF { get; } = new("mini");
    FontFormBox FF2 { get; } = new("ssrhead");
}

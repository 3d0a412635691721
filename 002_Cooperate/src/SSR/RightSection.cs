/*
 * Builds the right panel MainR from five sub-sections. RightPointSection stores a rectangle for
 * each shown object in L.Right.Rectic, RightPaintSection draws from those rectangles, and
 * RightClickSection hit-tests them. The panel has a top zone listing the Pox items, a middle zone
 * showing the active item's cipe route row by row, and an under zone listing the Rox routes. A
 * resize re-lays out the panel and repaints it, and dropped files go to the image section.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DalnoBex;
using GeneralR;

namespace Cooperate.SSR;

internal class RightSection : SsSection
{
    internal RightPaintSection Pnt { get; } = new();
    internal RightPointSection Poi { get; } = new();
    internal RightClickSection Clc { get; } = new();
    internal RightMenusSection Men { get; } = new();
    internal RightImageSection Img { get; } = new();

    internal override void Prepare()
    {
        SsSection[] section = { Pnt, Poi, Clc, Men, Img };
        // Every sub-section gets DataSet before any of them runs Prepare.
        foreach (var s in section) { s.DataSet(this); }
        foreach (var s in section) { s.Prepare(); }

        Control p = Lcl.Panels.MainR; Lcl.Right.Map.Ref = p; p.AllowDrop = true;
        p.DragEnter += (s, e) => { e.EnterDefault(); };
        p.DragDrop += (s, e) => { Img.DragDrop(e); };
        p.Paint += (s, e) => { Pnt.RightPaint(e.Graphics, p.GetDrawRect()); };
        // A resize goes through RightRePoint, so the rectangles are rebuilt for the new size
        // before the repaint.
        p.SizeChanged += (s, e) => { U.Rel.RightRePoint(); };
    }

    internal void AddFromPath(string path){
        Img.AddPsdFromPath(path);
    }

    internal ICipe? GetSelectedCipe()
    {
        return D.Pox.GetActive()?.Selected;
    }
}

internal class RightPaintSection : SsSection
{
    FontFormBox FF { get; } = new("mini");
    internal void RightPaint(Graphics g, Rectangle rect)
    {
        // マップ
        RightMapData p = Lcl.Right.Map;
        // When the map holds a code, that zone's region is filled before the contents are drawn
        // over it.
        if (!p.Code.IsEmpty)
        {
            Rectangle map = p.RegionFromCode(p.Code.Code);
            g.FillRectangle(DrawToolS.PalePaleRed, map);
        }

        RightTopPaint(g, rect);
        RightMiddlePaint(g, rect); 
        RightUnderPaint(g, rect);

        // Draws horizontal gray lines at Y from the top and at Z up from the bottom.
        g.DrawLine(DrawTool.GrayPen, 0, p.Y, rect.Right, p.Y);
        g.DrawLine(DrawTool.GrayPen, 0, rect.Height - p.Z, rect.Right, rect.Height - p.Z);
    }

    void RightTopPaint(Graphics g, Rectangle rect)
    {
        // 一番上の長いやつ
        var box = Dat.Pox;
        var list = box.List;
        int nowIndex = box.Index;

        for (int i = 0; i < list.Count; i++)
        {
            PsdOne o   = list[i];
            // Top items show their Head text, while under items show their list index.
            string str = o.Head;

            PaintOneRect(g, o, str, i == nowIndex);
        }
    }
    void RightUnderPaint(Graphics g, Rectangle rect)
    {
        // 一番下の長いやつ
        var box = Dat.Rox;
        var list = box.List;
        int nowIndex = box.Index;

        for (int i = 0; i < list.Count; i++)
        {

            RouteOne o = list[i];
            string str = i.ToString();

            PaintOneRect(g, o, str, i == nowIndex);
        }
    }

    void PaintOneRect(Graphics g, object obj, string txt, bool active)
    {
        // An object with no stored rectangle is not drawn. The active one gets an inner outline
        // deflated by 0.1.
        if (L.Right.Rectic.TryGetValue(obj, out var r))
        {
            if (active) { g.DrawRectangle(DrawTool.GrayPen, r.GetDeflateR(0.1f)); }
            g.DrawString(txt, FF.Font, DrawTool.BlackBrush, r, FF.Format);
            g.DrawRectangle(DrawTool.GrayPen, r);
        }
    }

    void RightMiddlePaint(Graphics g, Rectangle rect)
    {
        // 一番のミドルなやつ
        var box = Dat.Pox;
        var route = box.GetActiveCipe();
        if (route == null) { return; }
        // Draws every node under the active cipe that has a rectangle. MiddleDelete clears the
        // rectangles of nodes left off the current route.
        List<ICipe> list = CipeStatic.GetAllRaws(route);
        var rec = Lcl.Right.Rectic;
        ICipe? select = D.Pox.GetActive()?.Selected;

        foreach (var datas in list)
        {
            if (rec.TryGetValue(datas, out var r))
            {
                // Only ICbank nodes get the blue fill. The block after it runs for every node.
                if (datas is ICbank) { g.FillRectangle(DrawToolS.PaleBlue, r); }
                {
                    if (datas == select) { g.DrawRectangle(DrawTool.GrayPen, r.GetDeflateR(0.1f)); }
                    g.DrawString(datas.Name, FF.Font, DrawTool.BlackBrush, r, FF.Format);
                    g.DrawRectangle(DrawTool.Pen, r);
                }
            }
        }
    }
}

internal class RightPointSection : SsSection
{ 
    internal void RePoints()
    {        
        // Recomputes the rectangles of all three zones. Painting and hit-testing both read the
        // results.
        TopArrange();
        UnderArrange();
        MiddleArrange();
    }

    void TopArrange()
    {
        var list = Dat.Pox.List;
        ArrangeCore(list.Select(o => (object)o).ToList(), 1);
    }

    void UnderArrange()
    {
        var box = Dat.Rox;
        ArrangeCore(box.List.Select(o => (object)o).ToList(), 3);
    }

    void ArrangeCore(List<object> tank, int mapCode)
    {
        // Zone 1 holds the Pox items and zone 3 holds the Rox routes. An empty list writes
        // nothing.
        int tankCi = tank.Count;
        var rectic = L.Right.Rectic;

        if (tankCi > 0)
        {
            //描画の最初の一番下の四角を計算
            var (dx, dy, dw, dh) = Lcl.Right.Map.RegionFromCode(mapCode).GetLTWH();

            // まず左右の位置を計算
            float[] xrr = DotStatic.MinFitMake(tankCi, 60, dw, 17, 17);
            // 次に上下の位置を計算
            float[] yrr = DotStatic.FitMake(1, dh, 8, 3);

            float bottomY, topY;
            // All items share one row, with its top and bottom taken from the first two y values
            // offset by dy.
            topY = yrr.IndexTryGet(0) + dy; bottomY = yrr.IndexTryGet(1) + dy;
            for (int i = 0; i < tank.Count; i++)
            {
                float leftX, rightX;
                // Item i spans x boundaries i and i+1, so n items read n+1 values. The x values
                // are used without adding dx.
                leftX = xrr.IndexTryGet(i); rightX = xrr.IndexTryGet(i + 1);
                var o = tank[i];
                rectic[o] = MyRect.FromLTRB(leftX, topY, rightX, bottomY);
            }
        }
    }

    void MiddleArrange()
    {
        MiddleDelete();     // 不要な要素を消して
        // Each entry of the active route is one row, and its InCdatas are that row's cells.
        List<ICipe>? cre = Dat.Pox.GetActive()?.Current?.GetCipeRoute();
        if (cre == null || cre.Count == 0) { return; }

        // 描画の最初の一番下の四角を計算
        var (dx, dy, dw, dh) = Lcl.Right.Map.RegionFromCode(2).GetLTWH();
        var rectic = Lcl.Right.Rectic;
        int hC = cre.Count;
        // hC rows are read pairwise, so row y spans boundaries y and y+1 offset by dy.
        float[] yrr = DotStatic.MinFitMake(hC, 30, dh, 5, 5);

        for (int y = 0; y < hC; y++)
        {
            var list = cre[y].InCdatas();
            int wC = list.Count;
            float bottomY, topY;
            topY = yrr.IndexTryGet(y) + dy; bottomY = yrr.IndexTryGet(y + 1) + dy;
            float[] xrr = DotStatic.MinFitMake(wC, 50, dw, 10, 10);
            for (int x = 0; x < wC; x++)
            {
                ICipe o = list[x];
                float leftX, rightX;
                leftX = xrr.IndexTryGet(x); rightX = xrr.IndexTryGet(x + 1);
                // Each cell is shrunk by 1 to leave a gap between neighbours.
                RectangleF r = MyRect.FromLTRB(leftX, topY, rightX, bottomY).GetDeflate(1);
                rectic[o] = r;
            }
        }
    }

    void MiddleDelete()
    {
        // Clears the rectangle of every node under the active cipe before rebuilding. Nodes no
        // longer on the route then stay undrawn and cannot be hit.
        var list = CipeStatic.GetAllRaws(D.Pox.GetActiveCipe());
        var dic = Lcl.Right.Rectic;
        foreach (var i in list)
        { if (dic.ContainsKey(i)) { dic.Remove(i); } }
    }
}

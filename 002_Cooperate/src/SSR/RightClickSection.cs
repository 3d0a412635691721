/*
 * Handles mouse clicks on the right panel MainR. The map turns the click point into a zone code: 1
 * top, 2 middle, 3 under. Each zone's handler hit-tests that zone's objects against the rectangles
 * in L.Right.Rectic, then selects an item, opens a menu, opens a route or adds a cipe. Hits can
 * only succeed for objects whose rectangles the right-side layout has already stored.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DalnoBex;
using GeneralR;

namespace Cooperate.SSR;

internal class RightClickSection : SsSection
{
    internal override void Prepare()
    {
        Control p = Lcl.Panels.MainR;
        p.MouseClick += C_MouseClick;
        p.MouseDoubleClick += C_MouseDoubleClick;
    }

    // Method ================
    private void C_MouseClick(object? sender, MouseEventArgs e)
    {
        int code = Lcl.Right.Map.CodeFromXY(e.X, e.Y);
        // Any code other than 1 to 3 is ignored.
        if (code == 1) { TopClick(e); }
        if (code == 2) { MiddleClick(e); }
        if (code == 3) { UnderClick(e); }
    }
    private void C_MouseDoubleClick(object? sender, MouseEventArgs e)
    {
        int code = Lcl.Right.Map.CodeFromXY(e.X, e.Y);
        // The top zone has no double-click action.
        if (code == 2) { MiddleDoubleClick(e); }
        if (code == 3) { UnderDoubleClick(e); }
    }
    private void MiddleClick(MouseEventArgs e)
    {
        // obj is null when nothing is hit. A left click then sets Selected to null, and so does a
        // hit object that is not an ICipe.
        var obj = GetHitObj(e.X, e.Y, 2);
        PsdOne? active = D.Pox.GetActive();
        // Psd無しは動作しない
        if (active == null) { return; }

        // Left クリック
        if (e.Button == MouseButtons.Left)
        {
            // Cipeを選択中にする
            active.Selected = obj as ICipe;
            U.Rel.RightReload();
            U.Rel.RightReView();
        }
        else if (e.Button == MouseButtons.Right)
        {
            // メニューを起動
            U.Rit.Men.MiddleMenu(e, obj);
        }
    }
    private void MiddleDoubleClick(MouseEventArgs e)
    {
        PsdOne? active = D.Pox.GetActive(); if (active == null) { return; }
        // A double-click also raises a single click first, so it acts on the selection that click
        // just stored.
        var obj = active.Selected; if(obj == null) { return; }
        // The right panel is re-laid out only when SetOpenRoute returns true.
        if (active.Current.SetOpenRoute(obj)) 
        {
            U.Rel.RightRePoint();
        }
    }
    private void TopClick(MouseEventArgs e)
    {
        var obj = GetHitObj(e.X, e.Y, 1);
        if(obj != null)
        {
            var list = D.Pox.List;
            // Items are matched by reference, so Index becomes the position of the hit item. The
            // loop stops at the first match.
            foreach (var o in list) { if (obj == o) 
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        D.Pox.Index = list.IndexOf(o);
                        U.Rel.RightReload();
                        U.Rel.State(o.GetText());
                    }
                    else if (e.Button == MouseButtons.Right) 
                    {
                        U.Rit.Men.TopMenu(e, obj);
                    }
                    break;
                } 
            }
        }
    }
    private void UnderClick(MouseEventArgs e)
    {
        var obj = GetHitObj(e.X, e.Y, 3);
        if(obj is RouteOne r)
        {
            var list = D.Rox.List;
            // Ignores a hit route that is no longer in the list.
            if (!list.Contains(r)) { return; }

            if (e.Button == MouseButtons.Left)
            {
                D.Rox.Index = list.IndexOf(r);
                U.Rel.RightReload();
                U.Rel.State(r.GetText());
            }
            else if (e.Button == MouseButtons.Right)
            { U.Rit.Men.UnderMenu(e, obj); }
        }
    }

    private void UnderDoubleClick(MouseEventArgs e)
    {
        var obj0 = GetHitObj(e.X, e.Y, 3);
        if (obj0 is RouteOne r)
        {
            // Adds the hit route's LastCipe.
            U.Cip.AddCipe(r.LastCipe);
        }
    }

    /// <summary>
    /// Returns the first object, in list order, whose stored rectangle contains the point. Objects
    /// without a rectangle are skipped.
    /// </summary>
    private object? GetHitObj(int x, int y,int code)
    {
        var dic = L.Right.Rectic;
        var list = GetObjs(code);
        foreach(var o in list)
        {
            if (dic.TryGetValue(o, out var rect))
            {
                if (rect.Contains(x, y)) { return o; }
            }
        }
        return null;
    }

    // code: 1 top, 2 middle, 3 under
    private List<object> GetObjs(int code)
    {
        List<object> res = new();

        // Collect walks depth first: it adds the node, then recurses into its children only when
        // it is an ICbank. Items always go into res, whatever list is passed.
        void Collect(List<object> list, ICipe? target)
        {
            if (target == null) { return; }
            res.Add(target);
            if(target is ICbank)
            {
                var child = target.InCdatas();
                foreach (var c in child)
                {
                    Collect(list,c);
                }
            }
        }

        if (code == 2)
        {
            // The middle zone covers the whole tree under the active cipe, and stays empty when
            // there is none.
            ICipe? c = D.Pox.GetActiveCipe();
            Collect(res,c);
        }
        else if (code == 1)
        {
            res.AddRange(D.Pox.List);
        }
        else if (code == 3)
        {
            res.AddRange(D.Rox.List);
        }
        return res;
    }
}

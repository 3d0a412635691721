/*
 * Gathers the repaint entry points: Reload methods invalidate a panel, RePoint methods recompute
 * positions and then invalidate, and Invoke methods run on the control's UI thread. Prepare must
 * run before State, because lb is only set there.
 */
using DalnoBex;
using System.Windows.Forms;

namespace Cooperate.SSR;

internal class ReloadSection : SsSection
{
    // Property 
    DalnoBex.MyLabel lb { get; set; }

    internal override void Prepare()
    {
        lb = Lcl.Controls.State;
        LocalPanels p = Lcl.Panels;
        // Dot positions depend on MainA's size, so a resize recomputes them.
        p.MainA.SizeChanged += (s, e) => { MainRePoint(); };
        p.MainR.SizeChanged += (s, e) => { RightReload(); };
    }

    internal void MainReload() { L.Panels.MainA.Invalidate(); }
    internal void MainRePoint() 
    { 
        U.Poi.PointsReload();
        MainReload();
    }
    internal void MainReMap()
    {
        U.Cip.CipeMapCreate();
    }

    internal void RightReload() { L.Panels.MainR.Invalidate(); }
    internal void RightRePoint() { U.Rit.Poi.RePoints(); RightReload(); }

    internal void MainReView() { ReView(0); }
    internal void RightReView() { ReView(1); }
    internal void ReView(int i)
    {
        // MainReView passes 0 and RightReView passes 1.
        U.Viw.ViewReflection = i;
        ReView();
    }
    internal void ReView() { L.Controls.MyView.Invalidate(); }


    internal void State(string st)
    {
        lb.Text = st; lb.Invalidate();
    }
    internal void InvokeState(string st)
    {
        // Invoke waits until the UI thread has run State, so worker threads can call this.
        lb.Invoke(new MethodInvoker(() => { State(st); }));
    }
    internal void InvokeMainReload()
    {
        L.Panels.MainA.Invoke(new MethodInvoker(() =>
        {
            // Refresh paints immediately, unlike the Invalidate in MainReload.
            L.Panels.MainA.Refresh();
        }));
    }
}

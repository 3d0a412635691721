/*
 * Collects the refresh steps that follow an edit, at several levels. Each MainReload_ method runs
 * the model refreshes for its kind of edit, then layout through unit.Lay, then invalidation. The
 * full refresh also resizes, rebuilds rows and clears the selection; the floor level skips the
 * cube-state refresh; the cube level skips the row rebuild; the region level relays out regions
 * only. RelSubPnit updates the size control and the two toggle buttons from unit.Prm.
 */
using DalnoBex;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cooperate.SR
{
    internal class SrReloadUnit
    {
        private SrData data;
        private SrLocal lcl;
        private SrUnit unit;
        private Control main;
        private Control under;

        internal RelSubPnit Sub = new RelSubPnit();    

        internal SrReloadUnit(SrData dt, SrLocal local, SrUnit uni)
        {
            this.data = dt;
            this.lcl = local;
            this.unit = uni;

            main = local.Main;
            under = local.Under;

            Sub.DataSet(data, lcl, unit);
        }

        internal void ReMain()
        {
            // Invalidate only queues a repaint, so several calls during one action result in a
            // single paint.
            main.Invalidate();
        }

        internal void ReView()
        {
            // SubView is repainted at once, and main is invalidated as well only when AnotherPic
            // is on.
            lcl.SubView.Refresh();
            if (unit.Prm.AnotherPic)
            {
                main.Invalidate();
            }
        }

        internal void MainReload_AllRefresh()
        {
            Sub.SizeReload();

            // Visible rows are rebuilt before the cube-state and layout steps, in the same order
            // as MainReload_LevelFloor.
            unit.FL.Base.ReloadView();
            unit.CB.State.OpenStateChange();
            unit.CB.State.CubeStateRefresh();

            // A full reload clears the region, point and VP selections, so none of them survives
            // it.
            SelectedReset();
            unit.Lay.Replace();
            ReMain();
            ReView();
        }

        internal void MainReload_LevelFloor()
        {
            unit.FL.Base.ReloadView();
            unit.CB.State.OpenStateChange();

            unit.Lay.Replace();
            ReMain();
        }

        internal void MainReload_LevelCube()
        {
            unit.CB.State.OpenStateChange();
            unit.CB.State.CubeStateRefresh();
            unit.Lay.Replace();
            ReMain();
            ReView();
        }

        internal void MainReload_All()
        {
            unit.Lay.Replace();
            ReMain();
        }

        internal void MainReload_Region()
        {
            unit.Lay.Replace_RegionOnly();
            ReMain();
        }

        private void SelectedReset()
        {
            lcl.SelectRegion.Reset();

            lcl.SelectPoint = Point.Empty;
            lcl.VP.Reset();
        }

        internal void State(string st)
        {
            // Refresh paints the label at once, so the message shows even while a long operation
            // keeps the UI thread busy.
            lcl.StateLL.Text = st;
            lcl.StateLL.Refresh();
        }

        internal MyRoot.SrTextLabel GetState()
        {
            return lcl.StateLL;
        }
    }

    internal class RelSubPnit : SrUnderUnit
    {
        internal void SizeReload()
        {
            var sizer = this.lcl.Sizer;

            var prSize = this.data.MySize;
            sizer.SetSize(prSize);
            sizer.NullMode = false;
            sizer.Refresh();
        }

        /// <summary>
        /// Both methods copy one flag from unit.Prm into a button's On state and repaint it, so
        /// they are called after the flag changes.
        /// </summary>
        internal void ChangeBtTurn()
        {
            var bt = lcl.BtTurn;
            bt.On = unit.Prm.PanelTurn;
            bt.Invalidate();
        }

        internal void ChangeBtView()
        {
            var bt = lcl.BtView;
            bt.On = unit.Prm.AnotherPic;
            bt.Invalidate();
        }
    }

}

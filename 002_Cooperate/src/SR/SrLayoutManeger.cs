/*
 * Builds and adjusts the layout of panels and buttons inside a host control. PrepareLayout must
 * run first. It stores the host as TopControl, sizes and nests the main and under panels, and
 * places the sizer, preview and right buttons in the main area and the button columns in the under
 * strip. It then lays out the content. Later calls redo either the whole content layout or only
 * the regions. The right-panel unit reads TopControl to carve a side panel out of the host width
 * and to give it back.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using DalnoBex;

namespace Cooperate.SR
{
    class SrLayoutManeger
    {
        SrData data;
        SrLocal lcl;
        SrUnit unit;

        internal System.Windows.Forms.Control TopControl;

        PanelLayoutUnit PanelLay = new PanelLayoutUnit();
        SpaceLayoutUnit SpaceLay = new SpaceLayoutUnit();
        UnderLayoutUnit UnderLay = new UnderLayoutUnit();

        MainLayoutUnit MainLay = new MainLayoutUnit();

        internal RightPanelLayoutUnit Right = new RightPanelLayoutUnit();

        internal SrLayoutManeger(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
            lcl = local;
            unit = uni;

            // Only the right-panel unit gets the shared references. The other layout units receive
            // what they need as arguments.
            Right.DataSet(data, lcl, unit);
        }

        // 初回のレイアウト。上位コンロールを指定
        internal void PrepareLayout(System.Windows.Forms.Control top)
        {
            TopControl = top;

            // The order matters: panels must be sized and docked before the space and under
            // buttons read their sizes, and content layout comes last.
            PanelLay.Prepare(top, lcl);
            SpaceLay.SpaceFirst(lcl);
            UnderLay.ButtonsFirst(lcl);

            MainLay.LayoutAll(data, lcl, unit);
        }

        // キューブの移動時
        internal void Replace()
        {
            // A full layout, as opposed to Replace_RegionOnly, which redoes only the region
            // layout.
            MainLay.LayoutAll(data, lcl, unit);
        }
        // 領域操作時
        internal void Replace_RegionOnly()
        {
            MainLay.LayoutRegionOnly(data, lcl, unit);
        }
    }

    class PanelLayoutUnit
    {
        internal void Prepare(System.Windows.Forms.Control top, SrLocal lcl)
        {
            // All first sizes come from the host's client area at this moment, and the anchors
            // then keep them following later resizes.
            Size allS = top.ClientRectangle.Size;

            FirstPanels(allS, lcl);
            FirstPanels2(allS, lcl);

            DockOns(top, lcl);

            UraMainPrepare(lcl);

            RightPrepare(top, lcl);
        }

        private void FirstPanels(Size allS, SrLocal lcl)
        {
            Panel pl = lcl.UnderPanel;
            pl.Width = allS.Width;
            pl.Height = LayBase.UnderH;
            pl.Left = 0;
            // The under strip sits at the bottom, and MainPanel takes the remaining height, so
            // together they fill the host.
            pl.Top = allS.Height - pl.Height;
            pl.BorderStyle = BorderStyle.FixedSingle;
            pl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            pl = lcl.MainPanel;
            pl.Left = 0;
            pl.Top = 0;
            pl.Width = allS.Width;
            pl.Height = allS.Height - lcl.UnderPanel.Height;
            pl.Anchor = AnchorStyles.Top
                | AnchorStyles.Bottom
                | AnchorStyles.Left
                | AnchorStyles.Right;
        }

        private void FirstPanels2(Size allS, SrLocal lcl)
        {
            Panel OutS = lcl.MainPanel;
            Panel pl = lcl.MainOn;
            // MainOn is smaller than MainPanel by LayBase2.MainSpaceW and MainSpaceH. This reads
            // MainPanel's size, so it must follow FirstPanels.
            pl.Width = OutS.Width - LayBase2.MainSpaceW;
            pl.Height = OutS.Height - LayBase2.MainSpaceH;
            pl.Left = 0;
            pl.Top = 0;

            pl.BorderStyle = BorderStyle.FixedSingle;
            pl.Anchor = AnchorStyles.Top
                | AnchorStyles.Bottom
                | AnchorStyles.Left
                | AnchorStyles.Right;

        }

        private void DockOns(System.Windows.Forms.Control top, SrLocal lcl)
        {
            // Nesting runs MainPanel, then MainNrm, then MainOn, then Main, while the under strip
            // holds Under.
            lcl.MainPanel.Parent = top;
            lcl.MainNrm.DockOn(lcl.MainPanel);
            lcl.MainOn.Parent = lcl.MainNrm;
            lcl.Main.DockOn(lcl.MainOn);

            lcl.UnderPanel.Parent = top;
            lcl.Under.DockOn(lcl.UnderPanel);
        }

        private void UraMainPrepare(SrLocal lcl)
        {
            Control mr = lcl.MainRvs;
            mr.Dock = DockStyle.Fill;

            Label lb = new Label();
            lb.Parent = mr;
            lb.Text = "ENPTY";
            // A fixed-position placeholder label on the reverse view.
            lb.Location = new Point(330, 220);
        }

        private void RightPrepare(System.Windows.Forms.Control top, SrLocal lcl)
        {
            Panel pl = lcl.RightPanel;
            pl.BorderStyle = BorderStyle.FixedSingle;
            // Only style and anchors are set here. Size, position and parent are set when the
            // right button is pushed.
            pl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
        }
    }

    class RightPanelLayoutUnit : SrUnderUnit
    {
        internal void PushRightButton()
        {
            bool after = lcl.BtRight.PushChange();
            if (after)
            {
                RightDisplay();
                return;
            }
            RightVanish();
        }

        private void RightDisplay()
        {
            Panel rp = lcl.RightPanel;
            Control top = unit.Lay.TopControl;
            // The width is capped at 20% of the host. For a 1000-pixel host and a RightWidth of
            // 300, min(300, 200) gives 200, so the panel starts at 800.
            int width = Math.Min(LayBase2.RightWidth, (int)(top.ClientSize.Width * 0.2f));

            
            rp.Parent = top;
            rp.Width =width;
            rp.Height = top.ClientSize.Height;
            rp.Left = top.ClientSize.Width - rp.Width;

            int x = top.ClientSize.Width - rp.Width;
            // The main and under panels shrink to end where the side panel begins, so nothing is
            // covered.
            lcl.MainPanel.Width = x;
            lcl.UnderPanel.Width = x;
        }

        private void RightVanish()
        {
            // Detaching the panel hides it, and both panels get the full host width back.
            lcl.RightPanel.Parent = null;
            Control top = unit.Lay.TopControl;
            lcl.MainPanel.Width = top.ClientSize.Width;
            lcl.UnderPanel.Width = top.ClientSize.Width;
        }
    }

    class SpaceLayoutUnit
    {
        internal void SpaceFirst(SrLocal lcl)
        {
            Panel main = lcl.MainNrm;

            SizeSet(main, lcl.Sizer);
            // The preview button sits 5 pixels to the right of the sizer, both along the bottom of
            // MainNrm.
            PrevSet(main, lcl.BtPrev, lcl.Sizer.Width + 5);
            RightBtSet(main, lcl.BtRight);
        }

        private void SizeSet(Panel main, GeneralR.SizeTexter c)
        {
            c.Parent = main;
            c.NullMode = true;

            c.Width = 110;
            c.Height = 25;
            c.Left = 0;
            // Uses MainNrm's current height, so this runs after the panels are docked in Prepare.
            c.Top = main.Height - c.Height;
            c.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        }
        private void PrevSet(Panel main, Control c, int x)
        {
            c.Parent = main;

            c.Width = 80;
            c.Height = 26;
            c.Left = x;
            c.Top = main.Height - c.Height;
            c.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        }

        private void RightBtSet(Panel main, Control c)
        {
            c.Parent = main;

            c.Width = LayBase2.RightBtWH;
            c.Height = LayBase2.RightBtWH;
            c.Top = 0;
            // A square button of RightBtWH pixels in the top-right corner, anchored so it stays
            // there on resize.
            c.Left = main.Width - c.Width;

            c.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        }
    }



    class UnderLayoutUnit
    {
        internal void ButtonsFirst(SrLocal lcl)
        {
            UserControl under = lcl.Under;
            // SubView is placed first because the state label's width and every button column's
            // position are measured from it.
            ViewFirst(under, lcl.SubView);
            State2First(under, lcl.StateLL, lcl.SubView);
            MenuFirst(under, lcl.BtMenu);

            Control[] T = { lcl.BtTurn, lcl.BtDummy };
            Control[] V = { lcl.BtRect, lcl.BtView };
            Control[] S = { lcl.BtCSend, lcl.BtCGroup };
            Control[] O = { lcl.BtOutput, lcl.BtSave };

            // Groups are passed from left to right as T, V, S, O.
            SetSetBts(under, new Control[][] { T, V, S, O }, lcl.StateLL, lcl.SubView);
        }

        private void MenuFirst(System.Windows.Forms.Control under, System.Windows.Forms.Control c)
        {
            c.Parent = under;
            c.Width = 70;
            c.Height = 35;
            c.Top = 0;
            c.Left = 0;
        }

        private void ViewFirst(System.Windows.Forms.Control under, System.Windows.Forms.Control c)
        {
            c.Parent = under;
            c.Height = under.Height;
            c.Width = LayBase.ViewW;
            c.Top = 0;
            // The view fills the strip's full height at its right end.
            c.Left = under.Width - c.Width;

            c.Anchor = AnchorStyles.Top
                | AnchorStyles.Bottom
                | AnchorStyles.Right;
        }
        private void State2First(System.Windows.Forms.Control under
            , System.Windows.Forms.Control c, Control view)
        {
            c.Parent = under;
            c.Height = LayBase.LabelH;
            // The label spans the bottom of the strip from the left edge up to the view.
            c.Width = under.Width - view.Width;
            c.Left = 0;
            c.Top = under.Height - c.Height;

            c.Anchor = AnchorStyles.Top
                | AnchorStyles.Bottom
                | AnchorStyles.Left
                | AnchorStyles.Right;
        }


        private void SetSetBts(System.Windows.Forms.Control under,
            System.Windows.Forms.Control[][] css,
            System.Windows.Forms.Control lb, System.Windows.Forms.Control view)
        {
            int msc = css.Length;
            for (int m = 0; m < msc; m++)
            {
                // Iterates the groups in reverse, so the last group, O, gets column 1 next to the
                // view, and T gets column 4, furthest left.
                int N = msc - m - 1;

                Control[] one = css[N];
                SetOneBts(under, one, lb, view, m + 1);
            }
        }

        private void SetOneBts(System.Windows.Forms.Control under,
            System.Windows.Forms.Control[] cs,
            System.Windows.Forms.Control lb, System.Windows.Forms.Control view, int xC)
        {

            for (int n = 0; n < cs.Length; n++)
            {
                Control c = cs[n];
                c.Parent = under;
                c.Width = 70;
                // The height above the label is split evenly among the group's buttons, and
                // integer division can leave a few pixels spare at the top.
                c.Height = (under.Height - lb.Height) / cs.Length;

                // Column xC sits 5 + 77*xC pixels left of the view. With view.Left = 600, column 1
                // starts at 518 and column 2 at 441.
                c.Left = view.Left - 5 - 7 * xC - c.Width * xC;
                // Buttons stack upward from the label. With two buttons of height h, the first is
                // placed at lb.Top - 2h and the second at lb.Top - h.
                c.Top = lb.Top - c.Height * (cs.Length - n);
            }
        }
    }
}

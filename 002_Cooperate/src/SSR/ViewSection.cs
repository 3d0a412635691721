/*
 * Sets up the white preview panel on the right and paints a cipe in it. ViewReflection selects the
 * source: 0 takes it from U.Cip, 1 from U.Rit, and any other value draws only the gray frame. A
 * ticker with interval 100 runs PreviewAction to advance the clicked selection's frame, refresh
 * the views and show a running count in the state line.
 */
using DalnoBex;
using GeneralR;
using ImageCD;
using System.Drawing;
using System.Windows.Forms;

namespace Cooperate.SSR
{
    internal class ViewSection:SsSection
    {
        internal override void Prepare()
        {
            UserControl parent = L.Panels.B2_Right;
            MyEmptyControl me = L.Controls.MyView;
            me.BackColor = System.Drawing.Color.White;
            parent.SetFirstPad(me, 8, 8, 8, 8);
            TickSetUp();

            me.Paint += (s, e) => V_Paint(e.Graphics, me.GetDrawRect());
            me.SizeChanged += (s,e) => me.Invalidate();
        }

        private void V_Paint(Graphics g, Rectangle rect)
        {
            ICipe target = GetCipe();
            if (target != null)
            {
                // Passes a fixed 640x480 size together with the panel size.
                ImageDrawSecond.SubViewCoreDraw(g, target, new Size(640, 480), rect.Size);
            }
            g.DrawRectangle(DrawTool.GrayPen, rect);
        }


        private ICipe GetCipe()
        {
            switch (ViewReflection)
            {
                case 0:
                    return U.Cip.GetCipeForView();

                case 1:
                    return U.Rit.GetSelectedCipe();
            }
            return null;
        }

        internal int ViewReflection { get; set; }

        internal TickPakkage Ticker { get; } = new TickPakkage();

        private int counter = 0;


        private void TickSetUp()
        {
            Ticker.SetAction(PreviewAction);
            Ticker.SetInterval(100);
        }

        internal void PreviewAction()
        {
            FrameNext();
            U.Poi.RegionReload();
            U.Rel.InvokeMainReload();
            U.Rel.ReView();

            counter++;
            U.Rel.InvokeState(counter.ToString());
        }

        /// <summary>
        /// When the code is right, X moves one step and wraps to 0 after the last frame. Example:
        /// with 4 as the first value of GetFrameWH(), X goes 2, 3, 0. Otherwise the selection is
        /// reset to code 3 at (0, -2).
        /// </summary>
        private void FrameNext()
        {
            SelectData sele = L.Points.ClickSelect;

            if (sele.Code.IsRight)
            {
                int now = sele.Cross.GetX() + 1;
                if (L.Cipe.GetFrameWH().Item1 - 1 < now)
                    now = 0;
                sele.Cross.SetX(now);
            }
            else
            {
                sele.Code.Set(3);
                sele.Cross.SetXY(0, -2);
            }
        }
    }
}

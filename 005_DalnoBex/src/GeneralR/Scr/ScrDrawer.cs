/*
 * Paints the screen-layout preview. DrawStart wraps one paint event in a new InDrawer holding the
 * graphics, the clip rectangle and the owning drawer. Start builds a DrawParamsEchoer from the
 * clip size and the combined core and blank size, then draws the core outline. It then draws the
 * blank: an optional grey fill outside the core, an optional centre cross and its outline. Every
 * rectangle is mapped through the same echoer, so they share one scale and origin.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DalnoBex;

namespace GeneralR.Scr
{
    public class ScrDrawer : ScrerPrime
    {
        /// <summary>
        /// Uses ClipRectangle as the target area, so the layout is fitted to the region being
        /// repainted rather than to the control's full size.
        /// </summary>
        public void DrawStart(PaintEventArgs e)
        {
            InDrawer indr = new InDrawer
            {
                g = e.Graphics,
                c = e.ClipRectangle,
                Prnt = this,
            };
            indr.Start();
        }

        private class InDrawer
        {
            /// <summary>
            /// The echoer and CoreS must be set before any draw call, because DrawBord, DrawGray
            /// and DrawCross all read them.
            /// </summary>
            internal void Start()
            {
                (int, int) bb = Prnt.main.Getter.GetCoreBlankWH();
                int coreblankW = bb.Item1;
                int coreblankH = bb.Item2;
                DalnoBex.DrawParamsData dpd = new DalnoBex.DrawParamsData(c.Width, c.Height, coreblankW, coreblankH, 1);
                DalnoBex.DrawParamsEchoer dpe = dpd.GetEchoer();
                Ech = dpe;
                CoreS = Prnt.main.Getter.GetCoreWH();

                DrawCore();
                DrawBlank();
            }

            private void DrawCore() // fill, bord draw
            {
                var dd = Prnt.Core.sdd.GetAC;
                byte ac = dd.Item1;
                Color cc = dd.Item2;
                (int, int) ww = CoreS;
                int w = ww.Item1;
                int h = ww.Item2;
                DrawBord(w, h, ac, cc);
            }

            private void DrawBlank() // gray, cross, bord
            {
                var blank = Prnt.Blank;

                var dd = blank.sdd.GetAC;
                byte ac = dd.Item1;
                Color cc = dd.Item2;
                (int, int) ww = CoreS.Plus(blank.GetWH());
                int w = ww.Item1;
                int h = ww.Item2;

                // gray part 
                DrawGray(w, h, blank.GrayData);

                // cross part
                DrawCross(w, h, blank.CrossData);

                // bord part
                DrawBord(w, h, ac, cc);
            }
            private void DrawEach()
            {
                // for sub rects
                foreach (var i in Prnt.Data.SubRects)
                {
                    // size same as screen
                    int w, h;
                    if (!i.Relative)
                    {
                        var d1 = i.GetWH();
                        w = d1.Item1;
                        h = d1.Item2;
                    }
                    else
                    {
                        var d1 = CoreS.Plus(i.GetWH());
                        w = d1.Item1;
                        h = d1.Item2;
                    }
                    var dd = i.sdd.GetAC;
                    byte ac = dd.Item1;
                    Color cc = dd.Item2;
                    DrawBord(w, h, ac, cc);
                }
            }

            /// <summary>
            /// The pen is created for each call from the given colour and alpha and is disposed
            /// right after the rectangle is drawn.
            /// </summary>
            private void DrawBord(int w, int h, byte a, Color c)
            {
                RectangleF drawRect = Ech.GetDrawRectF(w, h);
                using (Pen p = DrawTemp.GetPen(c, a))
                {
                    g.DrawRectangle(p, drawRect);
                }
            }
            private void DrawGray(int w, int h, ScrDrawData data)
            {
                // Nothing is drawn when the data is marked invisible or its alpha is zero.
                if (data.BoolDraw == false) return;
                RectangleF drawRect = Ech.GetDrawRectF(w, h);
                RectangleF drawRect2 = Ech.GetDrawRectF(CoreS.Item1, CoreS.Item2);
                using (Brush bh = data.GetBrush())
                {
                    // Excluding the core from the clip leaves the grey only in the margin between
                    // the core and the blank outline. ResetClip then restores full drawing for the
                    // cross and the border.
                    g.SetClip(drawRect2, CombineMode.Exclude);
                    g.FillRectangle(bh, drawRect);
                    g.ResetClip();
                }
            }
            private void DrawCross(int w, int h, ScrDrawData data)
            {
                if (data.BoolDraw == false) return;
                RectangleF drawRect = Ech.GetDrawRectF(w, h);
                using (Pen ph = data.GetPen())
                {
                    // The two lines cross at the centre of the scaled rectangle, each running from
                    // edge to edge.
                    float cx = drawRect.X + drawRect.Width / 2;
                    float cy = drawRect.Y + drawRect.Height / 2;
                    g.DrawLine(ph, drawRect.X, cy, drawRect.Right, cy);
                    g.DrawLine(ph, cx, drawRect.Y, cx, drawRect.Bottom);
                }
            }

            (int, int) CoreS { get; set; }
            DrawParamsEchoer Ech { get; set; }
            internal Graphics g { get; set; }
            internal Rectangle c { get; set; }
            internal ScrDrawer Prnt { get; set; }
        }
    }
}

/*
 * Draws border lines along chosen edges of a control or rectangle. Bord hooks a control once
 * through AddEvent. Its Paint handler then redraws those edges with the shared DrawTool.Pen, and
 * each resize invalidates the control so the border follows the new size. BordB is called from a
 * caller's own Paint code. All of its overloads funnel into one method that builds a point list
 * for the pattern and draws it with a pen made and disposed per call.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DalnoBex
{
    public static partial class MyDraws
    {
        /// <summary>
        /// リアルタイム描画ではなく、描画時にのみ動かす
        /// </summary>
        public static class Bord
        {
            /// <summary>
            /// Subscribes two handlers to the control, so calling it again on the same control adds
            /// another pair and the border is painted twice. Only None, the four single sides, the
            /// four two-side corners and All are mapped. LR, TB and the three-side patterns leave
            /// act null, and the method returns without subscribing.
            /// </summary>
            public static void AddEvent(Control c, BordPtn ptn)
            {
                Action<Graphics, Rectangle> act = null;

                if (ptn == BordPtn.None) return;
                else if (ptn == BordPtn.Top) act = Top;
                else if (ptn == BordPtn.Bottom) act = Bottom;
                else if (ptn == BordPtn.Left) act = Left;
                else if (ptn == BordPtn.Right) act = Right;
                else if (ptn == BordPtn.LT) act = LeftTop;
                else if (ptn == BordPtn.RT) act = TopRight;
                else if (ptn == BordPtn.LB) act = BottomLeft;
                else if (ptn == BordPtn.RB) act = RightBottom;
                else if (ptn == BordPtn.All) act = All;

                if (act == null) return;

                c.Paint += (s, e) => {
                    Graphics g = e.Graphics;
                    // The rectangle is read again at every paint rather than captured once, so it
                    // always matches the control's current size.
                    Rectangle r = c.GetDrawRect();
                    act.Invoke(g, r);
                };
                // Forces a full repaint after a resize so the edges are redrawn at the new bounds
                // instead of staying at the old ones.
                c.ClientSizeChanged += (s, e) => {
                    c.Invalidate();
                };
            }

            /// <summary>
            /// コントロール端基準
            /// </summary>
            public static void Top(Graphics g, Rectangle rect)
            {
                g.DrawLine(DrawTool.Pen, rect.LT(), rect.RT());
            }

            /// <summary>
            /// コントロール端基準
            /// </summary>
            public static void Bottom(Graphics g, Rectangle rect)
            {
                g.DrawLine(DrawTool.Pen, rect.LB(), rect.RB());
            }

            /// <summary>
            /// コントロール端基準
            /// </summary>
            public static void Left(Graphics g, Rectangle rect)
            {
                g.DrawLine(DrawTool.Pen, rect.LT(), rect.LB());
            }

            /// <summary>
            /// コントロール端基準
            /// </summary>
            public static void Right(Graphics g, Rectangle rect)
            {
                g.DrawLine(DrawTool.Pen, rect.RT(), rect.RB());
            }

            /// <summary>
            /// コントロール端基準
            /// </summary>
            public static void TopRight(Graphics g, Rectangle rect)
            {
                // DrawLines joins the three points, so one call paints two edges meeting at a
                // corner. The three methods below work the same way for their own corners.
                g.DrawLines(DrawTool.Pen, new Point[] { rect.LT(), rect.RT(), rect.RB() });
            }

            /// <summary>
            /// コントロール端基準
            /// </summary>
            public static void RightBottom(Graphics g, Rectangle rect)
            {
                g.DrawLines(DrawTool.Pen, new Point[] { rect.RT(), rect.RB(), rect.LB() });
            }

            /// <summary>
            /// コントロール端基準
            /// </summary>
            public static void BottomLeft(Graphics g, Rectangle rect)
            {
                g.DrawLines(DrawTool.Pen, new Point[] { rect.RB(), rect.LB(), rect.LT() });
            }

            /// <summary>
            /// コントロール端基準
            /// </summary>
            public static void LeftTop(Graphics g, Rectangle rect)
            {
                g.DrawLines(DrawTool.Pen, new Point[] { rect.LB(), rect.LT(), rect.RT() });
            }

            /// <summary>
            /// コントロール端基準
            /// </summary>
            public static void All(Graphics g, Rectangle rect)
            {
                g.DrawRectangle(DrawTool.Pen, rect);
            }
        }

        /// <summary>
        /// PaintEventで描画すること
        /// </summary>
        public static class BordB
        {
            /// <summary>
            /// Every Draw overload ends in the Color-and-alpha version below. Overloads without a
            /// color use opaque black (alpha 255).
            /// </summary>
            public static void Draw(PaintEventArgs e, Rectangle r, BordPtn p)
            {
                Draw(e.Graphics, r, p);
            }
            public static void Draw(PaintEventArgs e, Rectangle r, BordPtn p, Color c, byte a)
            {
                Draw(e.Graphics, r, p, c, a);
            }

            public static void Draw(PaintEventArgs e, Control c, BordPtn p)
            {
                Draw(e, c.GetDrawRect(), p);
            }
            public static void Draw(PaintEventArgs e, Control c, BordPtn p, Color cl, byte a)
            {
                Draw(e, c.GetDrawRect(), p, cl, a);
            }

            public static void Draw(Graphics g, Rectangle r, BordPtn ptn)
            {
                Draw(g, r, ptn, Color.Black, 255);
            }
            public static void Draw(Graphics g, Rectangle r, BordPtn ptn, Color c, byte a)
            {
                var points = GetPoints(r, ptn);
                // The pen is built per call from the given color and alpha and disposed by the
                // using block, unlike the shared pen that Bord uses.
                using (var pen = DrawTemp.GetPen(c, a, 1))
                {
                    g.DrawLines(pen, points);
                }
            }

            /// <summary>
            /// Accepts only All, Left, Top, Right and Bottom. Any other value, None included,
            /// throws NotImplementedException before anything is drawn.
            /// </summary>
            private static Point[] GetPoints(Rectangle r, BordPtn ptn)
            {
                switch(ptn)
                {
                    case BordPtn.All:
                        // Five points, with the last repeating LT, because DrawLines leaves the
                        // path open and would otherwise omit the left edge.
                        return new Point[] { r.LT(), r.RT(), r.RB(), r.LB() , r.LT() };
                    case BordPtn.Left:
                        return new Point[] { r.LT(), r.LB() };
                    case BordPtn.Top:
                        return new Point[] { r.LT(), r.RT() };
                    case BordPtn.Right:
                        return new Point[] { r.RT(), r.RB() };
                    case BordPtn.Bottom:
                        return new Point[] { r.RB(), r.LB() };
                    default:
                        throw new NotImplementedException();
                }
            }

            private static void DrawCore(Graphics g, Pen p, Point[] ps)
            {
                g.DrawLines(p, ps);
            }
        }
    }
}

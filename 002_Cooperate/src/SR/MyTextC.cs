/*
 * Defines owner-drawn push and toggle buttons on TextRectC. PushRectSR records a press between
 * mouse down and up and repaints while it is held. On release it raises its left, right and shared
 * events only if the pointer is still inside the drawn rectangle. Painting is split into fill,
 * text and border steps that subclasses override. SwitchRectSR adds an On flag drawn in gray when
 * off, SwitchArrowSR draws a triangle that flips with the flag, and SwitchPrevSR draws that
 * triangle when on and a square when off.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Cooperate.SR
{
    // なんか よくつかってるので
    class PushRectSR : Cooperate.MyRoot.TextRectC
    {
        // ボタンを押した、を検知するためだけの場所なので高が知れている仕様

        protected bool Pushed = false;
        /// <summary>
        /// Set from the button that started the press; the red pressed fill is drawn only for a
        /// left press.
        /// </summary>
        protected bool RightPushed = false;

        internal PushRectSR(string text) : base(text)
        {
            MouseDown += new MouseEventHandler(PushRectC_MouseDown);
            MouseUp += new MouseEventHandler(PushRectC_MouseUp);
        }

        void PushRectC_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                // Middle and extra buttons are ignored, so they neither show the pressed state nor
                // raise events.
                RightPushed = e.Button == MouseButtons.Right;

                Pushed = true;
                Invalidate();
            }
        }
        void PushRectC_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a press this control recorded leads to an event; the flags are cleared and a
            // repaint requested before any handler runs.
            if (Pushed)
            {
                RightPushed = false;

                Pushed = false;
                Invalidate();
                CheckAndEvent(e);
            }
        }
        private void CheckAndEvent(MouseEventArgs e)
        {
            var drawTrueRect = DalnoBex.Extend_Ciontrol.GetDrawRect(this);
            var mptn = new Point(e.X, e.Y);
            // Releasing outside the drawn rectangle cancels the click; for an accepted button,
            // LRMouse fires first and the side-specific event second.
            if (drawTrueRect.Contains(mptn))
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (LRMouse != null) { LRMouse.Invoke(this, e); }
                    if (LeftMouse != null) { LeftMouse.Invoke(this, e); }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    if (LRMouse != null) { LRMouse.Invoke(this, e); }
                    if (RightMouse != null) { RightMouse.Invoke(this, e); }
                }
            }
        }

        internal event MouseEventHandler LeftMouse;
        internal event MouseEventHandler RightMouse;
        internal event MouseEventHandler LRMouse;


        // 描画
        protected override void ThisPaint(Graphics g, Rectangle Rect)
        {
            // Fill comes first so that the text and border are drawn over it.
            Paint_Fill(g, Rect);
            Paint_Text(g, Rect);
            Paint_Bord(g, Rect);
        }
        protected virtual void Paint_Fill(Graphics g, Rectangle Rect)
        {
            if (Pushed && !RightPushed)
            {
                Brush bsh = SrdTool.ButtonBaseRedA;
                g.FillRectangle(bsh, Rect);
            }
        }
        protected virtual void Paint_Text(Graphics g, Rectangle Rect)
        {
            if (MyText != null)
            {
                Brush bsh = DalnoBex.DrawTool.BlackBrush;
                using (var sft = DalnoBex.DrawTemp.GetFormat())
                {
                    g.DrawString(MyText, DalnoBex.DrawTool.Font9, bsh, Rect, sft);
                }
            }
        }
        protected virtual void Paint_Bord(Graphics g, Rectangle Rect)
        {
            Pen pen = DalnoBex.DrawTool.Pen;
            g.DrawRectangle(pen, Rect);
        }
    }

    // 2種表示するやつ
    class SwitchRectSR : PushRectSR
    {
        /// <summary>
        /// Chooses between the normal and the gray drawing in each paint step.
        /// </summary>
        internal bool On = true;

        internal SwitchRectSR(string text, bool on) : base(text) 
        {
            On = on;
        }

        /// <summary>
        /// Flips the flag, requests a repaint and returns the new value, so a click handler can
        /// toggle and read the state in one call.
        /// </summary>
        internal bool PushChange()
        {
            On = !On;
            Invalidate();

            return On;
        }

        protected override void Paint_Fill(Graphics g, Rectangle Rect)
        {
            if (On)
            {
                base.Paint_Fill(g, Rect);
            }
            else
            {
                // When off, a left press fills with the second red brush instead of the first.
                if (Pushed && !RightPushed)
                {
                    Brush bsh = SrdTool.ButtonBaseRedB;
                    g.FillRectangle(bsh, Rect);
                }
            }
        }
        protected override void Paint_Text(Graphics g, Rectangle Rect)
        {
            if (On) { base.Paint_Text(g, Rect); }
            else
            {
                if (MyText != null)
                {
                    Brush bsh = SrdTool.PreGrayBrush2;
                    using (var sft = DalnoBex.DrawTemp.GetFormat())
                    {
                        g.DrawString(MyText, DalnoBex.DrawTool.Font9, bsh, Rect, sft);
                    }
                }
            }
        }
        protected override void Paint_Bord(Graphics g, Rectangle Rect)
        {
            if (On) { base.Paint_Bord(g, Rect); }
            else
            {
                Pen pen = DalnoBex.DrawTool.PreGrayPen;
                g.DrawRectangle(pen, Rect);
            }
        }
    }

    // 矢印
    class SwitchArrowSR : SwitchRectSR
    {
        /// <summary>
        /// The placeholder text is never drawn, because Paint_Text is replaced by the arrow; the
        /// switch starts off.
        /// </summary>
        internal SwitchArrowSR() : base("null", false){}

        protected override void Paint_Fill(Graphics g, Rectangle Rect)
        {
            if (Pushed && !RightPushed)
            {
                Brush bsh = SrdTool.ButtonBaseRedA;
                g.FillRectangle(bsh, Rect);
            }
        }
        protected override void Paint_Bord(Graphics g, Rectangle Rect)
        {
            Pen pen = DalnoBex.DrawTool.Pen;
            g.DrawRectangle(pen, Rect);
        }
        protected override void Paint_Text(Graphics g, Rectangle Rect)
        {
            int a = Rect.Height;
            // Builds a square as tall as the control and centred across it, then shrinks it with
            // GetDeflateR to hold the arrow.
            Rectangle box = new Rectangle(Rect.X + Rect.Width / 2 - a / 2, Rect.Y, a, a);
            Rectangle drawRc = DalnoBex.Extend_Rectangle.GetDeflateR(box, 0.25f, 0.2f);

            var points = GetPoints_RightArrow(drawRc);
            // When off, the right-pointing arrow is mirrored to point left.
            if (!On) { points = PointsRevers(points, drawRc); }
            
            g.FillPolygon(DalnoBex.DrawTool.BlackBrush, points);
        }

        protected Point[] GetPoints_RightArrow(Rectangle box)
        {
            // Closed triangle: top-left, middle of the right edge, bottom-left, then back to the
            // start.
            Point[] points = {
                                 new Point(box.Left,box.Top),
                                 new Point(box.Right,box.Top + box.Height/2),
                                 new Point(box.Left,box.Bottom),
                                 new Point(box.Left,box.Top) };
            return points;
        }
        protected Point[] PointsRevers(Point[] ps, Rectangle box)
        {
            int l = box.Left;
            int r = box.Right;
            Point[] ans = new Point[ps.Length];

            for (int i = 0; i < ans.Length; i++)
            {
                var p = ps[i];
                // Mirrors X across the box: with Left 10 and Right 30, X 10 becomes 30 and X 30
                // becomes 10; Y is kept.
                ans[i] = new Point(r - (p.X - l), p.Y);
            }
            return ans;
        }
    }

    // 前に戻る
    class SwitchPrevSR : SwitchArrowSR
    {
        protected override void Paint_Text(Graphics g, Rectangle Rect)
        {
            int a = Rect.Height;
            Rectangle box = new Rectangle(Rect.X + Rect.Width / 2 - a / 2, Rect.Y, a, a);

            // On draws the right arrow unmirrored; off draws a filled square with a different
            // shrink ratio.
            if (On)
            {
                Rectangle drawRc = DalnoBex.Extend_Rectangle.GetDeflateR(box, 0.25f, 0.2f);
                var points = GetPoints_RightArrow(drawRc);
                g.FillPolygon(DalnoBex.DrawTool.BlackBrush, points);
            }
            else
            {
                Rectangle drawRc = DalnoBex.Extend_Rectangle.GetDeflateR(box, 0.3f, 0.25f);
                g.FillRectangle(DalnoBex.DrawTool.BlackBrush, drawRc);
            }
        }
    }

}

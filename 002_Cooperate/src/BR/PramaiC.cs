/*
 * Composite 60 by 26 control with a minus button on its left half and a plus button on its right
 * half. The parent draws nothing; each child paints its own symbol and border. Other code reaches
 * the children's MouseUp events through the Mynus and Plus properties.
 */
using System.Drawing;
using System.Windows.Forms;
using Cooperate.MyRoot;
using DalnoBex;

namespace Cooperate.BR
{
    /// <summary>
    /// プラスとマイナスのクリックアイテム
    /// </summary>
    class PramaiC : RootRecterC
    {
        protected override Size MyDefaultSize
        {
            get
            {
                return new Size(60,26);
            }
        }

        /// <summary>
        /// One pen shared by both children and by every instance.
        /// </summary>
        static readonly Pen MyPen = new Pen(Color.Black, 2);

        class MinusC : RootRecterC
        {

            internal MinusC()
            {
            }

            protected override void ThisPaint(Graphics g, Rectangle Rect)
            {
                int cx = Rect.X + Rect.Width / 2;
                int cy = Rect.Y + Rect.Height / 2;

                // Half-length of the stroke: the child's half width times two thirds, using
                // integer division. For example, a width of 30 gives 15*2/3=10, so the stroke runs
                // 10 pixels on each side of the centre.
                int p = Rect.Width / 2 * 2 / 3;

                PlaMaiPaint(g, cx, cy, p);

                g.DrawRectangle(DrawTool.Pen, Rect);
            }

            protected virtual void PlaMaiPaint(Graphics g, int cX, int cY, int len)
            {
                Point L = new Point(cX-len, cY);
                Point R = new Point(cX+len, cY);

                g.DrawLine(MyPen, L, R);
            }
        }
        /// <summary>
        /// Draws the minus stroke through the base call, then adds the vertical stroke to make a
        /// plus.
        /// </summary>
        class PlusC : MinusC
        {
            protected override void PlaMaiPaint(Graphics g, int cX, int cY, int len)
            {
                base.PlaMaiPaint(g, cX, cY, len);

                Point L = new Point(cX, cY - len);
                Point R = new Point(cX, cY + len);

                g.DrawLine(MyPen, L, R);
            }
        }

        MinusC mynus = new MinusC();
        MinusC plus = new PlusC();

        internal Control Mynus { get => mynus; }
        internal Control Plus { get => plus; }


        internal PramaiC()
        {
            SetChild();
        }

        void SetChild()
        {
            // Each child gets half the width and the full height of this control as sized when the
            // constructor runs.
            int m_w = this.Width / 2;

            this.Mynus.Parent = this;
            this.Mynus.Size = new Size(m_w, this.Height);
            
            this.Plus.Parent = this;
            this.Plus.Size = new Size(m_w, this.Height);
            this.Plus.Left = m_w;
        }

        protected override void ThisPaint(Graphics g, Rectangle Rect)
        {
        }
    }
}

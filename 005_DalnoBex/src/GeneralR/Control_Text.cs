/*
 * Custom input controls: a painted text field that opens a drop-down text box on left click, a
 * variant that keeps only integers and raises NumChanged, and a number box with arrow buttons on
 * each side. An edit happens in the drop-down: Return closes the host, and losing focus commits
 * the text through TextSet, disposes the box and repaints. NumUpDownBox wires each arrow through a
 * ClickSystem, so a step happens only on a full click inside the arrow.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using DalnoBex;

namespace GeneralR
{
    public class TextBoxV : UserControl
    {
        public TextBoxV()
        {
            Height = 24; Width = 120;

            DoubleBuffered = true;

            this.Paint += new PaintEventHandler(ThisPaint);
            this.MouseClick += new MouseEventHandler(SizeTexterV_MouseClick);
        }

        /// <summary>
        /// When disabled, the text uses the faint gray. When enabled, set text is black and the
        /// DefaultText placeholder (ThisText null) is gray. Text and border share the control's
        /// draw rectangle.
        /// </summary>
        void ThisPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle r = DalnoBex.Extend_Ciontrol.GetDrawRect(this);
            Brush b = (Enabled) ?
                (ThisText != null) ? DalnoBex.DrawTool.BlackBrush :
                DalnoBex.DrawTool.GrayBrush
                : DalnoBex.DrawTool.PreGrayBrush;
            Pen p = (Enabled) ? DalnoBex.DrawTool.GrayPen : DalnoBex.DrawTool.PreGrayPen;
            using (StringFormat sf = DalnoBex.DrawTemp.GetFormat())
                g.DrawString(GetText(), DalnoBex.DrawTool.Font10, b, r, sf);
            g.DrawRectangle(p, r);
        }

        public string ThisText { get; set; }
        public string DefaultText { get; set; }
        /// <summary>
        /// ThisText wins; DefaultText is shown only while ThisText is null.
        /// </summary>
        public string GetText()
        {
            return ThisText ?? DefaultText;
        }

        void SizeTexterV_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            StartToolStripInput();
        }
        void StartToolStripInput()
        {
            TextBox tb = new TextBox();
            Panel pan = new Panel();

            tb.Size = new Size(this.Width, this.Height);
            // The edit box starts from ThisText and never from DefaultText, so it is empty when
            // only the placeholder is set.
            tb.Text = ThisText ?? "";
            tb.Parent = pan;

            ToolStripDropDown host = ControlHostFactory.GetDDStraight(pan);

            DalnoBex.Extend_Cms.Show_ControlUnder(host, this, new Point(0, -5));

            tb.KeyDown +=
                (s, e) =>
                {
                    if (e.KeyCode == Keys.Return)
                    {
                        host.Close();
                    }
                };
            // The commit runs on LostFocus, which covers both Return (closing the host) and
            // clicking elsewhere.
            tb.LostFocus +=
                (s, e) =>
                {
                    EndToolStripInput(tb);
                };
            tb.Focus();
        }
        private void EndToolStripInput(TextBox tb)
        {
            string st = tb.Text;
            // Empty input sets ThisText to null, so the default text appears again.
            if (st.Length == 0) st = null;
            TextSet(st);
            tb.Dispose();
            this.Invalidate();
        }

        protected virtual void TextSet(string st) { ThisText = st; }
    }
    public class TexNumBoxV : TextBoxV
    {
        public EventHandler NumChanged;

        /// <summary>
        /// Only text that int.TryParse accepts is stored. Anything else, including the null from
        /// empty input, keeps the previous value and raises no event.
        /// </summary>
        protected override void TextSet(string st)
        {
            int t;
            if (int.TryParse(st, out t))
            {
                ThisText = st;
                EventStart();
            }
        }
        protected void EventStart()
        {
            if (NumChanged != null)
                NumChanged.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// secret = true updates the value without raising NumChanged.
        /// </summary>
        public void SetNum(int n, bool secret=false)
        {
            ThisText = n.ToString();
            if (!secret)
                EventStart();
        }
        /// <summary>
        /// Returns 0 when the text is missing or is not a number.
        /// </summary>
        public int GetNum()
        {
            string st = this.ThisText;
            if (DalnoBex.Extend_None.IsNothing(st)) return 0;

            int n;
            if (int.TryParse(st, out n)) return n;
            return 0;
        }
    }
    public class NumUpDownBox : UserControl
    {
        Control down = new ArrowRecter(true);
        Control up = new ArrowRecter(false);
        MyTextRecter txt = new MyTextRecter();
        /// <summary>
        /// Lower limit for stepping down; there is no upper limit.
        /// </summary>
        int min = 1;
        public NumUpDownBox() : this(3) { }
        public NumUpDownBox(int num)
        {
            down.Parent = this; up.Parent = this; txt.Parent = this;
            txt.SetNum(num);
            sysD = new ClickSystem(down, () => NumUpDown(false));
            sysU = new ClickSystem(up, () => NumUpDown(true));

            this.SizeChanged += (s, e) => Arrangement();
        }
        /// <summary>
        /// Lays out down arrow, number, up arrow from left to right. Arrow width is the smaller of
        /// the height and (Width - 30) / 2, but at least 5. For 200×24, (200-30)/2 = 85, so the
        /// arrows are 24 wide and the number 152.
        /// </summary>
        void Arrangement()
        {
            int height = this.Height;
            int upper = (this.Width - 30) / 2;

            int mh = Math.Max(Math.Min(height, upper), 5);

            Control[] cs = new Control[] { down, txt, up };
            Control pre = null;
            for (int i = 0; i < cs.Length; i++)
            {
                Control c = cs[i];
                c.Height = height;
                c.Top = 0;
                c.Left = (pre != null) ? pre.Right : 0;
                if (i == 1)
                    c.Width = this.Width - mh * 2;
                else
                    c.Width = mh;
                pre = c;
            }
        }
        void NumUpDown(bool upper)
        {
            int n = GetNum();
            int old = n;
            if (upper) n++;
            else n--;
            // Stepping down from 1 gives 0, which is clamped back to 1; then old == n and the
            // method returns without repainting.
            if (n < min) n = min;
            if (old == n) return;
            txt.SetNum(n);

            txt.Invalidate();
        }


        public int GetNum() { return txt.GetNum(); }

        /// <summary>
        /// Holds the shown number and draws it, with only two lines between corner points as its
        /// border instead of a full rectangle.
        /// </summary>
        class MyTextRecter : RootRecterText
        {
            int n;
            protected override string GetText()
            {
                return n.ToString();
            }

            internal void SetNum(int value) { n = value; }

            internal int GetNum() { return n; }

            protected override void BordDraw(Graphics g, Rectangle rect)
            {
                Point p1 = DalnoBex.Extend_Rectangle.CornerPoint(rect, true, true);
                Point p2 = DalnoBex.Extend_Rectangle.CornerPoint(rect, false, true);
                Point p3 = DalnoBex.Extend_Rectangle.CornerPoint(rect, true, false);
                Point p4 = DalnoBex.Extend_Rectangle.CornerPoint(rect, false, false);

                g.DrawLine(DalnoBex.DrawTool.Pen, p1, p2);
                g.DrawLine(DalnoBex.DrawTool.Pen, p3, p4);
            }
        }
        class ArrowRecter : PushRecter
        {
            internal ArrowRecter(bool left)
            {
                isLeft = left;
            }
            /// <summary>
            /// Chevron: two lines from the top and bottom edges meet at mid-height, at the
            /// quarter-width line for a left arrow and at three quarters for a right arrow.
            /// </summary>
            protected override void CoreDraw(Graphics g, Rectangle rect)
            {
                int w = rect.Width; int h = rect.Height;

                float[] vPos = new[] { w / 4f * 1, w / 4f * 3 };
                float[] hPos = new[] { 0, h / 2f, h };

                Pen p = DalnoBex.DrawTool.Pen;
                if (isLeft)
                {
                    g.DrawLine(p, vPos[1], hPos[0], vPos[0], hPos[1]);
                    g.DrawLine(p, vPos[1], hPos[2], vPos[0], hPos[1]);
                }
                else
                {
                    g.DrawLine(p, vPos[0], hPos[0], vPos[1], hPos[1]);
                    g.DrawLine(p, vPos[0], hPos[2], vPos[1], hPos[1]);
                }

            }
            bool isLeft;
        }
        ClickSystem sysD;
        ClickSystem sysU;
    }
}

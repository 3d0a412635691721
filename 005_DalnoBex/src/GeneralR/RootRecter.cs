/*
 * Owner-drawn rectangular controls sharing one paint pipeline: background, core, text, then
 * border, with subclasses overriding single steps. RootRecterText draws the control text centred
 * without wrapping. PushRecter tints the background while a button is held, and SwitchRecter adds
 * an On flag that a caller flips. PlusRecter combines optional push tinting with a switch state
 * that greys the text and border when off. RootRecterBord chooses which edges get a line.
 */
using DalnoBex;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GeneralR
{
    public class RootRecter : UserControl
    {
        /// <summary>
        /// Double buffering keeps the repeated Invalidate calls from the mouse handlers from
        /// flickering.
        /// </summary>
        public RootRecter()
        {
            DoubleBuffered = true;
            Paint += (s, e) =>
            {
                ThisPaint(e.Graphics, this.GetDrawRect());
            };
        }

        /// <summary>
        /// Each later step paints over the earlier ones, so the background fill sits under the text
        /// and the border is always on top.
        /// </summary>
        private void ThisPaint(Graphics g,Rectangle rect)
        {
            // 1 fill back
            FillDraw(g, rect);
            // 2 core
            CoreDraw(g, rect);
            // 3 text
            TextDraw(g,rect);
            // 4 bord
            BordDraw(g, rect);
        }

        protected virtual void CoreDraw(Graphics g, Rectangle rect) { return; }
        protected virtual void TextDraw(Graphics g, Rectangle rect)
        {
            // basice
            return; 
        }
        protected virtual void FillDraw(Graphics g,Rectangle rect)
        {
            // basice: the back only
            return;
        }
        /// <summary>
        /// In the base class this is the only step that draws, so a plain RootRecter shows just an
        /// outlined box.
        /// </summary>
        protected virtual void BordDraw(Graphics g, Rectangle rect)
        {
            // basic: all
            g.DrawRectangle(DrawTool.Pen, rect);
        }
    }

    public class RootRecterText : RootRecter
    {
        protected override void TextDraw(Graphics g, Rectangle rect)
        {
            string st = GetText();
            if (st == null) return;

            StringFormat sf = GetMyFormat();
            g.DrawString(st, myFont, DrawTool.BlackBrush, rect, sf);
        }
        protected virtual string GetText() { return Text; }

        /// <summary>
        /// Builds the centred, non-wrapping format on first use and reuses it for every later
        /// paint.
        /// </summary>
        private StringFormat GetMyFormat()
        {
            if (myFormat == null)
            {
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                sf.FormatFlags = StringFormatFlags.NoWrap;
                myFormat = sf;
                return sf;
            }
            return myFormat;
        }

        private StringFormat myFormat;                                  // in maybe,load once
        private Font myFont = new Font(FontFamily.GenericSansSerif,8, FontStyle.Regular); 
    }

    public class PushRecter : RootRecter
    {

        public PushRecter()
        {
            MouseDown += Push_MouseDown;
            MouseUp += Push_MouseUp;
        }

        /// <summary>
        /// Any mouse button sets the flag, and Invalidate forces a repaint so FillDraw sees the new
        /// value.
        /// </summary>
        private void Push_MouseDown(object sender, MouseEventArgs e)
        {
            pushing = true;
            Invalidate();
        }
        private void Push_MouseUp(object sender, MouseEventArgs e)
        {
            pushing = false;
            Invalidate();
        }
        protected override void FillDraw(Graphics g, Rectangle rect)
        {
            if (pushing)
            {
                var a = DrawToolS.PaleRed;
                g.FillRectangle(a, rect);
            }
        }

        protected bool pushing;
    }

    public class SwitchRecter:PushRecter
    {
        public bool On;
        /// <summary>
        /// No mouse handler in this class calls this method: it inverts On, repaints and returns
        /// the new state only when a caller asks.
        /// </summary>
        public bool PushChange()
        {
            On = !On;
            Invalidate();
            return On;
        }
    }

    public class PlusRecter:RootRecter
    {
        /// <summary>
        /// Both handlers are always attached, and pushMode and switchMode are checked at event
        /// time, so either mode can change after construction.
        /// </summary>
        public PlusRecter()
        {
            MouseDown += Push_MouseDown;
            MouseUp += Push_MouseUp;
        }

        public PlusRecter(bool push, bool swit) : this()
        {
            pushMode = push;
            switchMode = swit;
        }

        protected override void FillDraw(Graphics g, Rectangle rect)
        {
            if (pushing)
            {
                var a = DrawToolS.PaleRed;
                g.FillRectangle(a, rect);
            }
        }
        protected override void TextDraw(Graphics g, Rectangle rect)
        {
            string st = GetText();
            if (st == null) return;

            Font f = GetMyFont();
            StringFormat sf = GetMyFormat();
            // Text is black only while the switch state is on and grey otherwise. Because innerOn
            // starts false, the text stays grey until a click with switchMode set or a
            // SwitchChange call turns it on.
            Brush bb = innerOn ? DrawTool.BlackBrush : DrawTool.GrayBrush;
            g.DrawString(st, f, bb, rect, sf);
        }
        /// <summary>
        /// When off, the outline is drawn with the grey pen. When on, the base outline with
        /// DrawTool.Pen is drawn.
        /// </summary>
        protected override void BordDraw(Graphics g, Rectangle rect)
        {
            if (innerOn == false)
            {
                g.DrawRectangle(DrawTool.GrayPen, rect);
            }
            else
            {
                base.BordDraw(g, rect);
            }
        }

        // setter
        public bool PushMode { set { pushMode = value; } }
        public bool SwitchMode { set { switchMode = value; } }

        private void Push_MouseDown(object sender, MouseEventArgs e)
        {
            if (pushMode) pushing = true;
            Invalidate();
        }
        /// <summary>
        /// Release flips the switch whenever switchMode is set, even with pushMode off, so each
        /// button release toggles the state once.
        /// </summary>
        private void Push_MouseUp(object sender, MouseEventArgs e)
        {
            if (pushMode) pushing = false;
            if (switchMode) innerOn = !innerOn;
            Invalidate();
        }

        // outer

        public bool ThisOn { get { return innerOn; } }
        public bool SwitchChange()
        {
            return SwitchChange(!innerOn);
        }
        /// <summary>
        /// Sets the state directly and repaints. The parameterless overload passes the inverted
        /// current state through this one.
        /// </summary>
        public bool SwitchChange(bool on)
        {
            innerOn = on;
            Invalidate();
            return this.ThisOn;
        }

        // view data
        private bool pushing;
        private bool pushMode;

        private bool innerOn;
        private bool switchMode;

        protected virtual string GetText() { return Text; }

        /// <summary>
        /// Subclasses may return another font or format. Each is requested once and cached, and a
        /// null result makes the matching getter throw.
        /// </summary>
        protected virtual Font UniqueFont()
        {
            return new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
        }
        protected virtual StringFormat UniqueFormat()
        {
            return new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
                FormatFlags = StringFormatFlags.NoWrap
            };
        }

        Font myFont { get; set; }
        private Font GetMyFont()
        {
            if (myFont == null)
            {
                myFont = this.UniqueFont();
            }
            if(myFont ==null) 
                throw new Exception();
            return myFont;
        }
        StringFormat myFormat { get; set; }
        private StringFormat GetMyFormat()
        {
            if (myFormat == null)
            {
                myFormat = this.UniqueFormat();
            }
            if(myFormat==null)
                throw new Exception();
            return myFormat;
        }

    }

    /// <summary>
    /// Bord picks the outline: None leaves the edges bare, All draws the full rectangle, and each
    /// other value draws one line between two corner points of the rectangle.
    /// </summary>
    public class RootRecterBord:RootRecter
    {
        private BordPtn ptn;
        public BordPtn Bord
        {
            get { return ptn; }
            set { ptn = value; }
        }

        protected override void BordDraw(Graphics g, Rectangle rect)
        {
            switch (ptn)
            {
                case BordPtn.None: { break; }
                case BordPtn.All: { g.DrawRectangle(DrawTool.Pen, rect); break; }
                case BordPtn.Left: { g.DrawLine(DrawTool.Pen, rect.CornerPoint(true, true), rect.CornerPoint(true, false)); break; }
                case BordPtn.Right: { g.DrawLine(DrawTool.Pen, rect.CornerPoint(false, true), rect.CornerPoint(false, false)); break; }
                case BordPtn.Top: { g.DrawLine(DrawTool.Pen, rect.CornerPoint(true, true), rect.CornerPoint(false, true)); break; }
                case BordPtn.Bottom: { g.DrawLine(DrawTool.Pen, rect.CornerPoint(true, false), rect.CornerPoint(false, false)); break; }
            }
        }
    }
}

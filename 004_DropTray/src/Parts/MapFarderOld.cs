/*
 * A slider control showing a window that slides along a horizontal track, or a vertical one in
 * HeightMode. Num is the window's anchor as a percentage of the track, Len is its length in
 * pixels, and LenCenter is where the anchor sits inside it; LeftNum and RightNum derive the edge
 * percentages from these. Dragging moves Num along the track and resizes Len across it, and
 * double-clicking fits the window to the track. Painting decides whether the window overflows the
 * track before handing rectangles to the nested Drawing class.
 */
namespace DropTray.Parts
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using DalnoBex;

    internal class MapFarderOld : UserControl
    {
        private int num;
        private short maxNum = 100, minNum = 0;
        public float LenCenter = 0.5f; //センターフォーカス位置(0～1
        private int len;

        private int drawX, drawY;

        public int MaxNum
        {
            set { this.maxNum = (short)value; }
        }

        public int MinNum
        {
            set { this.minNum = (short)value; }
        }

        /// <summary>
        /// Stored as whole hundredths in len, so 15.678 reads back as 15.67.
        /// </summary>
        private float Len
        {
            get { return len / 100.00f; }
            set { this.len = (int)(value * 100.0f); }
        }

        public float MaxRatio
        {
            set { this.maxRatio = value; }
        }

        public float MinRatio
        {
            set { this.minRatio = value; }
        }

        public int MapFlex
        {
            set { this.mapflex = value; }
        }

        private float maxRatio = 1.0f, minRatio = 0.1f;
        private int mapflex = 100;
        private int _mapwidth;
        private int mapWidth
        {
            get { return this._mapwidth; }
        }

        private readonly int lineHeight = 5;
        private readonly int clickHeight = 13;

        //バー方向
        public bool HeightMode = false;

        //マウス等
        private Point memo;
        private bool subDrawOn = false;

        public event EventHandler NumChanged;

        public MapFarderOld()
        {
            this.Num = 100.0f;
            this.drawX = 10;
            this.Len = 15.0f;

            this.DoubleBuffered = true;
            this.MouseDown += this.Ferder_MouseDown;
            this.Paint += this.Ferder_Paint;
            this.SizeChanged += this.Ferder_SizeChanged;

            this.DoubleClick += (s, e) =>
            {
                this.JustFit();
            };
        }

        /// <summary>
        /// Centres the 5-pixel line across the control and sets the track length to the control's
        /// extent minus drawX at both ends, swapping axes in HeightMode; mapWidth stays 0 until the
        /// first resize.
        /// </summary>
        private void Ferder_SizeChanged(object sender, EventArgs e)
        {
            if (!this.HeightMode)
            {
                this.drawY = this.Size.Height / 2 - this.lineHeight / 2;
                this._mapwidth = this.Width - (this.drawX * 2);
            }
            else
            {
                this.drawY = this.Size.Width / 2 - this.lineHeight / 2;
                this._mapwidth = this.Height - (this.drawX * 2);
            }

            this.drawY--;
        }

        /// <summary>
        /// The setter truncates to hundredths, re-clamps Len through NumAdjust and raises
        /// NumChanged, but does not repaint.
        /// </summary>
        public float Num
        {
            get
            {
                return this.num / 100.0f;
            }
            set
            {
                this.num = (int)(value * 100.0f);
                this.NumAdjust();

                if (this.NumChanged != null) { this.NumChanged(this, EventArgs.Empty); }
            }
        }

        /// <summary>
        /// Gives the fraction of the track the window covers, with Len floored at 1.
        /// </summary>
        public float Ratio
        {
            get { return (float)Math.Max(this.Len, 1) / this.mapWidth; }
        }

        /// <summary>
        /// Works like Num's setter but repaints instead of raising NumChanged.
        /// </summary>
        public float SecretNum
        {
            set
            {
                this.num = (int)(value * 100.0f);
                this.NumAdjust();
                this.Invalidate();
            }
        }

        #region Event
        /// <summary>
        /// The move handler is attached on press and detached on release, so dragging only runs
        /// while the button is held.
        /// </summary>
        private void Ferder_MouseDown(object sender, MouseEventArgs e)
        {
            this.memo = new Point(e.X, e.Y);
            this.MouseMove += this.Ferder_MouseMove;
            this.MouseUp += this.Ferder_MouseUp;
        }

        private void Ferder_MouseUp(object sender, MouseEventArgs e)
        {
            this.MouseMove -= this.Ferder_MouseMove;
        }

        private void Ferder_MouseMove(object sender, MouseEventArgs e)
        {
            // A horizontal drag moves Num by dX as a percentage of the track, and a vertical drag
            // shortens Len; HeightMode swaps the axes and flips the sign. Len changes first
            // because the Num setter's NumAdjust is what clamps it. Example: mapWidth 200, mapflex
            // 100, dX 20 and dY 10 give Num +10 and Len -5. The int cast drops any dY under 2
            // pixels.
            float dX = e.X - this.memo.X;
            float dY = e.Y - this.memo.Y;

            float dNum = (dX / this.mapWidth) * 100.0f;

            if (this.HeightMode)
            {
                var tmp = dY; dY = -dX; dNum = (tmp / this.mapWidth) * 100.0f;
            }

            this.Len -= (int)((dY / this.mapWidth) * this.mapflex);
            this.Num += dNum;

            var memo = ( SideMouse_Move(e.X, e.Y) );
            this.memo = memo;

            this.Refresh();
        }

        /// <summary>
        /// When the screen cursor is within 3 pixels of the left or top screen edge, the stored
        /// point is nudged by 2 pixels. The next move then still yields a delta of about -2 even
        /// though the cursor cannot go further.
        /// </summary>
        private Point SideMouse_Move(int X, int Y)
        {
            int mousex = Cursor.Position.X;
            int mousey = Cursor.Position.Y;

            if (mousex < 3) X += 2;
            if (mousey < 3) Y += 2;

            return new Point(X, Y);
        }
        #endregion

        #region 描画
        private void Ferder_Paint(object sender, PaintEventArgs e)
        {
            //Prepare
            Graphics g = e.Graphics;
            // OverLen means the window is longer than the track; left starts as the window's pixel
            // length and x2 as its left edge in pixels.
            var OverLen = (this.mapWidth < Len);
            int left = (int)this.Len;

            int rh = clickHeight;   //矩形高さ
            int y = drawY + (this.lineHeight / 2) - (clickHeight / 2);  //ｙ座標

            int x2 = (int)(this.mapWidth * (this.LeftNum / 100.0f));

            Rectangle nowMap = new Rectangle(drawX, y, this.mapWidth, rh);
            Rectangle space = new Rectangle(drawX, drawY, this.mapWidth, this.lineHeight);
            Rectangle white = new Rectangle(0, y, 0, rh);

            // The arguments bind by position: x2 goes to the parameter left, left goes to w and
            // white goes to space.
            __SetRectInfo(OverLen, ref x2, ref left, ref white);

            Rectangle centerRect = new Rectangle(drawX + x2, y, left, rh);
            //Spin
            if (this.HeightMode)
            {
                space = space.SpinXY();
                nowMap = nowMap.SpinXY();
                centerRect = centerRect.SpinXY();
                white = white.SpinXY();
            }

            //Drawing    
            Drawing.__DrawFerder(g, OverLen, space, centerRect, nowMap, white);

            if (this.subDrawOn)
            {
                Drawing.DebugDraw(g, this);
            }
        }
        /// <summary>
        /// When over, the offset becomes mapWidth * (-LeftNum/100) * (mapWidth/Len) and the width
        /// becomes mapWidth*mapWidth/Len, and the offset is echoed to the status bar. Otherwise a
        /// window hanging past either track end is pulled back by the overhang, and space becomes
        /// the overhang's rectangle at that end. Example: mapWidth 200 and LeftNum -10 give a
        /// 20-pixel overhang starting at drawX, and the offset becomes -20 + 20 = 0.
        /// </summary>
        private void __SetRectInfo(bool over, ref int left,ref int w,ref Rectangle space)
        {
            if (over)
            {
                left = (int)(this.mapWidth * (-this.LeftNum / 100.0f) * (this.mapWidth / this.Len));
                w = (int)(this.mapWidth * (this.mapWidth / this.Len));
                IceForm.State.Text = left.ToString();
            }
            else
            {
                int Left = (int)this.LeftNum;
                int Right = (int)this.RightNum;

                if (Left < 0)
                {
                    int shift = (int)(this.mapWidth * (-this.LeftNum / 100.0f));
                    space = new Rectangle(drawX, space.Y, shift, space.Height);
                    left = left + shift;
                }
                else if (100 < Right)
                {
                    int addow = (int)(this.mapWidth * ((this.RightNum-100) / 100.0f));
                    space = new Rectangle(drawX + this.mapWidth - addow, space.Y, addow, space.Height);
                    left = left - addow;
                }
            }
        }
        #endregion

        /// <summary>
        /// Clamps only Len, into mapWidth*minRatio..mapWidth*maxRatio, which is 20..200 for a
        /// 200-pixel track and the default ratios. Num is not bounded here, so LeftNum and RightNum
        /// can leave 0..100.
        /// </summary>
        private void NumAdjust()
        {
            //値調整

            if (this.Len < this.mapWidth * minRatio)
                this.Len = this.mapWidth * minRatio;

            if (this.Len > this.mapWidth * maxRatio)
                this.Len = this.mapWidth * maxRatio;
        }

        #region ゲッターとか
        /// <summary>
        /// Gives the window edges as track percentages: Num minus or plus the window's share on
        /// each side of LenCenter. Example: mapWidth 200, Len 50, LenCenter 0.5 and Num 50 give 50
        /// - 12.5 = 37.5 and 50 + 12.5 = 62.5. The hundredths scaling of num and len cancels out.
        /// </summary>
        public float LeftNum
        {
            get
            {
                return (this.num - (int)((this.len * this.LenCenter / this.mapWidth) * 100.0f)) / 100.0f;
            }
        }

        public float RightNum
        {
            get
            {
                return (this.num + (int)((this.len * (1 - this.LenCenter) / this.mapWidth) * 100.0f)) / 100.0f;
            }
        }
        #endregion

        /// <summary>
        /// Makes the window span the whole track and moves Num so the left edge sits at 0, which is
        /// Num 50 with LenCenter 0.5; this raises NumChanged through Num.
        /// </summary>
        public void JustFit()
        {
            this.Len = this.mapWidth;
            this.NumSetMinFit();
            this.Invalidate();
        }

        #region ズーム
        /// <summary>
        /// Resizes the window to the given ratio of the track while keeping the left edge where it
        /// was.
        /// </summary>
        public void WidthToRatio(float ratio)
        {
            float rn = this.LeftNum;
            this.Len = this.mapWidth * ratio;
            this.NumSetFromLeft_Secret(rn);
            this.Invalidate();
        }

        public void NumSetMinFit()
        {
            float num = ((this.Len * this.LenCenter) / this.mapWidth) * 100.0f;
            this.Num = num;
        }

        /// <summary>
        /// NumPlus reads len, the hundredths field, so it is already a percentage, and the sum is
        /// truncated to a whole percent. Example: mapWidth 200, Len 100 and left 10.4 give NumPlus
        /// 25 and Num 35.
        /// </summary>
        public void NumSetFromLeft_Secret(float left)
        {
            float NumPlus = (this.len * this.LenCenter) / this.mapWidth;
            this.SecretNum = (int)(left + NumPlus);
        }
        #endregion

        private static class Drawing
        {
            private static readonly Pen ThePen = new Pen(Color.Black, 1.5f);
            private static readonly Pen GrayPen = new Pen(Color.Gray, 1.5f);
            private static readonly Brush BrSite = new SolidBrush(Color.White);
            private static readonly Brush BrNoSite = new SolidBrush(Color.LightGray);
            private static readonly Brush BrLine = new SolidBrush(Color.Brown);

            private static readonly Pen GrayPen2 = new Pen(Color.FromArgb(200,200,200), 1.5f);
            private static readonly Brush BrSite2 = new SolidBrush(Color.FromArgb(128, Color.White));
            private static readonly Brush BrNoSite2 = new SolidBrush(Color.FromArgb(220, 220, 220));

            internal static void MainDraw2(Graphics g,bool over, Rectangle centerRect, Rectangle white, Rectangle map, Rectangle space)
            {
                //Center
                g.FillRectangle(BrLine, centerRect);

                //Background
                if (!over)
                {
                    Inner(g, white, map, space);
                }
                else
                {
                    Outer(g, white, map);
                }
            }



            private static void Inner(Graphics g, Rectangle white, Rectangle map, Rectangle space)
            {
                //地図範囲外クリップ処理
                Region reg = new Region();
                reg.Exclude(new Region(space));

                g.Clip = reg;
                g.FillRectangle(BrSite, white);
                g.ResetClip();

                //外枠
                g.DrawRectangle(ThePen, white);
            }

            private static void Outer(Graphics g, Rectangle white, Rectangle map)
            {
                g.FillRectangle(BrNoSite, map);
                g.FillRectangle(BrSite, white);
                g.DrawRectangle(GrayPen, white);
                g.DrawRectangle(ThePen, map);
            }

            #region All In
            /// <summary>
            /// Fills centerRect brown. If not over, it fills map light grey, fills white in white
            /// with space clipped out, then outlines white. If over, it fills white, outlines it
            /// grey and outlines map black. Ferder_Paint passes its space, centerRect, nowMap and
            /// white as centerRect, white, map and space respectively.
            /// </summary>
            internal static void __DrawFerder(Graphics g, bool over, Rectangle centerRect, Rectangle white, Rectangle map, Rectangle space)
            {
                //Center
                g.FillRectangle(BrLine, centerRect);

                //Background
                if (!over)
                {
                    //地図範囲外クリップ処理
                    Region reg = new Region();
                    reg.Exclude(new Region(space));

                    g.Clip = reg;
                    g.FillRectangle(BrNoSite, map);
                    g.FillRectangle(BrSite, white);
                    g.ResetClip();

                    //外枠
                    g.DrawRectangle(ThePen, white);
                }
                else
                {
                    g.FillRectangle(BrSite, white);
                    g.DrawRectangle(GrayPen, white);
                    g.DrawRectangle(ThePen, map);
                }
            }
            #endregion

            #region Debug
            /// <summary>
            /// Shows the L and R edge percentages in the status bar and outlines the whole control.
            /// </summary>
            internal static void DebugDraw(Graphics g, MapFarderOld main)
            {
                String str = main.Num.ToString();
                str = "L=" + main.LeftNum.ToString() + ", R=" + main.RightNum.ToString();
                IceForm.State.Text = str;

                g.DrawRectangle(ThePen, 0, 0, main.Width - 1, main.Height - 1);
            }
            #endregion
        }

    }
}

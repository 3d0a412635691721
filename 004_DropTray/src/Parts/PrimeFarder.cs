/*
 * Owner-drawn WinForms controls. PrimeFarder is a slider that stores its centre position Num in
 * hundredths of a percent. It paints a track with a cursor of length Len, and a mouse drag moves
 * the cursor. Painting and dragging go through virtual hooks (Len, NumAdjust, Paint_Adjust,
 * Paint_MyFarder, MouseMove_Ups), which NormalFarder and MapFarder override. In MapFarder the
 * cursor length acts as a zoom level: a cross-axis drag resizes it, and overhang past either end
 * of the track is painted separately. The remaining controls are a drag-delta reporter, a toggle
 * button, and a four-cell alpha picker that writes to the view state.
 */
using DalnoBex;
using System;
using System.Drawing;
using System.Windows.Forms;
using D = System.Drawing;
using D2 = System.Drawing.Drawing2D;

namespace DropTray.Parts {
    // 低機能スクロールバー。
    // Num : 0～100%
    internal class PrimeFarder : UserControl {
        /// <summary>
        /// Shared static pens and brushes, created once and used by every instance and subclass, so
        /// painting code must not dispose them.
        /// </summary>
        protected static class Drawing {
            internal static readonly Pen ThePen = new Pen(Color.Black, 1.5f);
            internal static readonly Pen GrayPen = new Pen(Color.Gray, 1.5f);

            internal static readonly Brush BrSite = new SolidBrush(Color.White);
            internal static readonly Brush BrNoSite = new SolidBrush(Color.LightGray);
            internal static readonly Brush BrLine = new SolidBrush(Color.Brown);
            internal static readonly Pen GrayPen2 = new Pen(Color.FromArgb(150, 150, 150), 1.5f);
        }

        /// <summary>
        /// Margin in pixels at each end of the track. mapWidth subtracts it twice, so a width of
        /// 200 gives a 180-pixel track.
        /// </summary>
        protected int drawX { get { return 10; } } // カーソルに掠る距離　＊変えないこと
        /// <summary>
        /// Top of the thin track line on the cross axis. It is computed only in Ferder_SizeChanged.
        /// </summary>
        private int drawY;                         // 白線位置
        private readonly int lineHeight = 5;       // 線の太さ
        private readonly int clickHeight = 13;     // カーソル高さ
        /// <summary>
        /// Track length in pixels along the main axis. Like drawY, it is only set when the size
        /// changes.
        /// </summary>
        protected int mapWidth;                    // 画像長さ

        /// <summary>
        /// Cursor length in pixels, 10% of the track by default (mapWidth 180 gives 18). The base
        /// setter discards its value, so only an override such as MapFarder's can resize the
        /// cursor.
        /// </summary>
        protected virtual float Len {    // カーソル長さ
            get { return mapWidth * 0.1f; }
            set { }
        }

        /// <summary>
        /// Position in hundredths of a percent. 5000 is 50.00%, so a new slider starts centred. The
        /// cast in the setters truncates, so 12.345 is stored as 1234, which reads back as 12.34.
        /// </summary>
        private int num = 5000;

        /// <summary>
        /// The setter stores the value, clamps it through the overridable NumAdjust, and then
        /// raises NumChanged, even when the value is unchanged.
        /// </summary>
        public float Num {
            get { return num / 100f; }
            set {
                this.num = (int)( value * 100 );
                NumAdjust();
                if (NumChanged != null) NumChanged(this, EventArgs.Empty);

            }
        }

        /// <summary>
        /// Sets the position without raising NumChanged. With absolute set to true it also skips
        /// NumAdjust, which is how NumAdjust clamps without calling itself again.
        /// </summary>
        public void SecretNumSet(float value, bool absolute = false) {
            num = (int)( value * 100 );
            if (absolute) return;
            NumAdjust();
        }

        /// <summary>
        /// The base clamp keeps the cursor centre within 0–100.
        /// </summary>
        protected virtual void NumAdjust() {
            if (Num < 0) SecretNumSet(0, true);
            if (Num > 100) SecretNumSet(100f, true);
        }

        /// <summary>
        /// Leading-edge position of the cursor, as a percentage of the track.
        /// </summary>
        public float LeftNum {
            get { return GetSideNum(0f); }
        }

        public float RightNum {
            get { return GetSideNum(1f); }
        }

        /// <summary>
        /// Converts the centre position to the point at fraction Per along the cursor: 0 is the
        /// leading edge and 1 the trailing edge. With Num 50, Len 18 and mapWidth 180, the result
        /// is 50 − 18·0.5/180·100 = 45 for the left edge and 55 for the right.
        /// </summary>
        protected float GetSideNum(float Per) {
            float Center = 0.5f;
            return Num - Len * (Center - Per) / mapWidth * 100f;

        }

        /// <summary>
        /// Inverse of GetSideNum: it returns the centre that puts the cursor's Per point at sideN.
        /// With sideN 45, Per 0, Len 18 and mapWidth 180, it gives 50.
        /// </summary>
        protected float NumFromSideNum(float sideN, float Per) {
            float Center = 0.5f;
            return sideN + Len * (Center - Per) / mapWidth * 100f;
        }

        /// <summary>
        /// Double buffering keeps the frequent Refresh calls made while dragging from flickering.
        /// Only MouseDown is wired here; the move and up handlers are attached per drag.
        /// </summary>
        public PrimeFarder() {
            this.DoubleBuffered = true;
            this.MouseDown += new MouseEventHandler(Ferder_MouseDown);
            this.SizeChanged += new EventHandler(Ferder_SizeChanged);
            this.Paint += new PaintEventHandler(Ferder_Paint);
        }

        /// <summary>
        /// Recomputes layout from the current size. In HeightMode the cross axis is Width and the
        /// main axis is Height. For a height of 40, drawY is 20 − 2 = 18 before the decrement.
        /// </summary>
        private void Ferder_SizeChanged(object sender, EventArgs e) {
            if(!HeightMode) {
                drawY = (this.Size.Height / 2) - (lineHeight / 2);// Scoreboardの苦い記憶より
                mapWidth = this.Width - (drawX * 2);
            } else {
                drawY = (this.Size.Width / 2) - (lineHeight / 2);// Scoreboardの苦い記憶より
                mapWidth = this.Height - (drawX * 2);
            }
            drawY--;
        }

        /// <summary>
        /// Switches to vertical layout by swapping the size axes in Ferder_SizeChanged and the
        /// rectangles in Ferder_Paint. Layout is only recomputed on resize, so set this before
        /// sizing the control.
        /// </summary>
        public bool HeightMode = false;
        /// <summary>
        /// Builds every rectangle in horizontal coordinates first. cy0 centres the 13-pixel cursor
        /// band on the 5-pixel line: drawY + 2 − 6.
        /// </summary>
        private void Ferder_Paint(object sender, PaintEventArgs e) {
            Graphics g = e.Graphics;

            int Len = (int)this.Len;
            int cy = clickHeight;
            int cy0 = drawY + (lineHeight / 2) - (clickHeight / 2);



            // 現在位置座標
            float R = LeftNum / 100f;
            // Pixel offset of the leading edge. LeftNum 45 on a 180-pixel track gives 81. A
            // negative LeftNum yields a negative offset, which MapFarder corrects in Paint_Adjust.
            int effW = (int)( mapWidth * R );

            // lineRect is the full cursor-height band, MapRect is the thin line, and whiteRect is
            // the cursor. spaceRect starts at zero width for subclasses to fill with any overhang.
            Rectangle lineRect = new Rectangle(drawX, cy0, mapWidth, cy);
            Rectangle MapRect = new Rectangle(drawX, drawY, mapWidth, lineHeight);
            Rectangle whiteRect = new Rectangle(drawX + effW, cy0, Len, cy);
            Rectangle spaceRect = new Rectangle(0, cy0, 0, cy);

            // The hook runs before the axis swap, so overrides can work in horizontal terms only.
            Paint_Adjust(ref whiteRect, ref spaceRect);

            if (HeightMode) {
                MapRect = MapRect.SpinXY();
                lineRect = lineRect.SpinXY();
                whiteRect = whiteRect.SpinXY();
                spaceRect = spaceRect.SpinXY();
            }

            // Note the argument order: the thin MapRect is passed as centerRect, and the full band
            // lineRect is passed as map.
            Paint_MyFarder(g, MapRect, whiteRect, lineRect, spaceRect);
        }

        #region 外部メゾットたち
        /// <summary>
        /// The base slider has no overhang to adjust.
        /// </summary>
        protected virtual void Paint_Adjust(ref Rectangle white, ref Rectangle space) { }

        /// <summary>
        /// Fills the full band light gray, then draws the cursor white with a black outline.
        /// </summary>
        protected virtual void Paint_MyFarder(Graphics g, Rectangle centerRect, Rectangle white, Rectangle map,Rectangle space) {
            g.FillRectangle(Drawing.BrNoSite, map);
            g.FillRectangle(Drawing.BrSite, white);
            g.DrawRectangle(Drawing.ThePen, white);
        }
        #endregion

        #region クリックイベント
        /// <summary>
        /// Last pointer position, in client coordinates, used to compute drag deltas.
        /// </summary>
        private Point memo;

        /// <summary>
        /// Starts a drag by recording the press point and attaching the move and up handlers.
        /// </summary>
        private void Ferder_MouseDown(object sender, MouseEventArgs e) {
            memo = new Point(e.X, e.Y);
            MouseMove += new MouseEventHandler(Ferder_MouseMove);
            this.MouseUp += new MouseEventHandler(Ferder_MouseUp);
        }

        private void Ferder_MouseUp(object sender, MouseEventArgs e) {
            MouseMove -= new MouseEventHandler(Ferder_MouseMove);
        }

        /// <summary>
        /// Converts the main-axis movement to percent of the track and passes the cross-axis
        /// movement to MouseMove_Ups. Horizontally, moving 18 px right on a 180-px track adds 10.
        /// In HeightMode, the Y movement drives the step and −X is treated as the cross movement.
        /// </summary>
        private void Ferder_MouseMove(object sender, MouseEventArgs e) {
            float mvX = (e.X - memo.X);
            float mvY = e.Y - memo.Y;
            float backup = mvX / mapWidth * 100f;
            if(HeightMode) {
                float t = mvY / mapWidth * 100f;
                mvY = -mvX;
                backup = t;
            }
            MouseMove_Ups(mvY ,ref backup);

            // Goes through the Num setter so that clamping and NumChanged both apply.
            this.Num += backup;

            // The next delta is measured from this point, which is nudged near the screen's
            // top-left edge.
            Point adjP = MouseMove_SideCheck(e.X, e.Y);

            memo = adjP;

            // Refresh repaints at once, so the cursor follows the pointer during the drag.
            this.Refresh();
        }

        /// <summary>
        /// Base behaviour: cross-axis movement shrinks the step. An up value of 18 on a 180-px
        /// track subtracts 1 from N.
        /// </summary>
        protected virtual void MouseMove_Ups(float up,ref float N) {
            N -= (up / mapWidth) * 10;
        }

        /// <summary>
        /// Reads the screen pointer position. Within 3 pixels of the screen's left or top edge, it
        /// adds 2 to the stored client coordinate.
        /// </summary>
        private Point MouseMove_SideCheck(int X, int Y) {
            var positionX = System.Windows.Forms.Cursor.Position.X;
            var positionY = System.Windows.Forms.Cursor.Position.Y;
            if (positionX < 3) X += 2; //画側行ったらずれるので
            if (positionY < 3) Y += 2;
            return new Point(X, Y);
        }
        #endregion

        /// <summary>
        /// Raised only by the Num setter, never by SecretNumSet.
        /// </summary>
        public event EventHandler NumChanged;
    }

    // ごり押しで作ったNormal
    class NormalFarder : PrimeFarder {
        /// <summary>
        /// Draws the thin centre line in brown instead of the gray band, then the cursor.
        /// </summary>
        protected override void Paint_MyFarder(Graphics g, Rectangle centerRect, Rectangle white, Rectangle map,Rectangle space) {
            g.FillRectangle(Drawing.BrLine, centerRect);
            g.FillRectangle(Drawing.BrSite, white);
            g.DrawRectangle(Drawing.ThePen, white);
        }
    }

    //縮尺に対応
    // Numは -倍率/2 ～ 100 +倍率/2まで。10%を0.1とする
    class MapFarder : PrimeFarder {
        /// <summary>
        /// Stored in len as an integer in hundredths, so the default 1500 is a 15-pixel cursor. The
        /// setter truncates to two decimals.
        /// </summary>
        protected override float Len {
            get { return len / 100f; }
            set { this.len = (int)(value * 100); }
        }

        /// <summary>
        /// True when the cursor is longer than the track, which means the zoom ratio is above 1.
        /// </summary>
        private bool IsMapOver { get { return this.mapWidth < Len; } }

        private int len = 1500;
        /// <summary>
        /// MinRatio and MaxRatio bound Len relative to mapWidth in NumAdjust. MapFlex scales how
        /// strongly a cross-axis drag resizes the cursor.
        /// </summary>
        public float MinRatio { get; set; }
        public float MaxRatio { get; set; }
        public int MapFlex { get; set; }

        public MapFarder() {
            MinRatio = 0.05f;   // 倍率最小
            MaxRatio = 3F;      // 倍率最大
            MapFlex = 100;      // マウス移動による長さ増減の割合

            this.DoubleClick += (s, e) => JustFit();
        }

        /// <summary>
        /// When the cursor fits, any part past 0 or 100 becomes space, and the cursor is shifted
        /// back by that width. With mapWidth 180 and LeftNum −5, effW is −9, first is 9, and the
        /// cursor moves back to drawX. The int casts truncate, so an overhang under 1% is not
        /// treated as one.
        /// </summary>
        protected override void Paint_Adjust(ref Rectangle white, ref Rectangle space) {
            if (!IsMapOver) {
                int leftN = (int)LeftNum;
                int rightN = (int)RightNum;
                if (leftN < 0) {
                    int first = (int)(mapWidth * (-LeftNum / 100f));
                    var bla = new D.Rectangle(drawX, space.Y, first, space.Height);
                    space = bla;
                    white.X += first;
                } else if (100 < rightN) {
                    int last = (int)( mapWidth * ( ( RightNum - 100 ) / 100f ) );
                    var bla = new D.Rectangle(drawX + mapWidth - last, space.Y, last, space.Height);
                    space = bla;
                    white.X -= last;
                }
            } else {
                // When the cursor is larger than the track, the roles invert: white shows the
                // track scaled down inside the cursor. With mapWidth 180, Len 360 and LeftNum −50,
                // first is 180·0.5·0.5 = 45 and Wh is 90. If both ends overflow, the second
                // assignment to space wins.
                int first = (int)(mapWidth * (-LeftNum / 100f) * (mapWidth / Len));
                int Wh = (int)(mapWidth * (mapWidth / Len));
                if (first < 0)
                    space = new Rectangle(drawX + first, space.Y, -first, space.Height);
                if(mapWidth < first + Wh)
                    space = new Rectangle(drawX + mapWidth, space.Y, (first + Wh - mapWidth), space.Height);
                white = new Rectangle(drawX + first, white.Y, Wh, white.Height);
            }
        }

        /// <summary>
        /// Always draws the brown centre line, then picks the painting mode from IsMapOver.
        /// </summary>
        protected override void Paint_MyFarder(Graphics g, Rectangle centerRect, Rectangle white, Rectangle map, Rectangle space) {
            g.FillRectangle(Drawing.BrLine, centerRect);
            if (!IsMapOver) Paint_Inner(g, centerRect, white, map, space);
            else Paint_Outer(g, centerRect, white, map, space);
        }

        // 枠が画像内に収まっているとき
        private void Paint_Inner(Graphics g, Rectangle centerRect, Rectangle white, Rectangle map, Rectangle space) {
            // A new Region is unbounded, so excluding space clips only the overhang. This keeps
            // both the gray band and the cursor fill out of it.
            bool SpaceExist = 0 < space.Width;
            if (SpaceExist) {
                var region = new Region();
                region.Exclude(new Region(space));
                g.Clip = region;
            } g.FillRectangle(Drawing.BrNoSite, map); // ここは一塊

            // Still clipped, so the cursor fill also stops at the overhang.
            g.FillRectangle(Drawing.BrSite, white); // ここは絶対

            if (SpaceExist) {
                g.ResetClip();
            }
            // Drawn after ResetClip, so the outline shows the cursor's full length.
            g.DrawRectangle(Drawing.ThePen, white); // ここも絶対
        }

        // 枠が画像より大きいとき
        private void Paint_Outer(Graphics g, Rectangle centerRect, Rectangle white, Rectangle map, Rectangle space) {
            //倍率が大きすぎる時は大きすぎる時用の表示をする
            bool SpaceExist = 0 < space.Width;

            // ここは絶対
            g.FillRectangle(Drawing.BrSite, white);
            // Fills the overflow portion gray over the white.
            if (SpaceExist)
                g.FillRectangle(Drawing.BrNoSite, space);

            // ここも絶対
            g.DrawRectangle(Drawing.GrayPen2, white);
            // Outlines the full band in black to mark the track's bounds inside the larger cursor.
            g.DrawRectangle(Drawing.ThePen, map);
        }


        /// <summary>
        /// Cross-axis drag resizes the cursor instead of changing the step, and N is left alone.
        /// With up 18, mapWidth 180 and MapFlex 100, Len drops by 10. The new length is clamped
        /// when the Num setter calls NumAdjust.
        /// </summary>
        protected override void MouseMove_Ups(float up, ref float N) {
            this.Len -= (int)((up / mapWidth) * MapFlex);
        }

        /// <summary>
        /// Clamps Len to between MinRatio and MaxRatio times mapWidth. It then clamps the centre so
        /// that at least 10% of the cursor stays over the track. With Len equal to mapWidth, the
        /// allowed range is −40 to 140.
        /// </summary>
        protected override void NumAdjust() {
            if (Len < mapWidth * this.MinRatio) Len = mapWidth * this.MinRatio;
            if (Len > mapWidth * this.MaxRatio) Len = mapWidth * this.MaxRatio;

            float MinNum = NumFromSideNum(0, 0.9f);
            float MaxNum = NumFromSideNum(100, 0.1f);
            if (Num < MinNum) SecretNumSet(MinNum, true);
            if (Num > MaxNum) SecretNumSet(MaxNum, true);
        }

        /// <summary>
        /// Cursor length over track length, with Len floored at 1. Len 360 on a 180-pixel track
        /// gives 2.
        /// </summary>
        public float Ratio {
            get { return (float)(Math.Max(Len,1f) / this.mapWidth); }
        }

        /// <summary>
        /// Makes the cursor exactly as long as the track and aligns its leading edge to 0. Num is
        /// set through the public setter, so NumChanged fires.
        /// </summary>
        public void JustFit() {
            this.Len = this.mapWidth;
            NumSetMinFit();
            this.Invalidate();
        }

        /// <summary>
        /// Changes the zoom and scales the leading edge by the same factor. From Ratio 1 and
        /// LeftNum −10, afterR 2 gives a left edge of −20. NumChanged is not raised.
        /// </summary>
        public void WidthToRatio(float afterR) {
            float backZ = afterR / Ratio;

            float before = this.LeftNum * backZ;

            this.Len = mapWidth * afterR;
            this.NumSetFromLeft_Secret(before);
        }

        /// <summary>
        /// Centre position that puts the leading edge at 0.
        /// </summary>
        public void NumSetMinFit() {
            var min = NumFromSideNum(0, 0f);
            this.Num = min;
        }

        /// <summary>
        /// Places the leading edge at left without raising NumChanged, clamped by NumAdjust.
        /// </summary>
        public void NumSetFromLeft_Secret(float left) {
            float after = NumFromSideNum(left, 0);
            this.SecretNumSet(after);
            this.Invalidate();
        }
    }

    // Beha使用
    internal class MiniRect : UserControl {
        /// <summary>
        /// A 20×20 drag handle at the origin. It only reports pointer deltas and never moves
        /// itself.
        /// </summary>
        public MiniRect() {
            this.Top = 0;
            this.Left = 0;
            this.Size = new Size(20, 20);
            this.Paint += new PaintEventHandler(MiniRect_Paint);
            this.MouseDown += new MouseEventHandler(MiniRect_MouseDown);
        }
        #region seika

        /// <summary>
        /// While dragging, Paint draws only the border and hides the crosshair.
        /// </summary>
        bool IsMove = false;
        private Point memo;
        public event EventHandler NumChanged;

        /// <summary>
        /// Pointer delta from the last move event in client pixels, read by NumChanged subscribers.
        /// </summary>
        public int DifX;
        public int DifY;


        /// <summary>
        /// Attaches the move and up handlers for this drag; MiniRect_MouseUp detaches both.
        /// </summary>
        private void MiniRect_MouseDown(object sender, MouseEventArgs e) {
            IsMove = true;
            this.memo = new Point(e.X, e.Y);
            this.MouseMove += new MouseEventHandler(MiniRect_MouseMove);
            this.MouseUp += new MouseEventHandler(MiniRect_MouseUp);

            this.Invalidate();
        }

        private void MiniRect_MouseUp(object sender, MouseEventArgs e) {
            this.MouseMove -= new MouseEventHandler(MiniRect_MouseMove);
            this.MouseUp -= new MouseEventHandler(MiniRect_MouseUp);

            IsMove = false;
            this.Invalidate();
        }

        /// <summary>
        /// Measures the delta from the previous point, then stores the current point (nudged by 2
        /// near the screen's top-left) before notifying subscribers.
        /// </summary>
        private void MiniRect_MouseMove(object sender, MouseEventArgs e) {
            DifX = e.X - memo.X;
            DifY = e.Y - memo.Y;

            int positionX = e.X;
            int positionY = e.Y;
            if (System.Windows.Forms.Cursor.Position.X < 3) positionX += 2;
            if (System.Windows.Forms.Cursor.Position.Y < 3) positionY += 2;

            memo = new Point(positionX, positionY);
            if (NumChanged != null) NumChanged(this, EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// The border is always drawn. The crosshair goes through the midpoint, which is 9 for a
        /// 20-pixel side.
        /// </summary>
        private void MiniRect_Paint(object sender, PaintEventArgs e) {
            Graphics g = e.Graphics;
            Rectangle r1 = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
            g.DrawRectangle(DrawToolI.Pen, r1);
            if (IsMove) return;
            int x = 0;
            int width = this.Width - 1;
            int mid_x = (x + width) / 2;
            int y = 0;
            int height = this.Height - 1;
            int mid_y = (y + height) / 2;

            g.DrawLine(DrawToolI.Pen, x, mid_y, width, mid_y);
            g.DrawLine(DrawToolI.Pen, mid_x, y, mid_x, height);
        }

    }

    // Beha使用
    internal class Tatch : UserControl {
        /// <summary>
        /// A 50×30 button that shows its state through its colours.
        /// </summary>
        public Tatch() {
            this.DoubleBuffered = true;
            this.Size = new Size(50, 30);
            this.Paint += new PaintEventHandler(Tatch_Paint);
            this.MouseDown += new MouseEventHandler(Tatch_MouseDown);
        }

        public bool On {
            get { return on; }
            set { on = value; }
        }

        /// <summary>
        /// When set, it suppresses both the pressed highlight and toggling.
        /// </summary>
        public bool UnUse {
            get {
                return unUse;
            }
            set {
                unUse = value;
            }
        }

        /// <summary>
        /// When set, each left press flips On.
        /// </summary>
        public bool SwitchMode {
            get {
                return switchMode;
            }
            set {
                switchMode = value;
            }
        }

        #region seika

        bool mouseDown;

        bool unUse;
        bool switchMode;
        bool subTatchMode;
        bool on = true;

        public int FontSize = 10;


        /// <summary>
        /// When set, only the outer border is drawn.
        /// </summary>
        public bool SubTatchMode {
            get {
                return subTatchMode;
            }
            set {
                subTatchMode = value;
            }
        }
        #endregion

        bool fontCenter;
        public bool FontCenter {
            get {
                return fontCenter;
            }
            set {
                fontCenter = value;
            }
        }

        private void Tatch_Paint(object sender, PaintEventArgs e) {
            Graphics g = e.Graphics;
            Rectangle R = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
            Pen pn = null;
            Brush br = null;
            // The font, pen and brush are created for each paint and disposed at the end.
            Font fn = DalnoBex.DrawTemp.GetFont(this.FontSize);
            if (on) {
                pn = new Pen(Color.DarkGreen);
                br = new SolidBrush(Color.Black);
            } else {
                pn = new Pen(Color.DarkGray);
                br = new SolidBrush(Color.Gray);
            }
            if (mouseDown && !this.unUse) {
                br = new SolidBrush(Color.DarkGreen);
            }
            // Inset of the inner frame. A 50-pixel width gives 1, and widths under 30 give 0.
            int p = this.Size.Width / 30;
            g.DrawRectangle(pn, R);
            if (!subTatchMode) g.DrawRectangle(pn, new Rectangle(R.X + p, R.Y + p, R.Width - p * 2, R.Height - p * 2));
            g.DrawString(this.Text, fn, br, new Point(0, -2));

            fn.Dispose();
            pn.Dispose();
            br.Dispose();
        }

        /// <summary>
        /// Acts on left-button presses only, and toggles on press rather than release.
        /// </summary>
        private void Tatch_MouseDown(object sender, MouseEventArgs e) {
            if(e.Button == MouseButtons.Left) {
                mouseDown = true;
                this.MouseUp += Tatch_MouseUp;

                if (switchMode && !unUse)
                    on = !on;

                this.Invalidate();
            }
        }

        private void Tatch_MouseUp(object sender, MouseEventArgs e) {
            mouseDown = false;
            // The handler detaches itself, so each press has one MouseUp subscription.
            this.MouseUp -= Tatch_MouseUp;
            this.Invalidate();
        }
    }

    class ViewAlphaSelector : UserControl {
        public ViewAlphaSelector() {
            this.Paint += new PaintEventHandler(ViewAlphaSelector_Paint);
        }

        private void ViewAlphaSelector_Paint(object sender, PaintEventArgs e) {
            Graphics g = e.Graphics;
            Pen pp = new Pen(Color.Black);

            g.DrawRectangle(pp, 0, 0, this.Width - 1, this.Height - 1);

            g.Dispose();
            pp.Dispose();
        }
        /// <summary>
        /// One alpha cell. Num is a percentage mapped to 0–255 alpha, so 75 gives 191. A value of 0
        /// draws only an outline, and On adds a red border.
        /// </summary>
        class OneRect : UserControl {
            public int Num;
            public bool On;

            public OneRect() {
                this.Paint += OneRect_Paint;
            }

            private void OneRect_Paint(object sender, PaintEventArgs e) {
                Graphics g = e.Graphics;
                if (Num == 0) {
                    Pen pp = new Pen(Color.Black);
                    g.DrawRectangle(pp, 0, 0, this.Width - 1, this.Height - 1);
                    pp.Dispose();
                } else {
                    Brush br = new SolidBrush(Color.FromArgb((int)((Num * 255) / 100f), Color.Black));
                    g.FillRectangle(br, 0, 0, this.Width, this.Height);
                    br.Dispose();
                }

                if (On) {
                    Pen pn = new Pen(Color.Red);
                    g.DrawRectangle(pn, 0, 0, this.Width - 1, this.Height - 1);
                    pn.Dispose();
                }

                g.Dispose();
            }
        }

        private OneRect[] rects;

        /// <summary>
        /// Uses the current size, so call it after the control is sized. It makes four square cells
        /// of side Height − 6, separated by equal gaps of (Width − 4·side)/5. A 150×30 control
        /// gives cells of side 24 at left positions 10, 44, 78 and 112.
        /// </summary>
        public void RectsSetting() {
            this.rects = new OneRect[4];
            int[] ALP = new int[] { 0, 12, 75, 100 };
            int Top = 3;
            int HEI = this.Height - Top * 2;
            for (int i = 0; i < rects.Length; i++) {
                rects[i] = new OneRect();
                var r = rects[i];
                r.Parent = this;
                r.Num = ALP[i];
                r.Click += rect_Click;
                r.Top = Top;
                r.Height = HEI;
                r.Left = (this.Width - (HEI * 4)) / 5 + ((HEI + (this.Width - (HEI * 4)) / 5) * i);
                r.Width = HEI;
            }
        }

        /// <summary>
        /// Marks only the clicked cell as selected. It writes that cell's percentage to the shared
        /// view state before calling IceForm.ReFree, so that call sees the new alpha.
        /// </summary>
        void rect_Click(object sender, EventArgs e) {
            var t = (OneRect)sender;
            foreach (var both in rects) {
                if (both == t)
                    both.On = true;
                else
                    both.On = false;
                both.Invalidate();
            }

            int a = t.Num;

            DropTray.OnView.ViewState.ViewPos.Alpha = a;
            IceForm.ReFree(DropTray.OnView.ViewReflect.Freeze);
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            this.Name = "ViewAlphaSelector";
            this.Size = new Size(269, 238);
            this.ResumeLayout(false);
        }
    }
}

/*
 * Lets the user paint and erase a one-byte-per-pixel mask by dragging over a PictureBox, and shows
 * either the mask or a blurred copy of it. DrawCore hooks the PictureBox events in its
 * constructor. Entering the box hooks MouseMove to track a cursor, and pressing paints a dab and
 * hooks drag handlers until MouseUp; each change is then shown through Paint. Screen points map
 * into mask coordinates through myrect and myratio, which only pb_SizeChanged assigns. DrawData
 * owns the mask: strokes go onto a scratch Bitmap whose nonzero-alpha pixels are then set or
 * cleared in the mask, and GetImageCore tints the mask with C for display.
 */
using DalnoBex;
using ImageCD;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Cooperate.OM.Bks
{
    /// <summary>
    /// 色域クリック＆色域塗りつぶしコア
    /// </summary>
    class DrawCore{
        /// <summary>
        /// The four PictureBox subscriptions made here last for the object's lifetime. SetControl
        /// has to run before the first stroke, because ClickPaint and DrawPaint read
        /// cbErase.Checked.
        /// </summary>
        internal DrawCore(PictureBox p)
        {
            pb = p;
            pb.SizeChanged += pb_SizeChanged;
            pb.Paint += pb_Paint;
            pb.MouseEnter += pb_MouseEnter;
            pb.MouseDown += draw_MouseDown;
        }
        /// <summary>
        /// cb1 becomes the eraser switch read on every stroke. cb2 is only subscribed to: its
        /// Checked state sets bokashing, which swaps the painted image for the blurred one and
        /// blocks new strokes in draw_MouseDown.
        /// </summary>
        internal void SetControl(CheckBox cb1,CheckBox cb2)
        {
            cbErase = cb1;
            cb2.CheckedChanged += cb2_CheckedChanged;
        }

        PictureBox pb;
        CheckBox cbErase;
        private DrawData data = new DrawData();
        /// <summary>
        /// drawing means the pointer is inside pb, pointing means the last sampled point lay inside
        /// myrect, painting means a drag is under way, and bokashing means the blurred view is on.
        /// </summary>
        private bool drawing, pointing, painting, bokashing;
        /// <summary>
        /// Screen rectangle the mask is drawn into, centered in pb. It stays Empty until
        /// pb_SizeChanged runs, and an empty rectangle contains no point, so neither the cursor nor
        /// a stroke can start before then.
        /// </summary>
        private Rectangle myrect = Rectangle.Empty;
        /// <summary>
        /// Screen pixels per mask pixel; dividing by it turns screen lengths back into mask
        /// lengths.
        /// </summary>
        private float myratio = 1.0f;
        /// <summary>
        /// Last pointer position in screen coordinates, used both as the cursor center and as the
        /// start of the next drag segment.
        /// </summary>
        private Point mouseP = Point.Empty;
        private void cb2_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)sender).Checked)
            {
                this.bokashing = true;
            }
            else
            {
                this.bokashing = false;
            }
            pb.Invalidate();
        }
        /// <summary>
        /// A press counts only when the pointer was last seen inside myrect and the blurred view is
        /// off. The dab lands at mouseP, the point pb_MouseMove last stored, not at e.Location. The
        /// move and up handlers added here stay attached until draw_MouseUp removes them.
        /// </summary>
        private void draw_MouseDown(object sender, MouseEventArgs e)
        {
            //ドロー中でポイント中かつぼかし用の描画対象で無ければ描画有効にして描画開始
            if (drawing && pointing && !bokashing)
            {
                //シングルクリック
                ClickPaint(mouseP, 20);
                //動きアタッチ
                pb.MouseMove += draw_MouseMove;
                //動きデタッチ
                pb.MouseUp += draw_MouseUp;
                // While this is set, pb_MouseMove returns at once, so only draw_MouseMove moves
                // mouseP during the drag.
                painting = true;
                //再描画
                pb.Invalidate();
            }

        }
        /// <summary>
        /// Removes exactly the two subscriptions made in draw_MouseDown and clears painting, so
        /// pb_MouseMove resumes tracking the hover cursor.
        /// </summary>
        private void draw_MouseUp(object sender, MouseEventArgs e)
        {
            //描画解除
            pb.MouseMove -= draw_MouseMove;
            pb.MouseUp -= draw_MouseUp;
            painting = false;
            pb.Invalidate();
        }
        /// <summary>
        /// Each accepted move draws a segment from the new point back to mouseP and then makes the
        /// new point the start of the next segment, so a drag becomes a chain of joined segments.
        /// Moves rejected by TimeCheck leave mouseP unchanged, so the next segment simply spans the
        /// gap. Points outside myrect are still drawn, and GDI+ clips whatever falls off the
        /// scratch bitmap.
        /// </summary>
        private void draw_MouseMove(object sender, MouseEventArgs e)
        {
            //50ミリ秒経たないと再描画しない
            if (!DalnoBex.TimeCheck.Check(50))
            {
                return;
            }
            //ポイント記録
            Point p = DalnoBex.Extend_Once.GetPoint(e);
            //描画(ドロー用
            DrawPaint(p, mouseP, 20);
            //記録
            mouseP = p;
            //再描画
            pb.Invalidate();
        }
        /// <summary>
        /// 比率補正と平行移動引いて本来の座標を取得
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private Point GetOriginalPoint(Point m)
        {
            // Example: with myrect at (10, 5) and myratio 0.5, the screen point (110, 55) maps to
            // ((110-10)/0.5, (55-5)/0.5) = (200, 100).
            int xx = (int)((m.X - myrect.X) / myratio);
            int yy = (int)((m.Y - myrect.Y) / myratio);
            return new Point(xx, yy);
        }
        private void ClickPaint(Point p1, int w)
        {
            // Dividing by myratio makes the dab in the mask as wide as the fixed 20-pixel screen
            // cursor; at myratio 0.5, a width of 20 becomes 40 mask pixels.
            int ww = (int)(w / myratio);
            Point m1 = GetOriginalPoint(p1);
            Size siz = data.S;
            // The scratch bitmap takes the mask's size because DrawFromDummy and EraseFromDummy
            // throw on any size mismatch. A new Bitmap starts fully transparent, so only the drawn
            // shape carries nonzero alpha.
            using (Bitmap dummy = new Bitmap(siz.Width, siz.Height))
            {
                using (Graphics g = Graphics.FromImage(dummy))
                {
                    g.FillEllipse(DrawTool.GreenBrush,
                        Extend_Rectangle2.ToCenter(new Rectangle(
                        m1.X, m1.Y, ww, ww)));
                    //消しゴム
                    if (this.cbErase.Checked)
                    {
                        data.EraseFromDummy(dummy);
                    }
                    else
                    {
                        data.DrawFromDummy(dummy);
                    }
                }
            }
        }
        /// <summary>
        /// Draws a thick line between the two mapped points plus a disc of the same width around
        /// each end, so consecutive segments join with round ends rather than the pen's flat ones.
        /// Only alpha is read back afterwards, so the black pen and green brush colors make no
        /// difference to the mask.
        /// </summary>
        private void DrawPaint(Point p1, Point p2, int w)
        {
            int ww = (int)(w / myratio);
            Point m1 = GetOriginalPoint(p1);
            Point m2 = GetOriginalPoint(p2);
            Size siz = data.S;
            using (Bitmap dummy = new Bitmap(siz.Width, siz.Height))
            {
                using (Graphics g = Graphics.FromImage(dummy))
                {
                    using (Pen p = new Pen(Color.Black, ww))
                    {
                        g.DrawLine(p, m1, m2);
                    }
                    g.FillEllipse(DrawTool.GreenBrush, 
                        Extend_Rectangle2.ToCenter(new Rectangle(
                        m1.X, m1.Y, ww, ww)));
                    g.FillEllipse(DrawTool.GreenBrush, 
                        Extend_Rectangle2.ToCenter(new Rectangle(
                        m2.X, m2.Y, ww, ww)));
                    //消しゴム
                    if (this.cbErase.Checked)
                    {
                        data.EraseFromDummy(dummy);
                    }
                    else
                    {
                        data.DrawFromDummy(dummy);
                    }
                }
            }
        }

        /// <summary>
        /// The drawing check stops a repeated MouseEnter from adding a second pair of pb_MouseMove
        /// and pb_MouseLeave subscriptions, which would make each handler run twice.
        /// </summary>
        private void pb_MouseEnter(object sender, EventArgs e)
        {
            //一応
            if (drawing) { return; }
            //動きフックする
            pb.MouseMove += pb_MouseMove;
            //外れた時外すように
            pb.MouseLeave += pb_MouseLeave;
            //作業中フラグ立てる
            this.drawing = true;
            //再描画
            pb.Invalidate();
        }

        /// <summary>
        /// Clearing drawing hides the cursor circle in pb_Paint even if pointing is still true.
        /// </summary>
        private void pb_MouseLeave(object sender, EventArgs e)
        {
            //フックを外す
            pb.MouseMove -= pb_MouseMove;
            pb.MouseLeave -= pb_MouseLeave;
            //フラグを殺す
            this.drawing = false;
            //再描画
            pb.Invalidate();
        }

        /// <summary>
        /// Tracks the hover cursor only. pointing turns on inside myrect, and the circle is drawn
        /// only when drawing and pointing are both true. Both branches repaint, so leaving myrect
        /// erases the circle, while mouseP keeps its last inside value.
        /// </summary>
        private void pb_MouseMove(object sender, MouseEventArgs e)
        {
            //描画中ならパス
            if (this.painting) { return; }
            //50ミリ秒経たないと再描画しない
            if (!DalnoBex.TimeCheck.Check(50) ){
                return;
            }
            //マウスポイントを捉える
            Point p = DalnoBex.Extend_Once.GetPoint(e);
            //範囲内なら適用
            if (myrect.Contains(p))
            {
                this.mouseP = p;
                this.pointing = true;
                pb.Invalidate();
            }
            else
            {
                this.pointing = false;
                pb.Invalidate();
            }
        }

        /// <summary>
        /// Fits the mask into the box shrunk by 2 pixels and centers it. Example: an 800 by 600
        /// mask in a 402 by 302 box gives wc 400 and hc 300. If GetFitRatio returns 0.5, then wp is
        /// 400, hp is 300, and myrect becomes (0, 0, 400, 300).
        /// </summary>
        private void pb_SizeChanged(object sender, EventArgs e)
        {
            //情報
            Size size = data.S;
            if (DalnoBex.Extend_None.IsNothing(size)) { return; }
            //ピクチャーボックスサイズ
            int wc = pb.Width - 2;
            int hc = pb.Height - 2;
            //倍率
            myratio = DalnoBex.ImageSizes.GetFitRatio(size.Width, size.Height, wc, hc);
            //画像等倍サイズ
            int wp = (int)(size.Width * myratio);
            int hp = (int)(size.Height * myratio);
            //中央合わせ座標
            int xp = wc / 2 - wp / 2;
            int yp = hc / 2 - hp / 2;
            myrect = new Rectangle(xp, yp, wp, hp);
            //再描画
            pb.Invalidate();
        }
        /// <summary>
        /// 再描画
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pb_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // A fresh bitmap is built from the mask on every paint and disposed afterwards. In the
            // blurred view, this means the whole blur in GetBksImage runs on every repaint,
            // including each cursor move.
            using (Bitmap bm = bokashing ? data.GetBksImage() : data.GetImage())
            {
                
                if (bm == null){ return; }
                //背景画像
                g.DrawImage(bm, myrect);
                if (drawing && pointing)
                {
                    //カーソルの表示
                    Rectangle circle = Extend_Rectangle2.ToCenter(new Rectangle(mouseP.X, mouseP.Y, 20, 20));
                    // The circle uses screen coordinates at a fixed 20 pixels, the same width
                    // ClickPaint and DrawPaint receive before they scale it into the mask.
                    g.DrawEllipse(DrawTool.Pen, circle);
                }
            }

        }
    }
        /// <summary>
    /// 作業中のデータ
    /// </summary>
    class DrawData
    {
        /// <summary>
        /// Mask size. Bt must hold S.Width * S.Height bytes, because every loop walks Bt row by row
        /// using this width.
        /// </summary>
        internal Size S { get; set; }
        /// <summary>
        /// One byte per pixel, row-major: 0 is unpainted, strokes write 255, and the blurred copies
        /// hold values in between.
        /// </summary>
        internal byte[] Bt { get; set; }
        /// <summary>
        /// Tint given to each nonzero mask pixel in GetImageCore; only its three color bytes are
        /// used, while the mask supplies alpha.
        /// </summary>
        internal Color C { get; set; }
        internal DrawData()
        {
            S = new Size(800, 600);
            Bt = new byte[S.Width * S.Height];
            C = Color.Blue;
        }
        internal Bitmap GetImage()
        {
            return GetImageCore(Bt,S);
        }
        internal Bitmap GetBksImage()
        {
            if (DalnoBex.Extend_None.IsNothing(S)){ return null; }
            if (DalnoBex.Extend_None.IsNothing(Bt)) { return null; }
            // herf 30 gives a 61 by 61 kernel, so the blur spreads paint up to 30 pixels out from
            // each painted pixel.
            int h = 30;
            DalnoBex.TimeCheck.Start();
            // Bt is only read; the blur is written into a new array, which is then tinted exactly
            // like the plain image.
            byte[] bt = GetBksBytesF(Bt,S, h);
            DalnoBex.TimeCheck.Result(true);
            return GetImageCore(bt, S);
        }
        private byte[] GetBksBytesA(byte[] dummy, Size dummyS, int herf)
        {
            int[] dummyBytes = new int[Bt.Length];
            int bmt = herf * 2 + 1;
            int[] trap = new int[bmt * bmt];
            int trapSum = 0;
            for (int yt = 0; yt < bmt; yt++)
            {
                for (int xt = 0; xt < bmt; xt++)
                {
                    // Each kernel weight is bmt minus the Manhattan distance from the center, so
                    // weights peak at bmt in the middle and fall to 1 in the corners. With herf 1,
                    // bmt is 3, the rows are 1 2 1 / 2 3 2 / 1 2 1, and trapSum is 15.
                    int zt = (bmt - Math.Abs(xt - herf) - Math.Abs(yt - herf));
                    trap[yt * bmt + xt] = zt;
                    trapSum += zt;
                }
            }
            for (int y = 0; y < S.Height; y++)
            {
                for (int x = 0; x < S.Width; x++)
                {
                    // Scatter rather than gather: each painted pixel adds the whole kernel onto
                    // its neighbours, skipping taps outside the image. The mask value itself
                    // carries no weight, so any nonzero pixel adds the full kernel.
                    if (Bt[y * S.Width + x] != 0)//値が入っていればスキャン
                    {
                        //各オフセット
                        for (int ym = 0; ym < bmt; ym++)
                        {
                            for (int xm = 0; xm < bmt; xm++)
                            {
                                //オフセット取得
                                int newX = (x + (xm - herf));
                                int newY = (y + (ym - herf));
                                if (newX >= 0 && S.Width - 1 >= newX && newY >= 0 && S.Height - 1 >= newY)
                                {
                                    dummyBytes[newY * S.Width + newX] += trap[ym * bmt + xm];
                                }
                            }
                        }
                    }
                }
            }
            byte[] bb = new byte[Bt.Length];
            for (int i = 0; i < dummyBytes.Length; i++)
            {
                if (dummyBytes[i] != 0)
                {
                    // A sum reaches trapSum only when every pixel under the kernel is painted, so
                    // p stays within 0 to 255. With herf 1, a lone painted pixel gives 3*255/15 =
                    // 51 at its own position.
                    int p = (dummyBytes[i] * 255) / trapSum;
                    bb[i] = (byte)MyMath.MinMax(p, 0, 255);
                }
            }
            return bb;
        }
        /// <summary>
        /// Same blur as GetBksBytesA, driven entirely by its prime and size arguments.
        /// </summary>
        private byte[] GetBksBytesB(byte[] prime,
            Size size, int herf)
        {
            int pw = size.Width;
            int ph = size.Height;
            int[] sec = new int[prime.Length];
            int bmt = herf * 2 + 1;
            int[] trap = new int[bmt * bmt];
            int trapSum = 0;
            for (int yt = 0; yt < bmt; yt++)
            {
                for (int xt = 0; xt < bmt; xt++)
                {
                    int zt = (bmt - Math.Abs(xt - herf) - Math.Abs(yt - herf));
                    trap[yt * bmt + xt] = zt;
                    trapSum += zt;
                }
            }
            for (int y = 0; y < ph; y++)
            {
                for (int x = 0; x < pw; x++)
                {
                    if (prime[y * pw + x] != 0)//値が入っていればスキャン
                    {
                        //各オフセット
                        for (int ym = 0; ym < bmt; ym++)
                        {
                            for (int xm = 0; xm < bmt; xm++)
                            {
                                //オフセット取得
                                int newX = (x + (xm - herf));
                                int newY = (y + (ym - herf));
                                if (newX >= 0 && pw - 1 >= newX && newY >= 0 && ph - 1 >= newY)
                                {
                                    sec[newY * pw + newX] += trap[ym * bmt + xm];
                                }
                            }
                        }
                    }
                }
            }
            byte[] pR = new byte[prime.Length];
            for (int i = 0; i < sec.Length; i++)
            {
                if (sec[i] != 0)
                {
                    int p = (sec[i] * 255) / trapSum;
                    pR[i] = (byte)MyMath.MinMax(p, 0, 255);
                }
            }
            return pR;
        }
        /// <summary>
        /// Same result as GetBksBytesB, but it walks both the kernel and the image with flat
        /// indices and running curX/curY counters instead of nested loops.
        /// </summary>
        private byte[] GetBksBytesD(byte[] prime,
            Size size, int herf)
        {
            int pw = size.Width;
            int ph = size.Height;

            int bmt = herf * 2 + 1;
            int[] trap = new int[bmt * bmt];
            int[] sec = new int[prime.Length];
            int trapSum = 0;
            int curX = 0;
            int curY = 0;
            //計算
            for (int yy = 0; yy < trap.Length; yy++){
                int zt = (bmt - Math.Abs(curX - herf) - Math.Abs(curY - herf));
                trap[yy] = zt;
                trapSum += zt;
                curX++;
                //範囲調整
                if (curX == bmt)
                {
                    curY++;
                    curX = 0;
                }
            }
            // The kernel loop left curX and curY at (0, bmt); they are reset so that from here on
            // they track the image position of index i.
            curX = 0;
            curY = 0;
            for (int i = 0; i < prime.Length; i++)
            {
                if (prime[i] > 0)
                {
                    int zx = 0;
                    int zy = 0;
                    for (int yy = 0; yy < trap.Length; yy++)
                    {
                        int newX = (curX + (zx - herf));
                        int newY = (curY + (zy - herf));
                        if (newX >= 0 && pw - 1 >= newX && newY >= 0 && ph - 1 >= newY)
                        {
                            sec[newY * pw + newX] += trap[yy];
                        }
                        zx++;
                        //範囲調整
                        if (zx == bmt)
                        {
                            zy++;
                            zx = 0;
                        }
                    }
                }
                curX++;
                //範囲調整
                if (curX == pw)
                {
                    curY++;
                    curX = 0;
                }
            }
            byte[] result = new byte[prime.Length];
            for (int i = 0; i < sec.Length; i++){
                if (sec[i] != 0)
                {
                    int p = (sec[i] * 255) / trapSum;
                    result[i] = (byte)MyMath.MinMax(p, 0, 255);
                }
            }
            return result;
        }
        /// <summary>
        /// とりあえずdを参考にしてみる
        /// 範囲の省略(dに少し省略していた
        /// 所々は無理かなー
        /// </summary>
        /// <param name="prime"></param>
        /// <param name="size"></param>
        /// <param name="herf"></param>
        /// <returns></returns>
        private byte[] GetBksBytesE(byte[] prime,
            Size size, int herf)
        {
            int pw = size.Width;
            int ph = size.Height;

            int bmt = herf * 2 + 1;
            int[] trap = new int[bmt * bmt];
            int[] sec = new int[prime.Length];
            int trapSum = 0;
            int curX = 0;
            int curY = 0;
            //計算
            for (int yy = 0; yy < trap.Length; yy++)
            {
                int zt = (bmt - Math.Abs(curX - herf) - Math.Abs(curY - herf));
                trap[yy] = zt;
                trapSum += zt;
                curX++;
                //範囲調整
                if (curX == bmt)
                {
                    curY++;
                    curX = 0;
                }
            }
            curX = 0;
            curY = 0;
            for (int i = 0; i < prime.Length; i++)
            {
                if (prime[i] > 0)
                {
                    int zx = 0;
                    int zy = 0;

                    // newX and newY start at the image position of the kernel's top-left tap. They
                    // then step along with zx, and newX returns to the left column on each new
                    // kernel row, instead of being recomputed from zx and zy on every tap.
                    int newX = curX - herf;
                    int newY = curY - herf;

                    for (int yy = 0; yy < trap.Length; yy++)
                    {
                        if (newX >= 0 && pw - 1 >= newX && newY >= 0 && ph - 1 >= newY)
                        { 
                            sec[newY * pw + newX] += trap[yy];
                        }
                        zx++;
                        newX++;
                        //範囲調整
                        if (zx == bmt)
                        {
                            zy++;
                            zx = 0;
                            newY++;
                            newX = curX - herf;
                        }

                    }
                }
                curX++;
                //範囲調整
                if (curX == pw)
                {
                    curY++;
                    curX = 0;
                }
            }
            byte[] result = new byte[prime.Length];
            for (int i = 0; i < sec.Length; i++)
            {
                if (sec[i] != 0)
                {
                    // No clamp is needed here: each sum is at most trapSum, so the quotient is at
                    // most 255.
                    result[i] = (byte)((sec[i] * 255) / trapSum);
                }
            }
            return result;
        }
        /// <summary>
        /// eをインデックスチェックしていたものに変更
        /// </summary>
        /// <param name="prime"></param>
        /// <param name="size"></param>
        /// <param name="herf"></param>
        /// <returns></returns>
        private byte[] GetBksBytesF(byte[] prime,
            Size size, int herf)
        {
            int pw = size.Width;
            int ph = size.Height;

            int bmt = herf * 2 + 1;
            int[] trap = new int[bmt * bmt];
            int[] sec = new int[prime.Length];
            int trapSum = 0;
            int curX = 0;
            int curY = 0;
            //計算
            for (int yy = 0; yy < trap.Length; yy++)
            {
                int zt = (bmt - Math.Abs(curX - herf) - Math.Abs(curY - herf));
                trap[yy] = zt;
                trapSum += zt;
                curX++;
                //範囲調整
                if (curX == bmt)
                {
                    curY++;
                    curX = 0;
                }
            }
            curX = 0;
            curY = 0;
            for (int i = 0; i < prime.Length; i++)
            {
                if (prime[i] > 0)
                {
                    // Clips the kernel window to the image once per painted pixel, so the inner
                    // loops need no bounds test. sx and sy skip kernel columns and rows that fall
                    // before the image, and ex and ey are exclusive image ends. Example with herf
                    // 30 and pw 800: curX 5 gives ix -25, sx 25 and ex 36, so kernel column 25
                    // lands on x 0; curX 790 gives ex 800.
                    int ix = curX - herf;
                    int iy = curY - herf;
                    int sx = ix < 0 ? -ix : 0;
                    int sy = iy < 0 ? -iy : 0;
                    int ex = ix + bmt - 1 < pw ? ix + bmt : pw;
                    int ey = iy + bmt - 1 < ph ? iy + bmt : ph;

                    ix += sx;
                    iy += sy;
                    int ry = sy;
                    for (int yy = iy; yy < ey; yy++)
                    {
                        int rx = sx;
                        for (int xx = ix; xx < ex; xx++)
                        {
                            sec[yy * pw + xx] +=
                                trap[ry * bmt + rx];
                            rx++;
                        }
                        ry++;
                    }
                }
                curX++;
                //範囲調整
                if (curX == pw)
                {
                    curY++;
                    curX = 0;
                }
            }
            byte[] result = new byte[prime.Length];
            for (int i = 0; i < sec.Length; i++)
            {
                if (sec[i] != 0)
                {
                    // With herf 30, trapSum is 113521, so the largest product is 113521 * 255,
                    // about 28.9 million, well inside the int range.
                    result[i] = (byte)((sec[i] * 255) / trapSum);
                }
            }
            return result;
        }
        private byte[] GetBksBytesC(byte[] prime,
            Size size, int herf)
        {
            int pw = size.Width;
            int ph = size.Height;
            int bmt = herf * 2 + 1;
            int[][] trap = new int[bmt][];
            int[] dum = new int[prime.Length];
            int trapSum = 0;
            for (int yt = 0; yt < trap.Length; yt++){
                int[] trape = trap[yt] = new int[bmt];
                for (int xt = 0; xt < trape.Length; xt++){
                    int zt = (bmt - Math.Abs(xt - herf) - Math.Abs(yt - herf));
                    trape[xt] = zt;
                    trapSum += zt;
                }
            }
            // gomi keeps, for each image pixel, a list of the kernel weights that painted
            // neighbours land there; each list is created on its first hit.
            List<int>[][] gomi = new List<int>[ph][];
            for (int y = 0; y < gomi.Length; y++){
                gomi[y] = new List<int>[pw];
            }
            int curY = 0;
            int curX = 0;
            for (int i = 0; i < prime.Length; i++)
            {
                if (prime[i] > 0)
                {
                    for (int yh = 0; yh < trap.Length; yh++){
                        int[] lines = trap[yh];
                        for (int xh = 0; xh < lines.Length; xh++){
                            int newX = curX + (xh - herf);
                            int newY = curY + (yh - herf);
                            if (newX >= 0 && pw - 1 >= newX && newY >= 0 && ph - 1 >= newY)
                            {
                                if (gomi[newY][newX]== null)
                                {
                                    gomi[newY][newX] = new List<int>() { lines[xh] };
                                }
                                else
                                {
                                    gomi[newY][newX].Add(lines[xh]);
                                }
                            }
                        }
                    }
                }
                curX++;
                if (curX == pw)
                {
                    curY++;
                    curX = 0;
                }
            }
            byte[] result = new byte[prime.Length];
            for (int i = 0; i < dum.Length; i++){
                if (dum[i] != 0){
                    int p = (dum[i] * 255) / trapSum;
                    result[i] = (byte)MyMath.MinMax(p, 0, 255);
                }
            }
            return result;
        }
        private void test()
        {
            byte[][][] b = new byte[10][][];
            b[0] = new byte[5][];
            b[0][0] = new byte[3];
            List<byte> ll=new List<byte>();
            List<byte>[][] c = new List<byte>[10][];
            c[0] = new List<byte>[5];
            c[0][0] = ll;
            ll.Add(255);
        }
        /// <summary>
        /// イメージ化
        /// </summary>
        /// <param name="bt"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        private Bitmap GetImageCore(byte[] bt, Size s)
        {
            // When IsNothing flags the size or the mask, null is returned, and pb_Paint then draws
            // nothing, cursor included.
            if (DalnoBex.Extend_None.IsNothing(s)) { return null; }
            if (DalnoBex.Extend_None.IsNothing(bt)) { return null; }
            //カラー化
            byte[] dmy = ColorBit.ColorToByte(C);
            // Four bytes per pixel. A zero mask byte leaves all four at zero, which is fully
            // transparent; otherwise the mask byte becomes the alpha at offset 3, and the first
            // three bytes are copied from the tint.
            byte[] bmpBits = new byte[bt.Length * 4];
            for (int i = 0; i < bt.Length; i++)
            {
                if (bt[i] != 0)
                {
                    int ii = i * 4;
                    bmpBits[ii + 3] = bt[i];
                    // A blurred mask byte of 51 therefore yields the tint at alpha 51, so blurred
                    // edges fade out instead of ending hard.
                    Array.Copy(dmy, 0, bmpBits, ii, 3);
                }
            }
            return BitmapConvert.ToBitmap(bmpBits, s);
        }
        /// <summary>
        /// 作業用イメージを足し合わせ 
        /// スケールが非同一として以外は値が入っていれば何でもイイヨー（色は適応値使うのでOK）
        /// </summary>
        /// <param name="dummy"></param>
        internal void DrawFromDummy(Bitmap dummy)
        {
            // Throws when the scratch bitmap differs in size from S, because the loop pairs mask
            // index i with bitmap bytes i*4 to i*4+3.
            if (this.S != dummy.Size) { throw new Exception();}
            byte[] reserve=ImageCD.BitmapConvert.ToByteData(dummy);
            for (int i = 0; i < Bt.Length;i++)
            {
                // Any nonzero alpha counts, so even faint antialiased stroke edges set the mask
                // fully to 255.
                if (reserve[i * 4 + 3] > 0)
                {
                    Bt[i] = 255;//値入れ
                }
            }
        }
        /// <summary>
        /// 作業用イメージを足し合わせ 
        /// スケールが非同一以外は値が入っていれば何でもイイヨー（色は問わずバイトデータ取るだけ）
        /// </summary>
        /// <param name="dummy"></param>
        internal void EraseFromDummy(Bitmap dummy)
        {
            if (this.S != dummy.Size) { throw new Exception();}
            //消す
            byte[] reserve = ImageCD.BitmapConvert.ToByteData(dummy);
            for (int i = 0; i < Bt.Length; i++)
            {
                // Mirror of DrawFromDummy: every touched pixel, even at low alpha, is cleared to
                // 0.
                if (reserve[i * 4 + 3] > 0)
                {
                    Bt[i] = 0;
                }
            }
        }

    }

}

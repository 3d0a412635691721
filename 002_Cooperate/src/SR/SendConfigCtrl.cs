/*
 * Shows the send options as a list of names on the left and the details of the selected option on
 * the right, drawn into two rectangles that are recomputed on every resize. A click that selects a
 * different row makes the right side load that option. A double click opens a name box under the
 * row, and its text is written back into the option list. MyRefresh reloads both sides from
 * unit.Dat.GetSendCores, and TargetReserve selects a given option from outside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using DalnoBex;

namespace Cooperate.SR
{
    /// <summary>
    /// SendOptionの設定 リストコントロール側
    /// </summary>
    internal class SendConfigCtrl : TurnControlPrime
    {
        SrData data;
        SrUnit unit;
        /// <summary>
        /// Both stay empty until the first SizeChanged, so a MyRefresh before that lays the rows
        /// out in an empty rectangle.
        /// </summary>
        Rectangle Lr = Rectangle.Empty;
        Rectangle Rr = Rectangle.Empty;
        internal SendConfigCtrl(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
            unit = uni;
            LeftData.DataSet(data, local, unit);
            RightData.Prepare(this);
            this.SizeChanged += SC_SizeChanged;
            this.Paint += SC_Paint;
            this.MouseClick += SC_MouseClick;
            this.MouseDoubleClick += SC_MouseDoubleClick;
        }
        private SdCfLeft LeftData = new SdCfLeft();
        private SdCfRight RightData = new SdCfRight();
        
        internal void MyRefresh()
        {
            // Names are rebuilt first because LayoutL sizes its row array from the name count; the
            // right side then gets the same list and the same index as the left.
            var rst = unit.Dat.GetSendCores();
            LeftData.PrepareL(rst);
            LeftData.LayoutL(Lr);
            RightData.SetList(rst);

            //表示クリアを対になるようにしておく
            RightData.TargetSelect(LeftData.Index);
            RightData.DataReload(unit);
            this.Invalidate();
        }
        /// <summary>
        /// 内容を設置しインデックスの選択を受ける
        /// </summary>
        /// <param name="data"></param>
        internal void TargetReserve(SendOptionData data)
        {
            // Throws on null; a target that SearchList does not find (-1) leaves the selection
            // unchanged.
            if(data == null) { throw new Exception(); }
            int fx = RightData.SearchList(data);
            if(-1<fx)
            {
                LeftData.Index = fx;
                RightData.TargetSelect(fx);
                RightData.DataReload(unit);
            }
        }
        



        #region //基幹
        private void SC_SizeChanged(object sender, EventArgs e)
        {
            Rectangle m = GetMyContRect();
            int lw = GetLeftW(m);
            // The left strip is a fixed 100 wide and the right part is at least 300. A content
            // width of 500 gives 400, and a width of 350 gives 300, which reaches past the content
            // area.
            int rw = GetRightW(m, lw);

            Lr = new Rectangle(m.X, m.Y, lw, m.Height);
            Rr = new Rectangle(m.X + lw, m.Y, rw, m.Height);
            LeftData.LayoutL(Lr);
            RightData.LayoutR(Rr);
            this.Invalidate();
        }
        private int GetLeftW(Rectangle R)
        {
            int res = 100;
            return res;
        }
        private int GetRightW(Rectangle R, int LW)
        {
            int min = 300;
            int ret = R.Width - LW;
            int res = Math.Max(min, ret);
            return res;
        }

        private void SC_Paint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            GetMyContRect();
            LeftData.Draws(g);
            Rectangle exc = LeftData.GetExcClip();
            // A selected row ends exactly at Rr.X, because LayoutL spans Lr.X + pad to Lr.Right.
            // Cutting the strip out of the clip leaves a gap in the panel border beside that row,
            // so the row appears to open into the panel; ResetClip removes the cut afterwards.
            if(!exc.IsEmpty) { g.ExcludeClip(exc); }
            g.DrawRectangle(DalnoBex.DrawTool.Pen, Rr);
            g.ResetClip();
        }
        #endregion
        #region 入力

        private void SC_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point m = new Point(e.X, e.Y);
                bool lch = LeftData.ChangeIndexCheck(m);
                // Only a hit on a different row reloads the right side; a click on the current row
                // or on empty space does nothing.
                if (lch)
                {
                    RightData.TargetSelect(LeftData.Index);
                    RightData.DataReload(unit);
                    this.Invalidate();
                }
            }
        }


        private void SC_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point p = new Point(e.X, e.Y);
                // The rectangle only positions the drop-down. NameSet renames LeftData.Index,
                // which the MouseClick that WinForms raises before each double click has already
                // set to this row.
                var box = LeftData.GetClickedRect(p);
                if (box.IsEmpty) { return; }

                NameInputterToHost name = new NameInputterToHost();
                var dd = DalnoBex.ControlHostFactory.GetDDStraight(name);
                name.SetCloseBack(() => { NameSet(name, dd);});
                DalnoBex.Extend_Cms.Show_RectUnder(dd, box, this);
                name.BoxActive();
            }
        }

        private void NameSet(NameInputterToHost name, ToolStripDropDown item)
        {
            string ap = name.GetName();
            item.Close();
            int li = LeftData.Index;
            var sda=unit.Dat.GetSendCores();
            // The list is fetched again and the index is checked before writing. Only PrepareL
            // follows, since renaming keeps the row count and the existing row rectangles still
            // fit.
            if (DalnoBex.Extend_Once.IndexContains(sda, li))
            {
                sda[li].MyName = ap;
                LeftData.PrepareL(sda);
                this.Invalidate();
            }
        }


        #endregion

        private Rectangle GetMyContRect()
        {
            Rectangle box = DalnoBex.Extend_Ciontrol.GetDrawRect(this);
            int topsp = 20;
            int l = 40;
            int r = 20;
            // Insets 40 on the left, 20 on the right and 20 at the top and bottom: a 600x400 box
            // at the origin gives (40, 20, 540, 360).
            return new Rectangle(
                box.X + l, box.Y + topsp,
                box.Width - (l + r), box.Height - (topsp * 2)
                );
        }
    }
    internal class SdCfLeft
    {
        private SrUnit unit;
        internal void DataSet(SrData dt, SrLocal local, SrUnit uni)
        {
            unit = uni;
        }
        internal int Index;
        internal void PrepareL(List<SendOptionData> list)
        {
            string[] from = new string[list.Count];
            for(int i = 0; i < list.Count; i++) { from[i] = unit.SD.Info.GetViewName(list[i], i); }
            Ts = from;
        }
        internal void LayoutL(Rectangle Lr)
        {
            int lx = Lr.X + pad;
            int rw = Lr.Width - pad;
            int topy = Lr.Y + pad;
            int hg = Lr.Height - pad * 2;
            Rs = new Rectangle[this.Ts.Length];
            int rowCount = Math.Max(1, Rs.Length);
            // Row height is hg divided by the row count, capped at min. With hg 290, three rows
            // get 55 each and ten rows get 29; an empty list divides by 1 and builds no rows.
            int rowHeight = Math.Min(hg / rowCount, min);
            for (int i = 0; i < Rs.Length; i++) { 
                Rs[i] = new Rectangle(
                    lx, topy + (rowHeight * i),
                    rw, rowHeight); 
            }
        }

        internal void Draws(Graphics g)
        {
            for (int i = 0; i < Rs.Length; i++)
            {
                Rectangle r = Rs[i];
                string st;
                // The selected row is filled with a gray DrawTemp brush and outlined by two
                // polylines over its corner points, the second in a gray pen; other rows get a
                // plain rectangle.
                if (i == Index)
                {
                    var top = new Point[] { Extend_Rectangle.CornerPoint(r, false, true), Extend_Rectangle.CornerPoint(r, true, true), Extend_Rectangle.CornerPoint(r, true, false), Extend_Rectangle.CornerPoint(r, false, false) };
                    var low = new Point[] { Extend_Rectangle.CornerPoint(r, false, true), Extend_Rectangle.CornerPoint(r, false, false) };
                    using (var bb = DalnoBex.DrawTemp.GetBrush(Color.Gray, (byte)24))
                    {
                        g.FillRectangle(bb, r);
                    }
                    g.DrawLines(DalnoBex.DrawTool.Pen, top);
                    g.DrawLines(DalnoBex.DrawTool.PreGrayPen, low);
                }
                else
                {
                    g.DrawRectangle(DalnoBex.DrawTool.Pen, r);
                }
                st = Ts[i];
                g.DrawString(st, DalnoBex.DrawTool.Font10, DalnoBex.DrawTool.BlackBrush, r);
            }
        }

        internal Rectangle GetExcClip()
        {
            if (Extend_Once.IndexContains(Rs, Index))
            {
                Rectangle r = Rs[Index];
                // The strip is 10 wide and centred on the row's right edge, so Right 105 gives 100
                // to 110, and it is one pixel shorter at the top and bottom. It is empty when
                // Index is out of range, as with an empty list.
                int x = r.Right-5;
                int w = 10;
                int y = r.Y + 1;
                int h = r.Height - 2;
                return new Rectangle(
                    x, y,
                    w, h);
            }
            return Rectangle.Empty;
        }
        internal bool ChangeIndexCheck(Point m)
        {
            for (int i = 0; i < Rs.Length; i++)
            {
                if (Rs[i].Contains(m))
                {
                    if (i == Index) { return false; }
                    else
                    {
                        Index = i;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 名前変更用
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        internal Rectangle GetClickedRect(Point m)
        {
            for (int i = 0; i < Rs.Length; i++)
            {
                if (Rs[i].Contains(m))
                {
                    return Rs[i];
                }
            }
            return Rectangle.Empty;
        }
        /// <summary>
        /// 左右での左側になったときの空き
        /// </summary>
        private readonly int pad = 5;
        /// <summary>
        /// 最低限の高さ
        /// </summary>
        private readonly int min = 55;
        /// <summary>
        /// 表示テキスト
        /// </summary>
        private string[] Ts = new string[0];
        /// <summary>
        /// 操作用領域
        /// </summary>
        private Rectangle[] Rs = new Rectangle[0];
    }
}

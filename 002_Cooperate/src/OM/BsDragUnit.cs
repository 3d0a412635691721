/*
 * Moves SelectData entries between SelectStock lists by drag and drop between their controls.
 * DragStandby records the pressed item and the press point, then watches the source control's
 * mouse until the pointer passes a 15-pixel threshold (drag starts) or the button is released
 * (cancelled). DragStart packs the item and its source stock into a SelectDragWrap under the
 * "select" format. On the target, Catch_DragEnter accepts only that format, and Catch_DragDrop
 * moves the item into the target control's stock and asks the parent to reload. SetParent must run
 * first, since both the drag and the drop look up stocks through Parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using ImageCD;
using DalnoBex;

namespace Cooperate.OM
{
    internal class BsDragUnit
    {
        /// <summary>
        /// Item waiting for the drag threshold; DragStandby sets it and StandbyEnd clears it.
        /// </summary>
        SelectData Draged;
        OmSelectControl Parent;
        /// <summary>
        /// Pointer position at press time. Each MouseMove is measured against it to decide when a
        /// drag begins.
        /// </summary>
        Point memo = Point.Empty;

        #region ドラッグ
        /// <summary>
        /// A null item returns before any handler is attached, so there is nothing to undo. Each
        /// call adds one MouseMove/MouseUp pair to the control, and StandbyEnd removes one pair.
        /// </summary>
        internal void DragStandby(SelectData data, Control c, Point m)
        {
            if (data == null)
            { return; }

            Draged = data;
            memo = m;
            c.MouseMove += c_MouseMove;
            c.MouseUp += c_MouseUp;
        }

        /// <summary>
        /// The sender must be the control given to DragStandby, because the handlers are detached
        /// from it. The cast throws if the sender is not a Control.
        /// </summary>
        internal void StandbyEnd(object sender)
        {
            Control c = (Control)sender;
            Draged = null;
            c.MouseMove -= c_MouseMove;
            c.MouseUp -= c_MouseUp;
        }

        void c_MouseUp(object sender, MouseEventArgs e)
        {
            StandbyEnd(sender);
        }

        /// <summary>
        /// The threshold test is strict. A press at (100,100) followed by a move to (110,116) gives
        /// dx=10 and dy=16, and 16 &gt; 15 starts the drag. A move of exactly 15 on both axes does
        /// not start it.
        /// </summary>
        void c_MouseMove(object sender, MouseEventArgs e)
        {
            Point p = e.GetPoint();
            int dx = Math.Abs(memo.X - p.X);
            int dy = Math.Abs(memo.Y - p.Y);

            if(15 < dx || 15 < dy)
            {
                // DragStart must run before StandbyEnd, which clears Draged. Control.DoDragDrop
                // blocks until the drop ends, so the handlers are only detached after the whole
                // drag finishes.
                DragStart(sender);
                StandbyEnd(sender);
            }
        }

        /// <summary>
        /// The drag is silently abandoned if no item is armed or the item is no longer in the
        /// source control's stock. The null return comes first because CheckContain throws on null.
        /// </summary>
        internal void DragStart(object sender)
        {
            Control c = (Control)sender;
            SelectStock myStock = Parent.SearchStock(c);
            SelectData data = Draged;

            #region エラー
            if (data == null)
            { return; }
            if (!myStock.CheckContain(data))
            { return; }
            #endregion
            
            // The wrapper carries the source stock so the drop side knows which list to remove the
            // item from.
            SelectDragWrap sdw = new SelectDragWrap(data, myStock);
            DataObject d = new DataObject("select", sdw);
            c.DoDragDrop(d, DragDropEffects.Move);
        }

        /// <summary>
        /// Only "select" payloads get the Move cursor. Anything else, such as dropped files, is
        /// refused.
        /// </summary>
        internal void Catch_DragEnter(object sender, DragEventArgs e)
        {
            if (DragAnalyze.IsWordDrop(e, "select"))
            {
                e.Effect = DragDropEffects.Move;
                return;
            }
            e.Effect = DragDropEffects.None;
        }


        internal void Catch_DragDrop(object sender, DragEventArgs e)
        {
            if (DragAnalyze.IsWordDrop(e, "select"))
            {
                Control c = (Control)sender;
                SelectStock selfStock = Parent.SearchStock(c);

                SelectDragWrap sdw = (DragAnalyze.ObjChange(e, "select") as SelectDragWrap);
                if (sdw != null)
                {
                    // A drop on the stock the item came from is ignored. Otherwise the item would
                    // be removed and re-added, which would only push it to the end of the same
                    // list.
                    if (sdw.DoubleCheck(selfStock))
                    { return; }

                    // RemoveSelect throws if the source no longer holds the item. SetSelect throws
                    // if the target already holds it.
                    sdw.RemoveAndSet(selfStock);
                    Parent.ActiveReload();
                }
            }
        }

        internal void SetParent(OmSelectControl p)
        {
            Parent = p;
        }
        #endregion
    }

    #region 接続データ
    /// <summary>
    /// One selected source: a root CipeBank, a path of child indices (Tree) leading down from it,
    /// and a Name and Path string.
    /// </summary>
    class SelectData
    {
        #region メインプロパティ
        /// <summary>
        /// Entries rebuilt from file by BsSvldUnit keep this null, because only Name, Path and Tree
        /// are saved.
        /// </summary>
        internal CipeBank Prime = null;

        #endregion

        internal string Name { get; set; }
        internal string Path { get; set; }

        internal TreeData Tree = new TreeData();

        internal SelectData()
        { }

        internal SelectData(CipeBank b, TreeData t)
        {
            Prime = b;
            Tree = t;
        }

        /// <summary>
        /// Starts at Prime and follows Tree one index at a time through BankTraser.GetNextBank. It
        /// stops at the first step that yields null and returns the deepest bank reached, so an
        /// over-long path gives a partial descent rather than null. An empty Tree returns Prime
        /// itself.
        /// </summary>
        CipeBank GetBank()
        {
            if (Prime == null)
            { return null; }
            if (Tree == null)
            { return null; }

            CipeBank ncb = Prime;
            BankTraser BT = new BankTraser(ncb);

            foreach (var item in Tree)
            {
                CipeBank next = BT.GetNextBank(item);
                if (next == null)
                { break; }

                ncb = next;
            }
            return ncb;
        }
    }

    /// <summary>
    /// Path of child indices, one entry per depth level, starting from the root bank.
    /// </summary>
    class TreeData : List<int>
    {
        internal TreeData()
        { }

        internal TreeData(List<int> list)
        {
            this.AddRange(list);
        }

        internal List<int> GetList()
        {
            return this.ToList();
        }

        /// <summary>
        /// Sets the index at depth row and drops every deeper level. For [3,1,4], SetTree(1,7)
        /// removes two entries and gives [3,7]. A row equal to Count appends, so SetTree(3,7) gives
        /// [3,1,4,7]. A negative row or one greater than Count clears the whole path.
        /// </summary>
        internal void SetTree(int row, int index)
        {
            if (-1 < row && row < Count+1)
            {
                if (row < Count)
                {
                    this.RemoveRange(row, Count-row);
                }

                Add(index);
                return;
            }

            if (row < 0)
            {
                Clear();
                return;
            }

            Clear();
        }

        /// <summary>
        /// Display form: "-" for an empty path, otherwise the numbers joined with " &gt;&gt; ".
        /// </summary>
        internal string GetTreeString()
        {
            if (Count < 1)
            { return "-"; }

            return DalnoBex.MyNumText.NumberJoin(this, " >> ");
        }

        /// <summary>
        /// Comma-joined form, written under RouteT by BsSvldUnit and parsed back there with
        /// SplitNumeric.
        /// </summary>
        internal string GetSaveString()
        {
            if (Count < 1)
            { return ""; }

            return DalnoBex.MyNumText.NumberJoin(this, ",");
        }

        internal bool IsEmpty
        {
            get { return Count == 0; }
        }

        /// <summary>
        /// The list is cleared before copying, so passing this instance itself leaves it empty.
        /// </summary>
        internal void Copy(List<int> dog)
        {
            Clear();
            AddRange(dog);
        }

        internal void Reset()
        {
            this.Clear();
        }
    }

    /// <summary>
    /// Ordered list of SelectData tied to one control. A parallel array of slot rectangles is
    /// painted on that control, and Active marks one slot.
    /// </summary>
    class SelectStock
    {
        #region Rectドラッグ
        /// <summary>
        /// The add, remove and replace methods call RectsReload, keeping Rects the same length as
        /// List. Editing List directly skips that.
        /// </summary>
        internal List<SelectData> List = new List<SelectData>();

        internal Rectangle[] Rects = new Rectangle[0];
        internal MyIndex Active = new MyIndex();

        Control Cont;

        #region セットアップ
        internal void SetSelect(CipeBank bank,List<int> list,string p)
        {
            SelectData sd = new SelectData(bank, new TreeData(list));
            sd.Path = p;
            SetSelect(sd);
        }

        internal void SetSelect(SelectData s)
        {
            // SelectData does not override Equals, so this is a reference check. Each object can
            // appear in a stock at most once.
            if(List.Contains(s))
            { throw new Exception(); }

            List.Add(s);
            RectsReload();
        }

        /// <summary>
        /// Replaces the whole list, as file loading does. Duplicates are not checked on this path.
        /// </summary>
        internal void AllConvert(List<SelectData> list)
        {
            this.List.Clear();
            this.List.AddRange(list);
            RectsReload();
        }

        internal void RemoveSelect(SelectData s)
        {
            if(!List.Contains(s))
            { throw new Exception(); }

            List.Remove(s);
            RectsReload();
        }

        /// <summary>
        /// Resizes Rects to List.Count and keeps the leading entries. For example, 3 rects and a
        /// list grown to 4 copy 3 and leave the new slot empty. Every slot is laid out again on the
        /// next paint.
        /// </summary>
        internal void RectsReload()
        {
            Rectangle[] rs = new Rectangle[List.Count];
            Array.Copy(Rects,rs,Math.Min(Rects.Length, rs.Length));
            Rects = rs;
        }

        /// <summary>
        /// Returns null when Extend_Once.IndexContains rejects the active index, for example after
        /// a removal shortened the list.
        /// </summary>
        internal SelectData GetActive()
        {
            int active = Active.Get();
            if (Extend_Once.IndexContains(List, active))
            {
                return List[active];
            }

            return null;
        }

        internal void SetControl(Control c)
        {
            Cont = c;
            Cont.AllowDrop = true;
            Cont.Paint += Cont_Paint;
        }

        internal bool CheckControl(Control c)
        {
            // Throws if SetControl has not been called yet.
            if (Cont == null)
            { throw new Exception(); }
            return Cont == c;
        }

        internal bool CheckContain(SelectData s)
        {
            if (s == null)
            { throw new Exception(); }
            return List.Contains(s);
        }
        #endregion

        /// <summary>
        /// Nothing is drawn for an empty stock. Slots are laid out from the control's drawing
        /// rectangle on every paint, so a resize reflows them.
        /// </summary>
        void Cont_Paint(object sender, PaintEventArgs e)
        {
            Rectangle[] rs = Rects;
            if (rs.Length == 0)
            { return; }

            Graphics g = e.Graphics;
            Rectangle dg = Cont.GetDrawRect();
            RectsSetting(dg, rs);
            RectsDraw(g, rs);
        }

        /// <summary>
        /// Slots run left to right from a 10-pixel margin, each 30 high. Each width is the inner
        /// width shared equally, capped at 40. For width 200 and 4 items, (200-20)/4=45 becomes 40,
        /// giving x=10, 50, 90 and 130. The empty-stock check in Cont_Paint keeps rects.Length from
        /// being zero here.
        /// </summary>
        void RectsSetting(Rectangle rg, Rectangle[] rects)
        {
            int sw = 10;
            int sh = 10;
            int ch = 30;
            int cw = (rg.Width - sw*2) /  rects.Length;
            cw = Math.Min(cw, 40);

            for (int i = 0; i < rects.Length; i++)
            {
                rects[i] = new Rectangle(
                    sw + (i * cw), sh, cw, ch);
            }
        }

        void RectsDraw(Graphics g, Rectangle[] rects)
        {
            int active = Active.Get();

            for (int i = 0; i < rects.Length; i++)
            {
                Rectangle r = rects[i];
                // The active slot is filled first so its number and border are drawn on top of the
                // fill.
                if (i == active)
                {
                    g.FillRectangle(DrawToolS.PaleRed, r);
                }
                g.DrawString(i.ToString(), DrawTool.Font10, DrawTool.BlackBrush, r);
                g.DrawRectangle(DrawTool.Pen, r);
            }
        }
        #endregion
    }

    /// <summary>
    /// Drag payload that pairs the dragged item with the stock it came from.
    /// </summary>
    class SelectDragWrap
    {
        internal SelectData Select{get;set;}
        internal SelectStock Prime { get; set; }

        internal SelectDragWrap(SelectData s, SelectStock p)
        {
            Select = s;
            Prime = p;
        }

        internal bool DoubleCheck(SelectStock after)
        {
            return Prime == after;
        }
        /// <summary>
        /// Removes the item from the source stock, then appends it to the end of the target stock.
        /// Both stocks resize their slot arrays.
        /// </summary>
        internal void RemoveAndSet(SelectStock after)
        {
            Prime.RemoveSelect(Select);
            after.SetSelect(Select);
        }
    }
    #endregion
}

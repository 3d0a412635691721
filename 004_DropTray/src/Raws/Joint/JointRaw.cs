/*
 * Lays its children either side by side along the frame axis, when SideJoin is true, or stacked as
 * rows; layout, hit testing, key handling and data collection each branch on that flag.
 * ContenterSet places this bar, then its children, then its move rect. GetOperateRaw and KeyDown
 * use MapSearch to turn a point into a child index before handing work down. DataCollect puts the
 * subclass's side or row data between marker entries in the bank.
 */
using System;
using System.Collections.Generic;
using DropTray.Rawser.Analyze;
using DropTray.Rawser;
using DropTray.Freeze;
using DropTray.Act;
using System.Drawing;
using System.Windows.Forms;

namespace DropTray.Raws.Joint
{
	abstract class JointRaw : JointPrime
	{

		/// <summary>
		/// This flag drives both straight flags: side joins add up lengths, and row joins add up
		/// row counts.
		/// </summary>
		public virtual bool SideJoin { get { return true; } }

		protected override bool IsLenStraight { get { return SideJoin; } }
		protected override bool IsRowCountStraight { get { return !SideJoin; } }


		public override bool Open
		{

			get
			{
				// The parent's state wins when IsParentOpenUse is set; next comes the stored flag
				// if the bar is Openable; otherwise only a JointRaw_Row reads as open.
				if (IsParentOpenUse) return GetParent_Open();
				if (Openable) return open;

				if (this is JointRaw_Row) return true;

				return false;
			}

			set
			{
				// The parent is updated first when this bar follows it. Opening then deselects
				// this bar, and closing deselects each direct child.
				if (IsParentOpenUse && Parent != null) Parent.Open = value;
				if (Openable)
				{
					open = value;
					if (value) Selected = false;
					else
					{
						foreach (RawBar bar in JoinRaws) bar.Selected = false;
					}
				}
			}

		}

		protected bool open = true;

		public override List<RawBar> GetCrossRaws(int row, RawSearchInfo info)
		{
			List<RawBar> result = new List<RawBar>();
			List<RawBar> view = info.VirtualFull ? FullRaws : ViewRaws;
			// In a side join every child crosses the row, and a table line instead gathers from
			// inside each child, which must be a JointRaw or the call throws. In a row join only
			// the single child that RawSrch.Row finds for the row is returned.
			if (SideJoin)
			{
				foreach (RawBar bar in view)
				{
					if (IsTableLine)
					{
						JointRaw js = bar as JointRaw;
						if (!(bar is JointRaw)) throw new Exception();
						RawSearchInfo inf = js.RSInfo(info.VirtualFull);
						result.AddRange(bar.GetCrossRaws(row, inf));
					}
					else result.Add(bar);
				}
			}
			else
			{
				int netIndex;
				int ind = RawSrch.Row(view, row, true, out netIndex);
				RawBar bar = view[ind];
				result.Add(bar);
			}
			return result;
		}


		///================================================================================================
		///=================================================================================================
		public override void ContenterSet(PointF draw, Size hole, Size sp, PointF zoom, int frame)
		{
			int ThisHeight = OldThisHeight(sp.Height);
			base.ContenterSet(draw, new Size(hole.Width, ThisHeight), sp, zoom, frame);

			Rectangle map = ContRect;
			// Grows the content rect by half a scaled cell on each side; for example, sp 10×20 at
			// zoom 1 adds 5 on the left and right and 10 on the top and bottom.
			map.Inflate((int)(sp.Width * zoom.X / 2f), (int)(sp.Height * zoom.Y / 2f));
			CoverRect = map;

			_Set_ChildConts(draw, hole, sp, zoom, frame, ViewRaws, SideJoin);

			_Set_MoveRects(draw, hole, sp, zoom, frame);
		}
		/// <summary>
		/// Side children all share the draw point and width, and the start frame moves on by each
		/// child's Len, so children of Len 3 and 4 start at 0 and 3. Row children start at start
		/// plus their own PreFrame, and each one moves y down by (height + sp.Height) × zoom.Y, for
		/// example (40 + 20) × 0.5 = 30.
		/// </summary>
		protected virtual void _Set_ChildConts(PointF draw, Size hole, Size sp, PointF zoom, int start, List<RawBar> raws, bool side)
		{
			float x = draw.X;
			float y = draw.Y;
			int w = hole.Width;
			foreach (RawBar bar in raws)
			{

				if (side)
				{
					bar.ContenterSet(draw, w, sp, zoom, start);
					start += bar.Len;
				}
				else
				{
					PointF p = new PointF(x, y);
					bar.ContenterSet(p, w, sp, zoom, start + bar.PreFrame);
					y += (bar.OldThisHeight(sp.Height) + sp.Height) * zoom.Y;
				}
			}
		}
		protected void _Set_MoveRects(PointF draw, Size hole, Size sp, PointF zoom, int zero)
		{
			if (Freeze.MoveRects.IsMoveDraw(this))
			{
				// The move rect begins one frame before the first frame.
				int st = zero - 1;
				var move = Freeze.SetRect.GetContRectData(draw.X, draw.Y, hole.Width, hole.Height, sp.Width, zoom, st, 1);
				MoveRect = move;
			}
			else MoveRect = Rectangle.Empty;
		}
		//============================================================
		//
		// Draw
		//
		// ===========================================================
		public override void ContentDraw(Graphics g, Rectangle map, Size sp)
		{
			foreach (RawBar bar in ViewRaws)
			{
				bar.ContentDraw(g, map, sp);
			}
		}
		protected void _Draw_ChildConts(Graphics g, Rectangle map, byte alpha)
		{
			foreach (RawBar row in ViewRaws)
			{
				// CompoLine children draw themselves with a fixed 10×10 cell; the others are drawn
				// by CCDraw.CubeDraw in black at the given alpha.
				if (row is CompoLine)
				{
					row.ContentDraw(g, map, new Size(10, 10));
					continue;
				}
				CCDraw.CubeDraw(g, row.ContRect, row, Color.Black, alpha);
			}
		}

		//=======================================================
		public override RawBar GetOperateRaw(MapPoint p)
		{

			// A content hit goes to the child under the point, or to this bar when IsChildOperate
			// is false. In a row join the frame is first shifted by the child's PreFrame into the
			// child's own frame. A head hit stays on this bar in a side join and goes to the row's
			// child in a row join. A top hit returns this bar only for freeze items, and anything
			// else gives null.
			if (p.Map == MapName.Content)
			{
				RawSearchInfo info = RSInfo(false, this is MainTray, true);
				MapPoint ind = MapSearch(new Point(p.Frame, p.Row), info);
				if (SideJoin)
				{
					if (ind.SideIn)
					{
						if (IsChildOperate)
						{
							return ViewRaws[ind.SideIndex].GetOperateRaw(ind);
						}
						else return this;
					}
					return null;
				}

				if (ind.RowIn)
				{
					RawBar b = ViewRaws[ind.RowIndex];
					ind.Frame -= b.PreFrame;
					return b.GetOperateRaw(ind);
				}
				return null;
			}
			else if (p.Map == MapName.Head)
			{
				if (SideJoin) return this;

				RawSearchInfo info = RSInfo(false, this is MainTray, true);
				MapPoint ind = MapSearch(new Point(p.Frame, p.Row), info);
				ind.Map = MapName.Head;
				return ViewRaws[ind.RowIndex].GetOperateRaw(ind);

			}
			else if (p.Map == MapName.Top)
			{
				if (RawPrime.IsFreezeItem(this)) return this;
			}

			return null;
		}

		/// <summary>
		/// Searches along the axis children are laid on (X for side, Y for row) and carries the
		/// other coordinate into the result.
		/// </summary>
		protected virtual MapPoint MapSearch(Point p, RawSearchInfo info)
		{

			int d0, d1;
			if (SideJoin)
			{
				d0 = p.X;
				d1 = p.Y;
			}
			else
			{
				d0 = p.Y;
				d1 = p.X;
			}
			Point result;
			if (info.VirtualFull)
			{
				result = RawSrch.VectorSearch(FullRaws, d0, info.InSet, SideJoin);
			}
			else
			{
				result = RawSrch.VectorSearch(ViewRaws, d0, info.InSet, SideJoin);
			}

			MapPoint re = new MapPoint(MapName.Content);
			re.FromContentPoint(SideJoin, result, d1);
			return re;
		}

		public override RawSearchInfo RSInfo(bool virtualFull)
		{
			return new RawSearchInfo(SideJoin, virtualFull, IsTableLine);
		}
		protected RawSearchInfo RSInfo(bool virtualFull, bool inset, bool forOpe)
		{
			return new RawSearchInfo(SideJoin, virtualFull, IsTableLine) { InSet = inset, ForOperate = forOpe };
		}


		int pFrame;
		public override int PreFrame
		{
			get
			{
				return pFrame;
			}
			set
			{
				// Setting PreFrame raises the change event, because the offset moves where this
				// child ends inside a non-straight parent's Len.
				pFrame = value;
				LenHeightChange(this);
			}
		}

		int hFrame;
		public override int HFrame
		{
			get
			{
				// The stored value is kept but reads as 0 unless IsParentFreeLine is set.
				if (IsParentFreeLine)
				{
					return hFrame;
				}
				else return 0;
			}
			set
			{
				hFrame = value;
			}
		}
		//======================================================================================================
		public override void KeyDown(Point p, KeyEventArgs e)
		{
			RawSearchInfo info = RSInfo(false, false, true);
			MapPoint mp = MapSearch(p, info);
			int ind = mp.GetIndex(SideJoin);

			// A key goes to the deeper bar when the child under the point passes operation down.
			// Otherwise numeric keys run first and plus or minus change the child's length. Delete
			// removes the child and Insert adds a default bar at its index, both only in side
			// joins.
			if (mp.SideOrRowIn(SideJoin))
			{
				RawBar b = ViewRaws[ind];
				if (!SideJoin) mp.Frame -= b.PreFrame;
				RawBar rw = b.GetOperateRaw(mp);
				if (b != rw) b.KeyDown(mp.ToPoint, e);
				else
				{
					if (IceKey.KeyMain.NumkeyCheckAndRun(e.KeyCode, b)) return;
					switch (e.KeyCode)
					{
						case Keys.Oemplus: ActRigger.LenChange(b, true); break;
						case Keys.OemMinus: ActRigger.LenChange(b, false); break;
						case Keys.Delete:
							if (!SideJoin) break;
							IceAction.RemoveRaw(this, JoinRaws[ind]);
							break;
						case Keys.Insert:
							if (SideJoin) ActRigger.DefaultInsert(this, ind);
							break;
					}
				}
			}
			else
			{
				// Insert past the last child of a side join appends a default bar at the end.
				if (SideJoin && e.KeyCode == Keys.Insert && mp.SideOver)
				{
					ind = JoinRaws.Count;
					ActRigger.DefaultInsert(this, ind);
				}
			}
		}
		//===================================================
		//データ収集
		//===================================================
		public override void DataCollect(int f, int row, List<IceDatas.IceData> Bank, IceDatas.IceImage Data, CollectMode mode)
		{
			if (!Visible) return;
			// Only a visible bar at a frame from 0 to Len-1 produces data.
			if (f < 0 || Len <= f) return;

			// SetUnder and SetViewTop mark where the children's data begins and ends in the bank.
			Bank.Add(new IceDatas.SetUnder());

			if (SideJoin) DataCollect_Side(f, row, Bank, mode);
			else DataCollect_Row(f, row, Bank, mode);

			Bank.Add(new IceDatas.SetViewTop());

			if (__IsAddPos(mode))
			{
				if (pos.IsNotD) Bank.Add(new IceDatas.PosData(pos));
				if (__IsOTPos()) Bank.Add(new IceDatas.PosData(ViewSet.OverTopPos));
			}
		}
		bool __IsAddPos(CollectMode mode)
		{
			// Cross gathering always adds positions when IsCrossGetAddPos is set; otherwise
			// NotLinePos suppresses them.
			if (IsCrossGetAddPos && mode.CrossGet) return true;
			if (mode.NotLinePos) return false;
			return true;
		}
		bool __IsOTPos()
		{
			// The over-top position is added only for a bar that has a view set and a parent, is
			// not IceForm.MyRaw, and has that position set.
			if (ViewSet == null) return false;
			if (Parent == null) return false;
			if (this == IceForm.MyRaw) return false;
			if (ViewSet.OverTopPos.IsNotD) return true;
			return false;
		}
		/// <summary>
		/// Empty here; subclasses supply the side or row data.
		/// </summary>
		protected virtual void DataCollect_Side(int f, int row, List<IceDatas.IceData> Bank, CollectMode mode) { }
		protected virtual void DataCollect_Row(int f, int row, List<IceDatas.IceData> Bank, CollectMode mode) { }
	}
}

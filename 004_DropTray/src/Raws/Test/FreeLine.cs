/*
 * Places JointRaw children freely on a grid of frames and rows, each at its PreFrame and HFrame,
 * or end to end in row 0 when line mode is on. SearchRelative turns a grid point into a point
 * relative to one child, and hit testing, menus and data collection use it to reach the child
 * under the point. Head cells go beside each child where no earlier child sits, and _DubblingCheck
 * moves children to rows where they do not overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DropTray.Datas;
using DropTray.Files;
using DropTray.Freeze;
using DropTray.Raws.Joint;
using IceDatas;
using DropTray.Rawser;
using DropTray.Raws.OldLines;

namespace DropTray.Raws.Test {
	class FreeLine : JointPrime {
		private Boolean LineModeOn = false;

		public override string HeadName { get { return "Free"; } }

		private int _GetRowHeight(int row) {
			var max = RowCount;
			if (row == max - 1)
				return 20;
			return 30;
		}
		/// <summary>
		/// Pixel offset of a row: the heights plus spacing of all rows above it, up to RowCount.
		/// With 3 rows and space 5, row 2 gives 70 and row 3 gives 95.
		/// </summary>
		private int _GetOverRowHeight(int row, int space) {
			var answer = 0;
			var max = RowCount;
			for (var i = 0; i < row && i < max; i++) {
				answer += _GetRowHeight(i) + space;
			}
			return answer;
		}
		/// <summary>
		/// Children are tried in JoinRaws order, and the first whose head or content holds the
		/// point wins. A Top hit counts only while this line is the freeze item.
		/// </summary>
		public override RawBar GetOperateRaw(MapPoint p) {
			if (p.Map == MapName.Content) {
				foreach (var rw in JoinRaws) {
					var map = SearchRelative(rw, p.Frame, p.Row);
					if (map.Map == MapName.Head)
						return rw;
					if (map.Map == MapName.Content)
						return rw.GetOperateRaw(map);
				}
			} else {
				if (p.Map == MapName.Head)
					return this;
				if (p.Map == MapName.Top) {
					if (RawPrime.IsFreezeItem(this))
						return this;
				}
			}
			return null;
		}
		public FreeLine() { }
		/// <summary>
		/// Accepts only the string debug, which builds one NewLine at frame 3, row 1.
		/// </summary>
		public FreeLine(String st) {
			if (st != "debug")
				throw new Exception();
			var aa = new NewLine();
			aa.PreFrame = 3;
			aa.HFrame = 1;
			AddJoinn(aa);
		}
		protected override Boolean RawCheck(RawBar rw) {
			if (rw is JointRaw)
				return true;
			return false;
		}
		/// <summary>
		/// A child's frame is its X, and its pixel Y is the zoomed height of the rows above its Y.
		/// The head rect uses the cell from ToDataHeadRect and that row's height. MoveRect follows
		/// the head only while the move system is on.
		/// </summary>
		public override void ContenterSet(PointF draw, Size hole, Size sp, PointF zoom, int frame) {
			var overHeight = OldThisHeight(sp.Height);
			base.ContenterSet(draw, new Size(hole.Width, overHeight), sp, zoom, frame);
			var rect = ContRect;
			rect.Inflate((int)(sp.Width * zoom.X / 2), (int)(sp.Height * zoom.Y / 2));
			CoverRect = rect;
			foreach (var rw in ViewRaws) {
				var x = GetXYPoint(rw, Para.X);
				var y = GetXYPoint(rw, Para.Y);
				var overrow = _GetOverRowHeight(y, sp.Height);
				var add = overrow * zoom.Y;
				var pos = new PointF(draw.X, draw.Y + add);
				rw.ContenterSet(pos, hole, sp, zoom, x);
				var hr = ToDataHeadRect(rw);
				overrow = _GetOverRowHeight(hr.Y, sp.Height);
				add = overrow * zoom.Y;
				pos = new PointF(draw.X, draw.Y + add);
				var height = _GetRowHeight(hr.Y);
				rw.HeadRect = SetRect.GetContRectData(pos.X, pos.Y, hole.Width, height, sp.Width, zoom, hr.X, (int)hr.Width);
				var work = rw as JointRaw;
				if (work != null) {
					if (IceForm.MoveSystemOn)
						work.MoveRect = work.HeadRect;
					else
						work.MoveRect = Rectangle.Empty;
				}
			}
		}
		public override void ContentDraw(Graphics g, Rectangle map, Size sp) {
			foreach (var rw in ViewRaws) {
				DrawRect.OneHead(g, rw.HeadRect, rw);
				rw.ContentDraw(g, map, sp);
			}
			g.DrawRectangle(DrawToolI.FreeCoverPen, CoverRect);
		}
		public override void ContMenusAdd(ContextMenuStrip cms, Point p, MenuOption mode) {
			foreach (var rw in ViewRaws) {
				var im = SearchRelative(rw, p.X, p.Y);
				if (im.Map == MapName.Head) {
					rw.HeadMenusAdd(cms, 0, mode);
					return;
				}
				if (im.Map == MapName.Content) {
					rw.ContMenusAdd(cms, im.ToPoint, mode);
					return;
				}
			}
		}
		/// <summary>
		/// Collected data is bracketed by SetUnder and SetViewTop. On the normal path only children
		/// whose content holds the point collect, at their relative frame and row.
		/// </summary>
		public override void DataCollect(int f, int row, List<IceData> Bank, IceImage Data, CollectMode mode) {
			Bank.Add(new SetUnder());
			if (mode.AllGet) {
				__AllGet_Free(f, Bank, mode);
			} else {
				foreach (var rw in ViewRaws) {
					var im = SearchRelative(rw, f, row);
					if (im.Map == MapName.Content)
						rw.DataCollect(im.Frame, im.Row, Bank, Data, mode);
				}
			}
			Bank.Add(new SetViewTop());
		}
		/// <summary>
		/// Does nothing when AllGetBlock is set. Children are visited last to first in row 0, and
		/// each collects with no image when the frame falls inside its length.
		/// </summary>
		private void __AllGet_Free(int f, List<IceData> Bank, CollectMode mode) {
			if (mode.AllGetBlock)
				return;
			mode.AllGet = true;
			var work = FullRaws;
			for (var i = 0; i < work.Count; i++) {
				var index = (work.Count - 1) - i;
				var rw = work[index];
				var im = SearchRelative(rw, f, 0);
				if (im.SideIn) {
					rw.DataCollect(im.Frame, 0, Bank, null, mode);
				}
			}
		}
		/// <summary>重複チェック用</summary> 
		public void _DubblingCheck() {
			var Ary = JoinRaws
				.Where(rw => rw is JointRaw)
				.Select(rw => (JointRaw)rw)
				.ToList();
			var rects = new Rectangle[Ary.Count];
			// Compares only against rects already placed, since the first still-empty slot ends
			// the scan.
			Predicate<Rectangle> RectCheck = r => {
				foreach (var re in rects) {
					if (re == Rectangle.Empty)
						return true;
					if (re.IntersectsWith(r))
						return false;
				}
				return true;
			};
			// Probes rows from the current Y down to 0, then rising from Y+1: for Y=2 it tries 2,
			// 1, 0, 3, 4 and so on. It stops at the first row clear of the children already
			// placed, and that row becomes HFrame.
			for (var i = 0; i < Ary.Count; i++) {
				var rw = Ary[i];
				var rect = ToDataRect(rw);
				var SaveHeight = rect.Y;
				var read = 0;
				while (true) {
					var target = SaveHeight - read;
					if (target < 0)
						target = SaveHeight - target;
					rect.Y = target;
					if (RectCheck(rect))
						break;
					read++;
				}
				rects[i] = rect;
				rw.HFrame = rect.Y;
			}
			LenHeightChange(this);
		}
		/// <summary>
		/// In line mode, X is the total Len of the earlier children (lengths 4 and 6 put the third
		/// child at 10) and Y is 0. Otherwise a JointRaw gives PreFrame and HFrame, and any other
		/// item gives 0.
		/// </summary>
		protected override int GetXYPoint(RawBar rw, Para para) {
			if (LineModeOn) {
				if (para == Para.X) {
					var work = 0;
					var index = JoinRaws.FindIndex(r => r == rw);
					for (var i = 0; i < index; i++) {
						work += JoinRaws[i].Len;
					}
					return work;
				} else if (para == Para.Y) {
					return 0;
				} else {
					throw new Exception();
				}
			} else {
				var joint = rw as JointRaw;
				if (joint != null) {
					if (para == Para.X)
						return joint.PreFrame;
					if (para == Para.Y)
						return joint.HFrame;
				}
			}
			return 0;
		}
		/// <summary> 枠全体から見たその要素の相対位置を返します
		/// 背景 とその左右色付き枠を検査対象にしています</summary>
		protected MapPoint SearchRelative(RawBar rw, int x, int y) {
			var im = new MapPoint(MapName.None);
			var pX = GetXYPoint(rw, Para.X);
			var pY = GetXYPoint(rw, Para.Y);
			int row, f;
			f = x - pX;
			row = y - pY;
			var len = rw.Len;
			var rown = rw.RowCount;
			// Content needs both the relative frame and the relative row inside the child, as
			// SetSideIn judges against its Len and RowCount. Otherwise a point on the head cell
			// gives Head, else None. Frame and Row are set in every case.
			im.SetSideIn(f, len, true);
			im.SetSideIn(row, rown, false);
			if (im.IsSideAndRowIn) {
				im.Map = MapName.Content;
			} else {
				var head = ToDataHeadRect(rw);
				var t = new Rectangle(x, y, 1, 1);
				if (head.IntersectsWith(t))
					im.Map = MapName.Head;
			}
			im.Frame = f;
			im.Row = row;
			return im;
		}
		Rectangle ToDataRect(RawBar rw) {
			var x = GetXYPoint(rw, Para.X);
			var y = GetXYPoint(rw, Para.Y);
			var w = rw.Len;
			var h = rw.RowCount;
			return new Rectangle(x, y, w, h);

		}
		/// <summary>
		/// Tries the cell left of the child's start, then the row below, then the row above, and
		/// keeps the first that meets none of the children ordered before it.
		/// </summary>
		Rectangle ToDataHeadRect(RawBar target) {
			var ary = GetPreReadRaws();
			var index = ary.FindIndex(r => r == target);
			var rects = new Rectangle[index];
			Predicate<Rectangle> RectCheck = r => {
				foreach (var re in rects) {
					if (re == Rectangle.Empty)
						return true;
					if (re.IntersectsWith(r))
						return false;
				}
				return true;
			};
			for (var i = 0; i < index; i++) {
				var rw = ary[i];
				var r = ToDataRect(rw);
				rects[i] = r;
			}
			var x = GetXYPoint(target, Para.X);
			var y = GetXYPoint(target, Para.Y);
			for (var i = 0; i < 100; i++) {
				var rect = __ToDataHeadRect(i, x, y);
				if (RectCheck(rect))
					return rect;
			}
			throw new Exception();
		}
		private Rectangle __ToDataHeadRect(int pattern, int x, int y, int w = 1) {
			switch (pattern) {
				case 0:
					return new Rectangle(x - w, y, w, 1);
				case 1:
					return new Rectangle(x, y + 1, w, 1);
				case 2:
					return new Rectangle(x, y - 1, w, 1);
				default:
					return Rectangle.Empty;
			}
		}
		protected override List<RawBar> GetPreReadRaws() {
			return JoinRaws.OrderBy(rw => {
				var x = GetXYPoint(rw, Para.X);
				var y = GetXYPoint(rw, Para.Y);
				// X outweighs Y while Y is under 50: (2,1) gives 101 and sorts before (3,0) at
				// 150.
				return (x * 50) + y;
			}).ToList();
		}
	}
}

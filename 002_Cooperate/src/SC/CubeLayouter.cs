/*
 * Computes positions and sizes for the cubes and line headers of a page (Start) and for the
 * reference lines on a second panel (RefLayout). Start first walks the open tree to give each cube
 * a column PointIndex and to count columns and rows. MyPointGenerator then turns those counts into
 * column X edges and row Y tops held in MyLens. Top cubes take the main row, and each open cube's
 * sub-line goes one row lower, with its header aligned to that cube's column. The scans write
 * PointIndex, and the setting passes read it, so the scans must run first.
 */
using System;
using System.Collections.Generic;

namespace Cooperate.SC
{
	internal class CubeLayouter
	{
		private ScPage Sc;
		private ScSecond Sd;
		private List<SetCube> TopCubes;
		private List<CubeLineCC> RefLines;
		internal CubeLayouter(ScPage sc, ScSecond sd)
		{
			Sc = sc;
			TopCubes = sc.Data.Cubes;
			Sd = sd;
			RefLines = sc.Data.LinesS;
		}
		internal void Start()
		{
			var PG = new MyPointGenerator(Sc);
			var lns = new MyLens();
			// maxP is the column count: a closed cube takes one column, and an open cube takes as
			// many as its sub-line needs, at least one. maxR is the depth minus one, which is the
			// number of sub-line rows.
			var maxP = LinesScan(TopCubes, 0);
			var maxR = LinesScan_Row(TopCubes)-1;
			Layout_Top(PG, lns, maxP);
			Layout_Lines(PG, lns, maxR);
		}
		private void Layout_Top(MyPointGenerator PG, MyLens lns, int count)
		{
			if (count == 0)
				return;
			//横幅に基づいて長さを設定
			PG.SetWidthParams(lns, count);

			//キューブの設定
			var lp = lns.Xs.Length - 1;
			CubesSetting(TopCubes, lns, lns.mainH, lp);
		}
		private void Layout_Lines(MyPointGenerator PG, MyLens lns, int count)
		{
			if (count == 0)
				return;
			//縦幅に基づいて長さを設定
			PG.SetHeightParams(lns, count);

			//キューブの設定
			var lp = lns.Xs.Length - 1;
			LinesCubesSet(TopCubes, lns, lp, 0);
		}
		/// <summary>
		/// Example: top cubes A and B, where B is open with three cubes. A gets 0, B gets 1, B's
		/// cubes get 1, 2 and 3, and the result is 4.
		/// </summary>
		private int LinesScan(List<SetCube> cubes, int start)
		{
			var count = 0;
			for (var i = 0; i < cubes.Count; i++)
			{
				var cb = cubes[i];
				var nowP = start + count;
				cb.PointIndex = nowP;
				var ln = GetTiadLine(cb);
				if (ln != null)
				{
					var cbs = ln.Cubes;
					var num = LinesScan(cbs, nowP);
					if (1 < num)
						count += num - 1;
				}
				count++;
			}
			return count;
		}
		/// <summary>
		/// Depth of the open tree, counting the top row as 1. An open cube whose sub-line is empty
		/// still adds a row.
		/// </summary>
		private int LinesScan_Row(List<SetCube> cubes)
		{
			var max = 1;
			for (var i = 0; i < cubes.Count; i++)
			{
				var c = cubes[i];
				var l = GetTiadLine(c);
				if (l == null)
					continue;

				var cs = l.Cubes;
				var num = LinesScan_Row(cs) + 1;
				if (max < num)
					max = num;
			}
			return max;
		}
		/// <summary>
		/// Walks right to left so that lastPoint is the column of the cube to the right, which
		/// bounds each width. Sub-line cubes are bounded by that neighbour's column, and lns.y is
		/// set for the row before CubesSetting reads it.
		/// </summary>
		private void LinesCubesSet(List<SetCube> cubes, MyLens lns, int lastPoint, int row)
		{
			for (var i = 0; i < cubes.Count; i++)
			{
				var k = cubes.Count - 1 - i;
				var cb = cubes[k];
				var ln = GetTiadLine(cb);
				if (ln != null)
				{
					var cs = ln.Cubes;
					lns.y = lns.Ys[row];

					//キューブの設定
					CubesSetting(cs, lns, lns.oneHeight, lastPoint);

					//ヘッドの設定
					var lnPointIndex = cb.PointIndex;
					LineHeadSet(ln, lns, lnPointIndex);

					LinesCubesSet(cs, lns, lastPoint, row + 1);
				}
				lastPoint = cb.PointIndex;
			}
		}
		/// <summary>
		/// The header sits spH above the row top. It spans 55% of a column width and 60% of a row
		/// height plus the gap, so oneLen 65 gives width 35.
		/// </summary>
		private void LineHeadSet(CubeLineCC ln, MyLens lns, int pi)
		{
			var hd = ln.Head;
			var sp = lns.spH;
			hd.Top = lns.y - sp;
			hd.Left = lns.Xs[pi];
			hd.Width = (int)(lns.oneLen * 0.55f);
			hd.Height = (int)(lns.oneHeight * 0.6f) + sp;
		}
		/// <summary>
		/// Works right to left. A cube's width runs from its own X edge to the next cube's edge
		/// minus the gap spW. With Xs 40 and 108 and spW 3, the cube at index 0 is 65 wide.
		/// </summary>
		private void CubesSetting(List<SetCube> cubes, MyLens lns, int h, int lastPoint)
		{
			for (var i = 0; i < cubes.Count; i++)
			{
				var k = cubes.Count - 1 - i;
				var cube = cubes[k];
				cube.Top = lns.y;
				cube.Left = lns.Xs[cube.PointIndex];
				cube.Width = lns.Xs[lastPoint] - lns.Xs[cube.PointIndex] - lns.spW;
				cube.Height = h;
				lastPoint = cube.PointIndex;
			}
		}
		/// <summary>
		/// Closed cubes and cubes without a bank return no line, and nothing below them is laid
		/// out.
		/// </summary>
		private CubeLineCC GetTiadLine(SetCube cb)
		{
			if (cb.Open)
				return CubeSearch.SearchBankHaving(cb, Sc.Data);
			return null;
		}
		internal void RefLayout()
		{
			if (RefLines.Count == 0)
				return;

			var PG = new MyPointGenerator(Sd);
			var lns = new MyLens();

			RefPrepare(PG, lns);
			RefScan(PG, lns);
			RefSet(PG, lns);
		}
		/// <summary>
		/// Columns are sized for the longest line (at least 1) and rows for the number of lines.
		/// The Ys are then shifted so the first row starts at 0.
		/// </summary>
		private void RefPrepare(MyPointGenerator PG, MyLens lns)
		{
			var t = RefLines.Count;
			var o = 1;
			foreach (var l in RefLines)
			{
				var ot = l.Cubes.Count;
				if (o < ot)
					o = ot;
			}
			PG.SetWidthParams(lns, o);
			PG.SetHeightParams(lns, t);
			PG.YsZero(lns.Ys);
		}
		private void RefScan(MyPointGenerator PG, MyLens lns)
		{
			for (var y = 0; y < RefLines.Count; y++)
			{
				var ln = RefLines[y];
				var cubes = ln.Cubes;
				for (var x = 0; x < cubes.Count; x++)
				{
					var cb = cubes[x];
					cb.PointIndex = x;
				}
			}
		}
		private void RefSet(MyPointGenerator PG, MyLens lns)
		{
			for (var j = 0; j < RefLines.Count; j++)
			{
				var chk = RefLines[j];
				var y = lns.Ys[j];
				var hd = chk.Head;
				hd.Top = y;
				hd.Left = 0;
				hd.Width = PG.topH;
				hd.Height = lns.oneHeight;
				var cb = chk.Cubes;
				// Passing Count as the end edge makes the last cube stretch to Xs[Count].
				var lp = cb.Count;
				if (lp != 0)
				{
					lns.y = y;
					CubesSetting(cb, lns, lns.oneHeight, lp);
				}
			}
		}
		/// <summary>
		/// Scratch values shared through one layout pass. y is overwritten for each row and read by
		/// CubesSetting and LineHeadSet.
		/// </summary>
		private class MyLens
		{
			internal int y;
			internal int mainH;
			internal int oneLen;
			internal int oneHeight;
			internal int spW;
			internal int spH;
			internal int[] Xs;
			internal int[] Ys;
		}
		private class MyPointGenerator
		{
			//色々固定
			private int leftSpace = 5;
			private int rightSpace = 5;
			private int topSpace = 5;
			private int vOneLen = 65;
			private float vSpRatioW = 0.05F;
			private float heightRatio = 0.9F;
			private float vSpRatioH = 0.1F;

			internal int topH;
			private int topW;
			private int vOneH;
			private int contentWidth;
			/// <summary>
			/// The top cube's size sets the header band, and each row is 90% of its height.
			/// </summary>
			internal MyPointGenerator(ScPage Sc)
			{
				var o = Sc.Data.Top;
				topH = o.Height;
				topW = o.Width;
				vOneH = (int)(topH * heightRatio);
				contentWidth = Sc.Width;
			}
			/// <summary>
			/// The second panel uses fixed 35-pixel header and row sizes.
			/// </summary>
			internal MyPointGenerator(ScSecond Sd)
			{
				topH = 35;
				topW = 35;
				vOneH = 35;
				contentWidth = Sd.Width;
			}
			internal void SetWidthParams(MyLens lns,int count)
			{
				if (count < 1)
					throw new Exception();
				//構成に基づいて長さを設定
				var Xs = new int[count+1];
				var new_By = OperateCubePoints(out Xs, count);
				lns.Xs = Xs;
				// y: 上余白
				lns.y = topH - vOneH;
				// mainH: 上の高さ
				lns.mainH = vOneH;
				// oneLen: キューブの基本長
				lns.oneLen = (int)(vOneLen * new_By);
				// spW: キューブの基本余白
				lns.spW = (int)(vOneLen * vSpRatioW * new_By);
			}
			/// <summary>
			/// Columns are 65 wide with 5% gaps, and if they overflow, every edge is scaled by one
			/// rate that is at most 1. Example: topW 40, width 300 and count 4 give left 45, maxWid
			/// 250 and useWid 269, so rate ≈ 0.929 and Xs[1] = 45 + (int)(68 × 0.929) = 108.
			/// </summary>
			private float OperateCubePoints(out int[] Xs, int count)
			{
				var rate = 1F;
				var left = topW + leftSpace;
				var maxWid = contentWidth - (topW + leftSpace + rightSpace);
				var useWid = vOneLen * count + (int)(vOneLen * vSpRatioW * (count - 1));
				if (maxWid < useWid)
					rate = (float)maxWid / (float)useWid;
				Xs = new int[count+1];
				Xs[0] = left;
				for (var i = 1; i < Xs.Length; i++)
				{
					var p = vOneLen * i + (int)(vOneLen * vSpRatioW * i);
					Xs[i] = left + (int)(p * rate);
				}
				return rate;
			}
			/// <summary>
			/// Rows are vOneH tall with 10% gaps and start topSpace below the header band. For
			/// example, vOneH 36 gives Ys of top, top+39 and top+79.
			/// </summary>
			internal void SetHeightParams(MyLens lns, int count)
			{
				if (count < 1)
					throw new Exception();
				var top = topH + topSpace;
				var Ys = new int[count];
				Ys[0] = top;
				for (var j = 1; j < count; j++)
				{
					var p = vOneH * j + (int)(vOneH * vSpRatioH * j);
					Ys[j] = top + p;
				}
				lns.Ys = Ys;
				lns.oneHeight = vOneH;
				lns.spH = (int)(vOneH * vSpRatioH);
			}
			internal void YsZero(int[] Ys)
			{
				if (Ys.Length == 0)
					return;
				var f = Ys[0];
				for (var i = 0; i < Ys.Length; i++)
				{
					Ys[i] -= f;
				}
			}
		}
	}
}

using System.Collections.Generic;
using System.Drawing;
using DropTray.Rawser.Analyze;

namespace DropTray.Raws.Joint
{
	/// <summary>結合ライン上のクロス(補完)と左接続の判定、クロスフェードの比率と線描画</summary>
	static class CrossFade
	{
		/// <summary>
		/// One flag per frame of the row's cubes (GetCrossRaws), Len long: the cube is cross, left,
		/// or visible (gives an image when collected).
		/// </summary>
		public static void GetCheckLens(JointRaw_Plus jr, int row, out bool[] CrossLine, out bool[] LeftLine, out bool[] ViewLine)
		{
			int len = jr.Len;
			CrossLine = new bool[len];
			LeftLine = new bool[len];
			ViewLine = new bool[len];

			int f = 0;
			foreach (RawBar rw in jr.GetCrossRaws(row, jr.RSInfo(false)))
			{
				for (int i = 0; i < rw.Len && f < len; i++, f++)
				{
					CrossLine[f] = rw.IsCross;
					LeftLine[f] = rw.IsLeft;
					ViewLine[f] = rw.Visible;
				}
			}
		}

		/// <summary>
		/// From f, steps right (or left) past the run of set frames in line. startL is the first
		/// frame beyond the run and startPlL its distance from f; hit tells whether that frame is
		/// visible (always, when view is off). Without such a frame inside 0..len-1, startL is f,
		/// startPlL 0 and hit false.
		/// </summary>
		public static void InSideCrossCheck(bool[] line, bool[] viewLine, int f, bool right, bool view, out bool hit, out int startL, out int startPlL, int len)
		{
			int step = right ? 1 : -1;
			int i = f;
			while (0 <= i && i < len && line[i]) i += step;

			if (i < 0 || len <= i)
			{
				hit = false;
				startL = f;
				startPlL = 0;
				return;
			}
			startL = i;
			startPlL = right ? i - f : f - i;
			hit = !view || viewLine[i];
		}

		/// <summary>
		/// Alpha of one side of a cross: the distance to the other side over the whole span, so the
		/// left image fades out and the right one fades in. With center, it is taken at the middle
		/// of the child that holds f (one picture per child).
		/// </summary>
		public static float CrossRatio(bool center, int plL, int start, bool right, int f, JointRaw_Plus jr)
		{
			float d = plL;
			if (center)
			{
				int amari;
				int ind = RawSrch.Index(jr.ViewRaws, f, true, out amari);
				float shift = (jr.ViewRaws[ind].Len - 1) / 2f - amari;
				d += right ? shift : -shift;
			}
			return d / start;
		}

		/// <summary>Draws a cross (X) over each run of cross cubes in the row.</summary>
		public static void ContentDraw_CrossDraw(List<RawBar> raws, Graphics g)
		{
			Pen pen = new Pen(CCDraw.CrossLineColor(255), 2);
			Rectangle? run = null;
			for (int i = 0; i <= raws.Count; i++)
			{
				if (i < raws.Count && raws[i].IsCross)
				{
					run = run.HasValue ? Rectangle.Union(run.Value, raws[i].ContRect) : raws[i].ContRect;
					continue;
				}
				if (run.HasValue)
				{
					Rectangle r = run.Value;
					g.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
					g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top);
					run = null;
				}
			}
			pen.Dispose();
		}
	}
}

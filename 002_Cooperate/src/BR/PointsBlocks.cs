/*
 * Shares a total length among blocks, each of which has inner division points. The holder records
 * every block with a maximum and a minimum length. GetAnswers(W) shrinks all blocks between their
 * minimum and maximum by one shared ratio when W is below the sum of the maxima. It then scales
 * each block's points to its new length and returns one PointsAnswer per block, from which segment
 * positions and widths are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WinForms = System.Windows.Forms;

namespace Cooperate.BR {
	class PointsBlockHolder {
		private class MinMaxer {
			internal int Max;
			internal int Min;
			internal int Dif {
				get {return Max - Min;}
			}
			internal MinMaxer(int max, int min) {
				Max = max;
				Min = min;
				// Throws when max is below min, so Dif is never negative.
				if (Dif < 0) {throw new Exception();}
			}
		}
		private List<MinMaxer> MM = new List<MinMaxer>();
		private List<PointsBlock> List = new List<PointsBlock>();
		internal void CreateHoldLen(int w) {
			// Both the minimum and the maximum are w, so this block never shrinks. Its answer
			// holds 0,0,w,w, which makes segment 1 the full width w with a zero-width segment on
			// each side.
			CreateBlock(w, new int[] {0, w}, w);
		}
		internal void CreateHoldBlock(int w, int[] ps) {
			CreateBlock(w, ps, w);
		}
		internal void CreateAirBlocks(int[] lens) {
			// The lengths are summed: {10,20,30} gives a total of 60 and inner points {10,30},
			// with a minimum of 0. An empty array fails at once, because the point array would
			// have length -1.
			int           t = 0;
			int[] ps = new int[lens.Length - 1];
			for (int i = 0; i < lens.Length; i++) {
				int le = lens[i];
				if (le < 0     ) {throw new Exception();}
				t += le;
				if (i < ps.Length) {ps[i] = t;}
			}
			CreateBlock(t, ps, 0);
		}
		internal void CreateBlock(int w, int[] ps, int min) {
			PointsBlock ans = new PointsBlock();
			ans   .SetPoints(w, ps);
			MM   .Add(new MinMaxer(w, min));
			List .Add(ans);
		}
		internal List<PointsAnswer> GetAnswers(int W) {
			// Example: block A with max 100 and min 40, block B fixed at 50. The maxima add up to
			// 150. With W = 120 the minima add up to 90 and the spread is 60, so the ratio is
			// (120-90)/60 = 0.5 and A gets 40 + 30 = 70 while B stays at 50. A W of 90 or less
			// gives ratio 0, so every block sits at its minimum.
			float ratio = 1f;
			int mx  = LenCombine(0);
			if (W < mx) {
				ratio = GetRatio(W, mx);
			}
			List<PointsAnswer> ansL = new List<PointsAnswer>();
			for (int i = 0; i < List.Count; i++) {
				MinMaxer mm = MM   [i];
				PointsBlock    Pb = List[i];
				int      f  = mm.Min + (int)(mm.Dif * ratio);
				PointsAnswer ans    = Pb.GetBlocker(f);
				ansL.Add(ans);
			}
			return ansL;
		}
		private float GetRatio(int W, int maxComb) {
			int mi = LenCombine(1);
			int df = LenCombine(2);
			// When no block can shrink, the ratio is 0 and every block keeps its minimum, which
			// then equals its maximum.
			if (df == 0) {return 0;}
			return (float)(Math.Max(W, mi) - mi) / (float)df;
		}
		private int LenCombine(int ptn) {
			// ptn 0 adds up the maxima, 1 the minima and 2 the spreads; any other value throws.
			int i = 0;
			foreach (MinMaxer mm in MM) {
				if      (ptn == 0) {i += mm.Max;}
				else if (ptn == 1) {i += mm.Min;}
				else if (ptn == 2) {i += mm.Dif;}
				else               {throw new Exception();}
			}
			return i;
		}
	}
	class PointsBlock {
		private int vLen;
		private int[] Xs;
		internal PointsBlock() {}
		internal virtual int[] GetPoints(int W) {
			// Scales each stored point by W/vLen and truncates the result: with vLen 60, points
			// {10,30} and W 30, it gives {5,15}.
			float ratio  = (float)W / (float)vLen;
			int[] remade = new int[Xs.Length];
			for (int i = 0; i < remade.Length; i++) {
				remade[i] = (int)(Xs[i] * ratio);
			}
			return remade;
		}
		internal PointsAnswer GetBlocker(int W) {
			return new PointsAnswer(GetPoints(W), W);
		}
		internal void SetPoints(int len, int[] ps) {
			vLen = len;
			Xs   = ps ;
		}
		internal void SetCenterFloat(float f) {
			// Builds a span centred on a length of 100: f = 0.4 gives a span of 40, from 30 to 70.
			int one  = 100;
			int vSp  = (int)(one * f);
			int vPos = (one / 2) + (vSp / 2);
			int vIn  = vPos - vSp;
			vLen     = one;
			Xs       = new int[] {vIn, vPos};
		}
	}
	class PointsAnswer {
		internal int Len;
		private int[] Xs;
		internal PointsAnswer(int[] ps, int len) {
			if (ps == null) {throw new Exception();}
			Len    = len;
			// The points are framed by 0 and len, so n points give n+2 boundaries and n+1
			// segments.
			Xs     = new int[ps.Length + 2];
			Xs[0]  = 0;
			Xs[Xs.Length - 1] = len;
			for (int i = 0; i < ps.Length; i++) {
				int vX = ps[i];
				if (vX < 0 && len < vX) {throw new Exception();}
				Xs[i + 1] = vX;
			}
		}
		internal void Get(int block, out int x, out int w) {
			Get(block, 1, out x, out w);
		}
		internal void Get(int block, int count, 
			out int x, out int w) {
			if (Xs == null) {throw new Exception();}
			int tB = block + count;
			if (-1 < block && tB < Xs.Length) {
				x = Xs[block];
				w = Xs[tB] - x;
			}
			else {
				throw new Exception();
			}
		}
		internal int GetW(int block) {
			int vX;
			int vW;
			Get(block,  out vX, out vW);
			return      vW;
		}
	}
}

/*
 * Computes a one-axis ruler: the positions of count+1 grid lines for count cells, where each cell
 * has a base length and a space follows it, fitted into an available width by a ratio rule. A
 * PointsGenerator keeps its settings (start pad, margins, cell length, space as a whole number or
 * as a fraction of the cell, ratio mode, SpaceHold). GetOperateData writes its result into the
 * generator's single LensData and returns that same object. PointsGenerateCross pairs an X
 * generator and a Y generator, with setters that change both at once, and combines their results
 * into a CrossLensData for cell rectangle lookups.
 */
using System;

namespace Cooperate.BR {
	/// <summary>
	/// 緯線あるいは経線のうちひとつの方向に対応するデータを生成・保存する
	/// </summary>
	public class PointsGenerator {
		/// <summary>
		/// 線を引くべき点の座標や間隔をもつ
		/// </summary>
		private LensData lns = new LensData();
		/// <summary>
		/// 仮の％にたいする実際の比
		/// </summary>
		private float holdR    = 1f;
		/// <summary>
		/// Xのはじっこから最初の点までの距離
		/// </summary>
		private int   primePad = 0;
		/// <summary>
		/// スペースの実際のサイズ
		/// </summary>
		private float spaceFloat = 0.5f;
		/// <summary>
		/// スペースの実際のサイズ
		/// </summary>
		private int   spaceInt   = 0;
		/// <summary>
		/// スペースの定義方法
		/// </summary>
		private SpacePtn ptnS;
		/// <summary>
		/// 出来上がりサイズと実際のサイズの関係づけ
		/// </summary>
		private RatioPtn ptnR;
		/// <summary>
		/// By enum default a new generator uses whole-number spacing with spaceInt 0 and the Hold
		/// mode with holdR 1, so unless set otherwise, cells keep their base length with no space.
		/// </summary>
		private int   frontMargin = 0;
		private int   backMargin = 0;
		/// <summary>
		/// Index 0 の線の長さ
		/// </summary>
		private int vOneLen;
		/// <summary>
		/// スペースを保つための値
		/// </summary>
		public bool SpaceHold;
		/// <summary>
		/// スペースの定義法
		/// </summary>
		private enum SpacePtn {
			Int, Float
		}
		/// <summary>
		/// 出来上がりサイズと実際のサイズの関係づけ
		/// </summary>
		private enum RatioPtn {
			Hold, SmallOnly, JustFit
		}
		/// <summary>
		/// 線を引くべき必要情報を引き出す
		/// </summary>
		public LensData GetData() {
			// The same LensData is returned on every call, so an earlier result changes with each
			// later GetOperateData or SetVerts.
			return lns;
		}
		/// <summary>
		/// 渡された可用サイズにそって点と間隔のデータ・整合性を取る
		/// </summary>
		/// <param name="width">ラインの利用可用サイズ</param>
		/// <param name="count">点の数</param>
		/// <exception cref="Exception">適切に処理できないなど</exception>
		public LensData GetOperateData(int width, int count) {
			// Each line t sits at start + t × (length + space) × ratio. With the default ratio of
			// 1, a start of 10, a length of 40 and a space of 10, the lines fall at 10, 60, 110
			// and 160.
			if (count < 1) {
				throw new Exception();
			}
			float   vOneSp = GetMySpace(vOneLen);
			// Only with SpaceHold is the space for all count cells taken out of the width in
			// advance, truncated to a whole number.
			int vSpAll = SpaceHold ? (int)(vOneSp * count) : 0;
			int canvas   = width - (primePad + frontMargin + backMargin + vSpAll);
			// When nothing remains after the pad, the margins and the held space, only IsError is
			// set, and the Ps, Len and Sp of the last call stay in the object.
			if (canvas < 1) {
				lns.IsError = true; return lns;
			}
			// SpaceHold with a zero space falls through to the scaled path, which in that case
			// gives the same positions.
			if (vSpAll != 0) {
				Operate_HoldSpace(canvas, count, vOneSp);
				return lns;
			}
			// The length to fit counts count cells and count-1 spaces, and the ratio fits that
			// total into the canvas.
			int   vLineAll = (vOneLen * count) + (int)(vOneSp * (count - 1));
			// Throws when the cell length is zero or negative.
			if (vLineAll < 1) {
				throw new Exception();
			}
			float vRatio   = GetMyRatio(vLineAll, canvas);
			int   i = primePad + frontMargin;
			int[] list   = new int[count + 1];
			list[0] = i;
			for (int t = 1; t < list.Length; t++) {
				float p = vOneLen * t * vRatio + vOneSp * t * vRatio;
				list[t] = i + (int)p;
			}
			lns.Ps    = list;
			lns.Len   = (int)(vOneLen * vRatio);
			lns.Sp    = (int)(vOneSp * vRatio);
			lns.Ratio = vRatio;
			lns.IsError = false;
			return lns;
		}
		private void Operate_HoldSpace(int canvas, int count, float vOneSp) {
			// Here only the cell lengths are scaled and each space is added at full size, because
			// the canvas already has the space for count cells taken out.
			int vLineAll = vOneLen * count;
			if (vLineAll < 1) {
				throw new Exception();
			}
			float vRatio   = GetMyRatio(vLineAll, canvas);
			int   i = primePad + frontMargin;
			int[] list   = new int[count + 1];
			list[0] = i;
			for (int t = 1; t < list.Length; t++) {
				float p = vOneLen * t * vRatio + vOneSp * t;
				list[t] = i + (int)p;
			}
			lns.Ps    = list;
			lns.Len   = (int)(vOneLen * vRatio);
			lns.Sp    = (int)(vOneSp);
			lns.Ratio = vRatio;
			lns.IsError = false;
		}
		private float GetMySpace(int len) {
			// In Float mode the space is a fraction of the cell length: a length of 40 and a
			// fraction of 0.5 give 20.
			if      (ptnS == SpacePtn.Int) {return spaceInt;}
			else if (ptnS == SpacePtn.Float) {return len * spaceFloat;}
			else {throw new Exception();}
		}
		private float GetMyRatio(int line, int canvas) {
			// Hold always gives the set ratio. SmallOnly only shrinks: a canvas of 100 for a line
			// of 200 gives 0.5, but a canvas of 300 gives 1. JustFit stretches or shrinks to the
			// canvas.
			if (ptnR == RatioPtn.Hold) {
				return holdR;
			}
			else if (ptnR == RatioPtn.SmallOnly) {
				if (canvas < line) {
					return (float)canvas / (float)line;
				}
				else {
					return 1f;
				}
			}
			else if (ptnR == RatioPtn.JustFit) {
				return (float)canvas / (float)line;
			}
			else {
				throw new Exception();
			}
		}
		/// <summary>
		/// 最初の点の位置
		/// </summary>
		public void SetStart(int x) {
			primePad = x;
		}
		/// <summary>
		/// 個々のラインのサイズを設定
		/// </summary>
		public void SetLen(int len) {
			vOneLen = len;
		}
		/// <summary>
		/// マージンを設定
		/// </summary>
		public void SetMargin(int l, int r) {
			frontMargin = l;
			backMargin  = r;
		}
		/// <summary>
		/// それぞれの値などを設定
		/// </summary>
		public void SetParam(int x, int oneLen, int l, int r) {
			primePad    = x;
			vOneLen     = oneLen;
			frontMargin = l;
			backMargin  = r;
		}
		/// <summary>
		/// 定規が対応するひとつ方向へのTop YとBottom Y
		/// </summary>
		public void SetVerts(int y, int h) {
			// These values go straight into the shared LensData, which GetOperateData does not
			// touch, so they last across calls.
			lns.Vert    = y;
			lns.VertLen = h;
		}
		/// <summary>
		/// 点の間隔を整数で指定
		/// </summary>
		public void SetSpInt(int sp) {
			spaceInt = sp;
			ptnS     = SpacePtn.Int;
		}
		/// <summary>
		/// 点の間隔を小数で指定
		/// </summary>
		public void SetSpFloat(float spR) {
			spaceFloat = spR;
			ptnS  = SpacePtn.Float;
		}
		/// <summary>
		/// サイズと定規のサイズの比率を保つよう指定する
		/// </summary>
		public void SetHoldRatio(float r) {
			// A ratio of zero or below is ignored, and the mode and the stored ratio stay as they
			// were.
			if (r <= 0) {return;}
			holdR = r;
			ptnR  = RatioPtn.Hold;
		}
		public int PtnR {
			set {
				// The integer is cast without checking: 0 is Hold, 1 is SmallOnly and 2 is
				// JustFit, and any other value makes the next ratio calculation throw.
				ptnR = (RatioPtn)value;
			}
		}
	}
	/// <summary>
	/// Xの定規とY定規を合成
	/// </summary>
	class PointsGenerateCross {
		/// <summary>
		/// Xの定規情報
		/// </summary>
		internal LensData SideLens = null;
		/// <summary>
		/// Yの定規情報
		/// </summary>
		internal LensData RowLens  = null;
		/// <summary>
		/// Xの定規
		/// </summary>
		internal PointsGenerator Sider = new PointsGenerator();
		/// <summary>
		/// Yの定規
		/// </summary>
		internal PointsGenerator Rower = new PointsGenerator();
		/// <summary>
		/// Xの定規から情報を取得
		/// </summary>
		internal LensData GetSideData(int width, int count) {
			return Sider.GetOperateData(width, count);
		}
		/// <summary>
		/// Yの定規から情報を取得
		/// </summary>
		internal LensData GetRowData (int width, int count) {
			return Rower.GetOperateData(width, count);
		}
		/// <summary>
		/// XY定規情報を合成して取得
		/// </summary>
		internal CrossLensData GetCrossData(int width, int wC, int height, int hC) {
			// Both results come from each generator's shared LensData object.
			LensData vX = GetSideData(width , wC);
			LensData vY = GetRowData(height, hC);
			return new CrossLensData(vX, vY);
		}
		/// <summary>
		/// Xの定規情報を更新
		/// </summary>
		internal void OperateSide(int width, int count) {
			// SideLens and RowLens point to the generators' shared objects, so they always show
			// the most recent calculation.
			SideLens = Sider.GetOperateData(width, count);
		}
		/// <summary>
		/// Yの定規情報を更新
		/// </summary>
		internal void OperateRow(int width, int count) {
			RowLens = Rower.GetOperateData(width, count);
		}
		/// <summary>
		/// XY定規情報を取得
		/// </summary>
		internal CrossLensData GetOperatedCross() {
			// OperateSide and OperateRow must both have run before this call, or it throws.
			if (SideLens == null) {throw new Exception();}
			if (RowLens  == null) {throw new Exception();}
			return new CrossLensData(SideLens, RowLens);
		}
		/// <summary>
		/// 最初の点のXYをセット
		/// </summary>
		internal void SetPrimePoint(int x, int y) {
			Sider.SetStart(x);
			Rower.SetStart(y);
		}
		/// <summary>
		/// XY定規の最初と最後のパディング
		/// </summary>
		internal void SetMargin(int l, int r, int t, int b) {
			Sider.SetMargin(l, r);
			Rower.SetMargin(t, b);
		}
		/// <summary>
		/// XY定規のひとつの線のサイズ
		/// </summary>
		internal void SetDefaultWH(int w, int h) {
			Sider.SetLen(w);
			Rower.SetLen(h);
		}
		/// <summary>
		/// XY定規の間隔を整数で
		/// </summary>
		internal void SetDefaultSpInt(int w, int h) {
			Sider.SetSpInt(w);
			Rower.SetSpInt(h);
		}
		/// <summary>
		/// XY定規の間隔を小数で
		/// </summary>
		internal void SetDefaultSpFloat(float w, float h) {
			Sider.SetSpFloat(w);
			Rower.SetSpFloat(h);
		}
		/// <summary>
		/// XY定規の線サイズと割合を固定
		/// </summary>
		internal void SetRatio(float w, float h) {
			Sider.SetHoldRatio(w);
			Rower.SetHoldRatio(h);
		}
		/// <summary>
		/// XY定規の線サイズと割合を固定
		/// </summary>
		internal void SetRatioPtn(int w, int h) {
			Sider.PtnR = w;
			Rower.PtnR = h;
		}
	}
	/// <summary>
	/// XY定規を合成したデータ
	/// </summary>
	class CrossLensData {
		internal int[] Xs;
		internal int[] Ys;
		internal int OneW;
		internal int OneH;
		internal int SpW;
		internal int SpH;
		/// <summary>
		/// Copies the array references and the numbers as they are at this moment. Each
		/// GetOperateData call creates new Ps arrays, so later calls leave this object's arrays
		/// unchanged.
		/// </summary>
		internal CrossLensData(LensData side, LensData row) {
			Xs   = side.Ps;
			Ys   = row .Ps;
			OneW = side.Len;
			OneH = row .Len;
			SpW  = side.Sp;
			SpH  = row .Sp;
		}
		internal int GetX(int i) {
			// An index that IndexContains rejects gives 0 instead of throwing.
			if (DalnoBex.Extend_Once.IndexContains(Xs, i)) {return Xs[i];}
			return 0;
		}
		internal int GetY(int i) {
			if (DalnoBex.Extend_Once.IndexContains(Ys, i)) {return Ys[i];}
			return 0;
		}
		internal System.Drawing.Rectangle GetAllMap(int x, int y) {
			// The rectangle runs from the first to the last grid line on each axis, whatever x and
			// y are passed.
			return new System.Drawing.Rectangle(
				Xs[0], Ys[0],
				Xs[Xs.Length - 1] - Xs[0],
				Ys[Ys.Length - 1] - Ys[0]
				);
		}
		internal System.Drawing.Rectangle GetFrameRect(int x, int y) {
			// The cell is moved up and to the left by half the spacing: with Xs {10,60,110} and
			// SpW 10, cell 0 starts at x 5 and is 50 wide. If any of the four indices is missing,
			// the result is Empty.
			int nx = x + 1;
			int ny = y + 1;
			if (
				DalnoBex.Extend_Once.IndexContains(Xs, x ) &&
				DalnoBex.Extend_Once.IndexContains(Xs, nx) &&
				DalnoBex.Extend_Once.IndexContains(Ys, y ) &&
				DalnoBex.Extend_Once.IndexContains(Ys, ny)
			   ) {
				int sx = SpW / 2;
				int sy = SpH / 2;
				return new System.Drawing.Rectangle(
					Xs[x ] - sx, Ys[y ] - sy,
					Xs[nx]      - Xs[x ], Ys[ny]      - Ys[y ]
				);
			}
			return System.Drawing.Rectangle.Empty;
		}
		/// <summary>
		/// 最後のIndex
		/// </summary>
		internal int LastIndexX() {
			// With count+1 lines for count cells, the last line index equals the cell count.
			if (Xs == null) {throw new Exception();}
			return Xs.Length - 1;
		}
		/// <summary>
		/// 最後のIndex
		/// </summary>
		internal int LastIndexY() {
			if (Ys == null) {throw new Exception();}
			return Ys.Length - 1;
		}
	}
}

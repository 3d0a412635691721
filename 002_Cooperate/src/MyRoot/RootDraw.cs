/*
 * Static drawing helpers: cross and inset-frame cube marks, a translucent red dot for the active
 * item, and two previews that draw a set of images into a view. Each preview takes its placement
 * values from DrawParamsData, passes them unchanged to ImageDrawD.DrawToView for every image, and
 * outlines the resulting drawing area in red.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using DrawTemp = DalnoBex.DrawTemp;
using DrawTool = DalnoBex.DrawTool;
using IceDatas;
using ImageCD;
using ImageConvert;
using DalnoBex;

namespace Cooperate.MyRoot {
	internal static class RootDraw {

		public static void NullCube(Graphics g, Rectangle rect) {
			int x = rect.X;
			int y = rect.Y;
			int w = rect.Width;
			int h = rect.Height;
			g.DrawLine(DrawTool.RedPen, x, y, x + w, y + h);
			g.DrawLine(DrawTool.RedPen, x + w, y, x, y + h);
		}

		public static void BankCube(Graphics g, Rectangle rect) {
			int x = rect.X;
			int y = rect.Y;
			int w = rect.Width;
			int h = rect.Height;
			// A 100 by 50 rect gives a 90 by 40 frame inset by 5 on each side.
			var wid = (int)(w * 0.9f);  //	90%
			var hgt = (int)(h * 0.8f);  //	80%
			var d = (w - wid) / 2;
			var dy = (h - hgt) / 2;
			g.DrawRectangle(DrawTool.Pen, x + d, y + dy, wid, hgt);
		}


		public static void ActivePointa(Graphics g, Rectangle rect) {
			ActivePointa(g, rect, false);
		}
		public static void ActivePointa(Graphics g, Rectangle rect, bool under) {

			int x = rect.X;
			int y = rect.Y;
			int wid = rect.Width;
			int hgt = rect.Height;
			// The diameter is 12, or half the height when that is smaller: a height of 18 gives 9.
			int d = (int)Math.Min(15 * 0.8f, hgt / 2);

			if(under) {
				y = rect.Height - d;
			}

			g.FillEllipse(AcBrush, new Rectangle(x, y, d, d));
		}


		/// <summary>
		/// Built once from ActiveColor, which is red at alpha 170 of 255, so what lies under the
		/// dot stays visible.
		/// </summary>
		private static readonly Brush AcBrush = new SolidBrush(ActiveColor);
		private static Color ActiveColor {
			get {
				return Color.FromArgb(170, Color.Red);
			}
		}

		internal static void OnBlank_Just(Graphics g, float x, float y, float w, float h) {
			var px = DrawTool.RedPen;
			g.DrawRectangle(px, x, y, w, h);
		}


		#region →　subView

		internal static void SubViewCoreDraw(Graphics g, IceImage img, Size headSize, Size viewSize) {
			PointF param1 = default(PointF);
			float param2 = 0;

			var drawParams = new DrawParamsData(viewSize, headSize, 0);
			// param1 and param2 come from the view size, header size and padding, and are reused
			// for every image.
			drawParams.GetParams1(out param1, out param2);

			foreach(var i in img.InObjects()) {
				var core = i.ToView();
				var pos = core.Pos;
				var can = core.Img;
				ImageDrawD.DrawToView(g, can, pos, param1, param2, ViewFilter.Non);
			}

			var drawRect = drawParams.GetDrawRectF();
			g.DrawRectangle(DrawTool.RedPen, drawRect.X, drawRect.Y, drawRect.Width, drawRect.Height);
		}



		internal static void SubViewNewDraw(Graphics g, List<ImageCD.CipeView> datas, Size headSize, Size viewSize) {
			// Same as the padded overload, with padding 0.
			SubViewNewDraw(g, datas, headSize, viewSize, 0);
		}
		internal static void SubViewNewDraw(Graphics g, List<ImageCD.CipeView> datas, Size headSize, Size viewSize, int pad) {
			PointF param1 = default(PointF);
			float param2 = 0;

			var drawParams = new DrawParamsData(viewSize, headSize, pad);
			drawParams.GetParams1(out param1, out param2);

			foreach(var dt in datas) {
				var pos = new Pos(dt.XY);
				var can = dt.Img;
				ImageDrawD.DrawToView(g, can, pos, param1, param2, ViewFilter.Non);
			}

			var drawRect = drawParams.GetDrawRectF();
			g.DrawRectangle(DrawTool.RedPen, drawRect.X, drawRect.Y, drawRect.Width, drawRect.Height);
		}
		#endregion
	}
}

/*
 * Integer and float helpers that pad a span or rectangle and split it into equal parts.
 */
using System.Drawing;
using System.Runtime.ConstrainedExecution;
using System.Windows.Forms;

namespace DalnoBex {
	public static class MyLenning {


		/// <summary>
		/// Packs (start, length) into a Point: all 100, padL 10 and padR 5 give (10, 85).
		/// </summary>
		public static Point PadSide(int all, int padL, int padR) {
			return new Point(padL, all - (padL + padR));
		}
		public static (int, int) PadSideFromSide(int left, int right, int pad) {
			return (left + pad, right - pad);
		}
		public static (float, float) PadSideFromSide(float left, float right, float pad) {
			return (left + pad, right - pad);
		}
		/// <summary>
		/// Each side moves inward by the same fraction of the span: left 0, right 100 and ratio 0.1
		/// give (10, 90).
		/// </summary>
		public static (float, float) PadSideFromSideRatio(float left, float right, float ratio) {
			float all = right - left;
			return (left + all * ratio, right - all * ratio);
		}


		#region #############矩形の内部分割

		public static Rectangle PadRect(Rectangle R, int l, int t, int r, int b) {
			return new Rectangle(R.X + l, R.Y + t, R.Width - (l + r), R.Height - (t + b));
		}


		//区画分け関数
		public static Point[] ArrangeSide(int x, int w, int count, int min) {
			// Each Point holds (start, length). Integer division rounds down and min can raise the
			// length, so the parts may not fill w or may run past it. Example: x 0, w 100, count 3
			// gives (0,33), (33,33), (66,33).
			int len = w / count;
			if(len < min) len = min;
			Point[] res = new Point[count];
			for(int i = 0; i < res.Length; i++) {
				res[i] = new Point(x + len * i, len);
			}

			return res;

		}

		public static PointF[] ArrangeSideF(int x, int w, int count, int min) {
			float len = w / (float)count;
			if(len < min) len = min;
			PointF[] res = new PointF[count];
			for(int i = 0; i < res.Length; i++) {
				res[i] = new PointF(x + len * i, len);
			}

			return res;

		}


		//区画分割矩形配列
		public static Rectangle[] ArrangeRect(Rectangle rect, bool vctX, int count, int min) {
			//分けて表示する数
			int len = vctX ? (rect.Width / count) : (rect.Height / count);
			if(len < min) len = min;
			Rectangle[] res = new Rectangle[count];

			for(int i = 0; i < res.Length; i++) {
				res[i] =
				vctX ? new Rectangle(rect.X + len * i, rect.Y, len, rect.Height)
					: new Rectangle(rect.X, rect.Y + len * i, rect.Width, len);
			}

			//返却用矩形配列
			return res;

		}
		public static RectangleF[] ArrangeRectF(Rectangle rect, bool vctX, int count, int min, int max) {
			//分けて表示する数
			float len = vctX ? (rect.Width / (float)count) : (rect.Height / (float)count);
			// The length goes through MyMath.MinMax with min and max before the rectangles are
			// laid out, so their total may differ from the rectangle's size.
			len = MyMath.MinMax(len, min, max);
			RectangleF[] res = new RectangleF[count];

			for(int i = 0; i < res.Length; i++) {
				res[i] =
				vctX ? new RectangleF(rect.X + len * i, rect.Y, len, rect.Height)
					: new RectangleF(rect.X, rect.Y + len * i, rect.Width, len);
			}

			//返却用矩形配列
			return res;

		}

		#endregion






	}
}

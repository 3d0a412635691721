/*
 * Holds one route slot between a header's position and its empty grid row. It paints itself inside
 * ThisRect as a white box with top and bottom lines, plus a middle line when Open. While ThisRect
 * is still Empty, ThisPaint draws nothing.
 */
using System.Drawing;
using WinForms = System.Windows.Forms;

namespace Cooperate.BR {
	/// <summary>
	/// Headerの配置点から、それぞれに対応する空行のGrid配置までのラインの解析用
	/// </summary>
	class EmptyRoute {
		internal bool Open;
		internal void ThisPaint(Graphics g) {
			// Skips all drawing while the rectangle is empty.
			if (ThisRect.IsEmpty) {return;}
			using (Brush br = new SolidBrush(Color.White)) {
				g.FillRectangle(br, ThisRect);
			}
			if (Open) {Paint_Center(g);}
			Paint_Border(g);
		}
		private void Paint_Center(Graphics g) {
			// The middle line runs across at half height: with Y at 10 and a height of 20, it is
			// drawn at y 20.
			float vY = ThisRect.Y + ((float)ThisRect.Height / 2);
			PointF p1  = new PointF(ThisRect.X    , vY);
			PointF p2  = new PointF(ThisRect.Right, vY);
			g.DrawLine(DalnoBex.DrawTool.LightGrayPen, p1, p2);
		}
		private void Paint_Border(Graphics g) {
			// Only the top and bottom edges are drawn; the left and right sides stay open.
			PointF p1  = new PointF(ThisRect.X    , ThisRect.Y     );
			PointF p2  = new PointF(ThisRect.Right, ThisRect.Y     );
			PointF p3  = new PointF(ThisRect.X    , ThisRect.Bottom);
			PointF p4  = new PointF(ThisRect.Right, ThisRect.Bottom);
			g.DrawLine(DalnoBex.DrawTool.Pen, p1, p2);
			g.DrawLine(DalnoBex.DrawTool.Pen, p3, p4);
		}
		internal RectangleF ThisRect = RectangleF.Empty;
	}
}

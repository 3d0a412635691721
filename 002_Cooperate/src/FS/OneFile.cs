/*
 * A clickable tile for one path, in one of three states: an existing file, a path with no file, or
 * no path at all. Setting Path rechecks the file and repaints only when the state changes.
 * Painting draws a page outline, the name below it, a status word or red cross for the non-file
 * states, and a marker while On is set.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DalnoBex;

using Point = System.Drawing.Point;
using Rect = System.Drawing.Rectangle;

namespace Cooperate.FS {
	internal class OneFile : UserControl {

		private enum StateP {
			Aru,
			Vanish,
			Null,
		}

		/// <summary>
		/// Starting at Null means a null path in the constructor leaves the state unchanged and
		/// skips Refresh.
		/// </summary>
		private StateP stp = StateP.Null;
		private string _path;
		internal string Path {
			get {
				return _path;
			}
			set {
				_path = value;
				CheckState();
			}
		}
		private string Name;
		internal bool On;

		public OneFile(string path) {
			Path = path;
			Size = new Size(30, 30);
			Paint += FileData_Paint;
		}


		/// <summary>
		/// Reflects the check made when Path was last set; existence is not checked again here.
		/// </summary>
		internal string GetAruPath() {
			if(stp == StateP.Aru) {
				return Path;
			}
			else return null;
		}

		private void CheckPath(string path) {
			if(path == null) {
				stp = StateP.Null;
				Name = "Empty";
				return;
			}
			if(File.Exists(path)) {
				stp = StateP.Aru;
				Name = System.IO.Path.GetFileName(path);
			}
			else {
				stp = StateP.Vanish;
				Name = System.IO.Path.GetFileName(path);
			}
		}

		private void CheckState() {
			var old = stp;
			CheckPath(Path);
			if(stp != old) {
				Refresh();
			}
		}

		//---------* _* _ * _ 
		private void FileData_Paint(object sender, PaintEventArgs e) {
			var g = e.Graphics;
			var rect = DalnoBex.Extend_Ciontrol.GetDrawRect(this);
			var ps = GetInner(rect);
			// The name area runs from the outline's bottom edge (point 1) to the bottom of the
			// frame.
			var un = GetUnderRect(rect, ps[1].Y);

			Paint_Name(g, un);
			Paint_Option(g, rect);
			Paint_Core(g, rect, ps);
			g.DrawRectangle(DrawTool.LightGrayPen, rect);
			if(On) {
				MyRoot.RootDraw.ActivePointa(g, rect);
			}
		}

		private void Paint_Name(Graphics g, Rect under) {
			// A missing file's name is drawn gray and an existing one black, trimmed with a
			// path-style ellipsis.
			if(stp == StateP.Null) return;
			var bs = (stp == StateP.Vanish ? DrawTool.GrayBrush : DrawTool.BlackBrush);
			var sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			sf.Trimming = StringTrimming.EllipsisPath;
			using(var ft = DrawTemp.GetFont( 9)) {	//	MEMO 大抵9
				g.DrawString(Name, ft, bs, under, sf);
			}
		}

		private void Paint_Option(Graphics g, Rect rect) {
			if(stp == StateP.Aru) return; //	あるなら、オプション無し
			var str = (stp == StateP.Vanish ? "Lost" : "Empty");
			Brush setter = DrawTool.BlackBrush;

			var sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;

			int x = rect.X + (rect.Width / 2);
			// The text centre sits at 45% of the frame height, above the name area.
			int y = (int)(rect.Y + (rect.Height * 0.45f));
			var center = new Point(x, y);

			using(var ft = DrawTemp.GetFont( 9)) {
				g.DrawString(str, ft, setter, center, sf);
			}
		}

		private void Paint_Core(Graphics g, Rect rect, Point[] ps) {
			// Normal pen for an existing file, gray for a missing one, light gray with no path.
			var pn = (stp == StateP.Aru ? DrawTool.Pen : (stp == StateP.Vanish ? DrawTool.GrayPen : DrawTool.LightGrayPen));
			g.DrawLines(pn, ps);

			if(stp == StateP.Vanish) {
				Point p1 = new Point(rect.X, rect.Y);
				Point p2 = new Point(rect.Right, rect.Bottom);
				Point p3 = new Point(rect.Right, rect.Y);
				Point p4 = new Point(rect.X, rect.Bottom);
				g.DrawLine(DrawTool.RedPen, p1, p2);
				g.DrawLine(DrawTool.RedPen, p3, p4);
			}
		}

		private Point[] GetInner(Rect rect) {
			// Both sides scale from the width. At width 80 the outline is 44 by 53, with a 13 by
			// 15 cut at its top-right corner.
			int w = (int)(rect.Width * 0.55f);
			int h = (int)(rect.Width * 0.67f);

			int X = rect.X + (rect.Width - w) / 2;
			int Y = (int)(rect.X + (rect.Height - h) * 0.26f);

			int w2 = (int)(w * 0.3f);
			int h2 = (int)(h * 0.3f);

			var pts = new Point[6];
			pts[0] = new Point(X, Y);
			pts[1] = new Point(X, Y + h);
			pts[2] = new Point(X + w, Y + h);
			pts[3] = new Point(X + w, Y + h2);
			pts[4] = new Point(X + w - w2, Y);
			// Repeating the first point closes the shape for DrawLines.
			pts[5] = pts[0];
			return pts;
		}

		private Rect GetUnderRect(Rect rect, int btm) {

			return new Rectangle(rect.X, btm, rect.Width, rect.Bottom - btm);
		}


	}
}

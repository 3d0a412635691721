/*
 * Draws an old-format band as a filled strip with lines on its top and bottom edges, with any
 * source image over it. Its length stays at 1 or more without raising the change event, and
 * loading from a stream only skips lines up to BGEnd------.
 */
using System.Drawing;
using System.IO;
using DropTray.Rawser;
namespace DropTray.Raws.OldLines {
	class Ray : OldRaw {
		public Ray() {
			CubeH = 20;
		}
		public Ray(StreamReader sr, string path) {
			for (var work = sr.ReadLine(); work != null; work = sr.ReadLine()) {
				if (work == "BGEnd------") {
					break;
				}
			}
		}
		public override string HeadName { get { return "Ray"; } }
		protected int len = 5;
		public override int Len {
			set {
				if (value < 1)
					value = 1;
				len = value;
			}
			get { return len; }
		}
		private class PosMarker {
			public IceDatas.Pos Pos = IceDatas.Pos.Default;
			public PosMarker() { }
			public PosMarker(IceDatas.Pos p) { Pos = p; }
		}
		/// <summary>
		/// Draws only when the visible map meets ContRect; the selection tint goes over the fill
		/// and under the edge lines.
		/// </summary>
		public override void ContentDraw(Graphics g, Rectangle map, Size sp) {
			if (map.IntersectsWith(ContRect)) {
				var brush = new SolidBrush(Color.FromArgb(200, 200, 250));
				var pen = new Pen(Color.Black);
				g.FillRectangle(brush, ContRect);
				if (Selected)
					g.FillRectangle(new SolidBrush(CCDraw.SelectedColor), ContRect);
				g.DrawLine(pen, ContRect.X, ContRect.Y, ContRect.Right, ContRect.Y);
				g.DrawLine(pen, ContRect.X, ContRect.Bottom, ContRect.Right, ContRect.Bottom);
			}
			if (ThisSource != null && map.IntersectsWith(ContRect)) {
				ThisSource.CubeDraw(g, ContRect);
			}
		}
	}
}

/*
 * Base panel that previews an image in a bordered white box. Subclasses take their data through
 * SetData and supply the image and header size through GetViewData. The box's paint handler places
 * each object with DrawParamsData at padding 3, then outlines the drawing area in red.
 */
using System.Windows.Forms;
using System.Drawing;
using DalnoBex; //ExtendControl
using ImageCD;

using IceDatas;
using ImageConvert;
using System.Drawing.Drawing2D;

namespace Cooperate.MyRoot {
	internal abstract class RootSubViewPanel : UserControl {

		internal abstract void SetData(object obj);
		protected abstract bool GetViewData(out IceImage img, out Size header);

		private PictureBox view = new PictureBox();
		internal RootSubViewPanel() {
			Size = new Size(200, 200);
			DoubleBuffered = true;
			ViewSetteing();
			view.Paint += view_Paint;
		}
		private void ViewSetteing() {
			int pad = 8;
			// At the initial 200 by 200 size the box is 184 square at 8,8. Anchoring on all sides
			// keeps those margins when the panel resizes.
			int wid = Width - (pad * 2);
			int hgt = Height;
			view.Parent = this;
			view.Top = pad;
			view.Left = pad;
			view.Width = wid;
			view.Height = wid;
			view.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			view.BackColor = Color.White;
			view.BorderStyle = BorderStyle.FixedSingle;
			view.SizeMode = PictureBoxSizeMode.Zoom;
		}


		private void view_Paint(object sender, PaintEventArgs e) {
			// Nothing is drawn when there is no data, the image is null, or the header size is
			// empty.
			if(!GetViewData(out var img, out var header)) return;
			if(img == null) return;
			if(header.IsEmpty) return;
			var g = e.Graphics;
			PointF param1 = default(PointF);
			float param2 = 0;

			var drawParams = new DrawParamsData(view.Size, header, 3);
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
	}
}

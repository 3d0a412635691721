/*
 * Previews the selected item in a picture box that fills the control, less an 8-pixel margin. Each
 * paint fetches the selected item and PSD header through SourcePageForm and fits the document size
 * into the box. It then draws every child object centred at that zoom and draws a mark over the
 * document's bounds. Nothing is drawn when nothing is selected.
 */
using System.Drawing;
using System.Windows.Forms;

using ImageConvert;
using ImageCD;
using PsdConvert;
using IceDatas;
using DalnoBex;
using Cooperate.MyRoot;

namespace Cooperate.SC
{
    internal class ScView : UserControl
    {
        private ScData Data;
        private PictureBox view = new PictureBox();


        internal ScView(ScData dt)
        {
            Size = new Size(200, 200);
            DoubleBuffered = true;
            Data = dt;

            ViewSetteing();
            view.Paint += view_Paint;
        }

        private void ViewSetteing()
        {
            int margin = 8;
            // At the initial 200-pixel width the box is 184 × 184 at (8, 8); anchors keep the
            // margins as the control resizes.
            int vw = Width - margin * 2;

            view.Parent = this;
            view.Top = margin;
            view.Left = margin;
            view.Width = vw;
            view.Height = vw;
            view.Anchor
                = AnchorStyles.Top
                | AnchorStyles.Bottom
                | AnchorStyles.Left
                | AnchorStyles.Right;
            view.BackColor = Color.White;
            view.BorderStyle = BorderStyle.FixedSingle;

            view.SizeMode = PictureBoxSizeMode.Zoom;

        }

        private void view_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            IceImage img;
            PsdHeader head;
            SourcePageForm.GetViewData(out img, out head);
            // With no selection the box shows only its background. When img is set, head is set
            // too, since both come from the same page.
            if (img == null) return;

            Size sz = head.GetSize();
            GetMyPatams(out int W, out int H, out float cW, out float cH, out float viewZoom, sz);


            foreach (var cld in img.InObjects())
            { 
                var sp = cld.ToView();
                ImageDrawD.DrawToView(g, sp.Img, sp.Pos, new PointF(cW, cH), viewZoom, ViewFilter.none);
            }

            // The document rectangle is centred on (cW, cH). For example, zoom 0.5 on a 400 × 200
            // document gives 200 × 100, placed 100 left of and 50 above the centre.
            float sw = sz.Width * viewZoom;
            float sh = sz.Height * viewZoom;
            float sx = cW - sw / 2;
            float sy = cH - sh / 2;

            RootDraw.OnBlank_Just(g, sx, sy, sw, sh);

        }

        private void GetMyPatams(out int w,out int h,out float cW,out float cH,out float viewZoom,Size head)
        {
            // The drawing area is 3 pixels smaller than the box in each direction, and the centre
            // is the middle of that smaller area.
            w = view.Width - 3;
            h = view.Height - 3;
            cW = w / 2f;
            cH = h / 2f;
            viewZoom = ImageSizes.GetFitRatio(head, new Size (w, h));
        }
    }


}

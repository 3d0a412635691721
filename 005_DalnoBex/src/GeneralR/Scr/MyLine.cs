/*
 * One editable row of the screen-size panel: a label names the rectangle chosen by code, and a
 * width and height editor shows its size. DataSet must run before use, because it stores the code,
 * the preview picture box and the screen package, then fills the label and the editor. Editing the
 * size writes it back through the package's GetSeter and invalidates the picture box so the
 * preview redraws.
 */
using DalnoBex;
using System.Drawing;
using System.Windows.Forms;

namespace GeneralR.Scr
{
    internal class MyLine : UserControl
    {
        Label lb { get; } = new Label();
        SizeTexterV sz { get; } = new SizeTexterV();

        private int code { get; set; }
        private PictureBox pb { get; set; }
        private ScreenDataPackage scr { get; set; }

        public MyLine()
        {
            lb.Parent = this;

            lb.Text = "---";
            lb.AutoSize = true;
            lb.Location = new Point(25, 10);

            sz.Parent = this;

            sz.Location = new Point(120, 5);
            sz.Size = new Size(120, 20);
            sz.WHChanged += (s, e) =>
            {
                OperateFromThis();
            };
            Paint += (s, e) =>
            {
                // Draws only a gray bottom edge as a separator under each row.
                MyDraws.BordB.Draw(e, this, BordPtn.Bottom, Color.Gray, 128);
            };
        }

        public void DataSet(int c, PictureBox p, ScreenDataPackage s)
        {
            code = c;
            pb = p;
            scr = s;
            FirstLoad();
        }

        /// <summary>
        /// Code 0 shows Core, 1 shows Blank, and 2 or more shows CustomN with N = code - 1, so code
        /// 2 reads Custom1. A negative code leaves only the colon.
        /// </summary>
        private void FirstLoad()
        {
            string lbst = "";
            if (code == 0) { lbst = "Core"; }
            if (code == 1) { lbst = "Blank"; }
            if (code > 1) { lbst = string.Format("Custom{0}", (code - 1)); }
            lb.Text = lbst + " :";
            lb.Invalidate();

            var dd = scr.GetSeter.GetWH(code);
            int w = dd.Item1;
            int h = dd.Item2;
            sz.SetSize(w, h);
            sz.Invalidate();
        }
        /// <summary>
        /// Returns quietly while no package is stored, so size events before DataSet change
        /// nothing.
        /// </summary>
        private void OperateFromThis()
        {
            var scr1 = scr;
            if (scr1 == null) return;
            var dd = sz.GetWH;
            int w = dd.Item1;
            int h = dd.Item2;
            scr1.GetSeter.SetWH(code, w, h);
            var pb1 = pb;
            if (pb1 != null) pb1.Invalidate();
        }
    }
}

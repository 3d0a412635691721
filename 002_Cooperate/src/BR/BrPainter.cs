/*
 * Paint handlers for the two panels. The left handler draws every header in HeadsL. The right
 * handler draws the three fixed items, then the route bands, the top line and each CubeLinerBR
 * line with its selection, and then the two mark rectangles from BrMap. Later draws cover earlier
 * ones. SetView hooks a PictureBox paint handler that looks up the selected cube.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Cooperate.MyRoot;
using DalnoBex;

namespace Cooperate.BR
{
    internal class BrPainter
    {
        private BrData Data;
        private BrDataLocal DataL;
        /// <summary>
        /// A single DcOption with names drawn is shared by every draw call.
        /// </summary>
        private DcOption Dc = new DcOption { IsNameDraw = true };

        #region コンストラクタ
        internal BrPainter(BrData data, BrDataLocal dataL)
        {
            Data = data; DataL = dataL;
        }
        #endregion

        internal void LeftPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            List<RootHeader> lHds = Data.HeadsL;
            foreach (RootHeader rh in lHds)
            { rh.ContDraw(g, Dc); }
        }

        internal void RightPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            #region 定型空
            Data.RbTes1.ContDraw(g, Dc);
            Data.RbTes2.ContDraw(g, Dc);
            Data.RbTes3.ContDraw(g, Dc);
            #endregion

            List<EmptyRoute> rts = Data.Routes;//行
            foreach (EmptyRoute ro in rts) { ro.ThisPaint(g); }

            Data.TopLine.AllPaint(g, Dc);
            List<CubeLinerBR> cross = GetPointLines();
            foreach (CubeLinerBR ln in cross)
            {
                // The same option is passed for both option arguments.
                ln.AllPaintSelect(g, Dc, Dc);
            }

            #region nowAimMark
            Rectangle rect = Data.BrMap.GetVRect();
            // An empty rectangle means no mark is drawn.
            if (!rect.IsEmpty)
            { g.FillRectangle(DrawToolS.FMarkR, rect); }

            rect = Data.BrMap.GetMRect();
            if (!rect.IsEmpty)
            { g.FillRectangle(DrawToolS.FMarkG, rect); }
            #endregion
        }

        private List<RootLiner> GetRightLines()
        {
            List<RootLiner> ret
                = new List<RootLiner>() { Data.TopLine };
            ret.AddRange(Data.LinesR);
            return ret;
        }

        private List<CubeLinerBR> GetPointLines()
        { return Data.LinesR.OfType<CubeLinerBR>().ToList(); }



        //--------

        internal void SetView(PictureBox view)
        {
            // Each call adds another handler, so calling it twice runs the handler twice per
            // paint.
            view.Paint += view_Paint;
        }

        private void view_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            BrCubeRecter sl = Data.SlctData.GetCube();
            // Nothing is done when no cube is selected.
            if (sl == null)
            {
                //nullImage
                return;
            }

            sl.GetImage();
        }
    }
}

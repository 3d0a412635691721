/*
 * Thin border controls built on PushRecter that paint one edge, the full rectangle or nothing. The
 * choice comes from the BordPtn passed to the constructor and kept in btn. MyBorder draws with
 * DrawTool.Pen, and MyBorderPlus keeps that drawing and adds a second line in
 * DrawTool.LightGrayPen.
 */
using DalnoBex;
using System.Windows.Forms;
using System.Drawing;

namespace GeneralR {
    public class MyBorder : PushRecter {
        protected BordPtn btn = BordPtn.None;//None

        /// <summary>
        /// Thickness in pixels given to the bordered side: width for Left and Right, height for Top
        /// and Bottom. All and None leave the size unchanged.
        /// </summary>
        private readonly int len = 8;

        public MyBorder(BordPtn b) {
            btn = b;

            if (b == BordPtn.Left || b == BordPtn.Right) this.Width = len;
            if (b == BordPtn.Top || b == BordPtn.Bottom) this.Height = len;

            if (b == BordPtn.Left || b == BordPtn.Right) this.Cursor = Cursors.VSplit;
            if (b == BordPtn.Top || b == BordPtn.Bottom) this.Cursor = Cursors.HSplit;

        }

        public MyBorder(BordPtn b, Control prnt) {
            // Parent is assigned first here, so the control is already attached to prnt when
            // Width, Height and Cursor are set.
            Parent = prnt;

            if (b == BordPtn.Left || b == BordPtn.Right) this.Width = len;
            if (b == BordPtn.Top || b == BordPtn.Bottom) this.Height = len;

            btn = b;

            if (b == BordPtn.Left || b == BordPtn.Right) this.Cursor = Cursors.VSplit;
            if (b == BordPtn.Top || b == BordPtn.Bottom) this.Cursor = Cursors.HSplit;
        }

        protected override void BordDraw(Graphics g, Rectangle rect) {//サイズ変更前提の記述
            // Only btn picks the shape; the flags passed to CornerPoint choose the two ends of
            // each edge line.
            switch (btn) {
                case BordPtn.All:
                    g.DrawRectangle(DrawTool.Pen, rect);
                    break;
                case BordPtn.Left:
                    g.DrawLine(DrawTool.Pen, rect.CornerPoint(true, true), rect.CornerPoint(true, false));
                    break;
                case BordPtn.Right:
                    g.DrawLine(DrawTool.Pen, rect.CornerPoint(false, true), rect.CornerPoint(false, false));
                    break;
                case BordPtn.Top:
                    g.DrawLine(DrawTool.Pen, rect.CornerPoint(true, true), rect.CornerPoint(false, true));
                    break;
                case BordPtn.Bottom:
                    g.DrawLine(DrawTool.Pen, rect.CornerPoint(true, false), rect.CornerPoint(false, false));
                    break;
                case BordPtn.None:
                    break;
            }
        }

    }

    public class MyBorderPlus : MyBorder {
        public MyBorderPlus(BordPtn b) : base(b) { }
        public MyBorderPlus(BordPtn b, Control p) : base(b, p) { }

        protected override void BordDraw(Graphics g, Rectangle rect) {
            base.BordDraw(g, rect);

            var pen = DrawTool.LightGrayPen;

            // Each second line repeats the base call with one flag flipped: the first flag for
            // Left and Right, the second for Top and Bottom. All and None add nothing.
            switch (btn) {
                case BordPtn.All:
                    break;
                case BordPtn.Left:
                    g.DrawLine(pen, rect.CornerPoint(false, true), rect.CornerPoint(false, false));
                    break;
                case BordPtn.Right:
                    g.DrawLine(pen, rect.CornerPoint(true, true), rect.CornerPoint(true, false));
                    break;
                case BordPtn.Top:
                    g.DrawLine(pen, rect.CornerPoint(true, false), rect.CornerPoint(false, false));
                    break;
                case BordPtn.Bottom:
                    g.DrawLine(pen, rect.CornerPoint(true, true), rect.CornerPoint(false, true));
                    break;
                case BordPtn.None:
                    break;
            }

        }

    }

}

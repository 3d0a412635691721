/*
 * Manages a rectangular selection in image coordinates on the picture box. A left press starts a
 * new rectangle, or a move if the press falls inside the current one, and temporarily attaches
 * move and up handlers that detach themselves on release. A right release shows a context menu
 * once. The selection lives in static fields that ViewState.PosModeDraw reads when painting.
 */
using static DalnoBex.DrawTool;
using static DalnoBex.Extend_Cms;
using System;
using System.Drawing;
using System.Security.AccessControl;
using System.Windows.Forms;

namespace DropTray.OnView.Rects
{
    internal static class Serect
    {
        /// <summary>
        /// Anchor point in image coordinates: where the drag began, or in move mode the last
        /// pointer position.
        /// </summary>
        private static Point memo;
        internal static Rectangle serect;
        /// <summary>
        /// True while an existing selection is being moved rather than redrawn.
        /// </summary>
        private static bool srDrag;

        internal static void SerectReset()
        {
            serect = Rectangle.Empty;
        }

        /// <summary>
        /// The handlers added here are removed in SrctCreate_Up and SrctCreate_Up_Right, so each
        /// press adds exactly one set.
        /// </summary>
        internal static void SerectMouseDown(MouseEventArgs e,PictureBox view)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point m = ViewState.GetPointOnCurrent(new Point(e.X, e.Y));

                if (!serect.IsEmpty && serect.Contains(m))
                {
                    srDrag = true;
                }

                view.MouseMove += SrctCreate_Move;
                view.MouseUp += SrctCreate_Up;
                memo = m;
                IceForm.State.Text = m.ToString();
            }

            else if(e.Button== MouseButtons.Right)
            {
                view.MouseUp += SrctCreate_Up_Right;
            }
        }

        internal static void SrctCreate_Move(object sender,MouseEventArgs e)
        {
            Point m = ViewState.GetPointOnCurrent(new Point(e.X, e.Y));

            int x = Math.Min(m.X, memo.X);
            int y = Math.Min(m.Y, memo.Y);
            int w = m.X - memo.X;
            int h = m.Y - memo.Y;



            // Moving adds only the delta since the previous event and then resets the anchor, so
            // each step is incremental. Creating rebuilds a normalised rectangle from the fixed
            // anchor. With anchor (10,10) and pointer (4,20) that gives (4,10,6,10).
            if (srDrag)
            {
                serect.X += w;
                serect.Y += h;
                memo = m;
            }
            else
            {
                serect = new Rectangle(x, y, Math.Abs(w), Math.Abs(h));
            }
            IceForm.State.Text = serect.ToString();
            IceForm.ReView(ViewReflect.Freeze);
        }


        internal static void SrctCreate_Up(object sender, MouseEventArgs e)
        {
            srDrag = false;
            (sender as PictureBox).MouseMove -= SrctCreate_Move;
            (sender as PictureBox).MouseUp -= SrctCreate_Up;
            (sender as PictureBox).Invalidate();
        }

        internal static void SrctCreate_Up_Right(object sender,MouseEventArgs e)
        {
            var cms = IceForm.ClearMenu;

            var menu = new ToolStripMenuItem("test");
            menu.Click += (s, ev) => { return; };
            cms.Items.Add(menu);

            cms.Show_MouseDif();
            (sender as PictureBox).MouseUp -= SrctCreate_Up_Right;
        }

        private static void MenuiTem()
        {
            var rw = IceForm.Free.GetOperate(Para.Operate);


            var bar = Rawser.GetPData.ViewSettable(rw);
            if (bar == null) return;
            Rawser.GetPData.NearView(bar, true);

            var item = new ToolStripMenuItem("ViewSet");
            item.Click += (s, e) => {
                bar.ViewSet = null;
            };
        }
    }
}

/*
 * A 150x30 toolbar control with four 30-pixel buttons that step the main tray's RevFrame by -3,
 * -1, +1 and +3. The current value is printed between the second and third buttons. Clicks are
 * hit-tested against precomputed rectangles, and each change repaints the control. All reads and
 * writes go through TrayRevFrame. GetForToolStrip wraps a new instance in a ToolStripControlHost.
 */
namespace DropTray.Parts
{
    using System;
    using System.Windows.Forms;

    using System.Drawing;
    using DropTray.Raws.Joint;

    class RevFrameControler : Control
    {
        readonly int boxWH = 30;
        Rectangle[] rects = new Rectangle[4];

        public RevFrameControler()
        {
            this.Width = 150;
            this.Height = 30;

            // Buttons sit at x = 0, 30, 90 and 120; the extra boxWH for indices 2 and 3 leaves the
            // 60 to 90 gap where the value is drawn at (60,5).
            for (int i = 0; i < rects.Length; i++)
            {
                int x = i * boxWH;
                if (i > 1) x += boxWH;

                rects[i] = new Rectangle(x, 0, boxWH, boxWH);
            }

            this.Paint += this.OutFrameControler_Paint;
            this.MouseDown += RevFrameControler_MouseDown;
        }

        private void OutFrameControler_Paint(object sender,PaintEventArgs e)
        {
            var g = e.Graphics;
            for (int i = 0; i < rects.Length; i++)
            {
                _RectPaint(g, rects[i], i);
            }

            String dsp;
            // {0,3} right-aligns the number in at least three characters.
            dsp = String.Format("{0,3}", TrayRevFrame);
            g.DrawString(dsp, DrawToolI.Font, DrawToolI.BlackBrush, new Point(60, 5));
        }
        
        /// <summary>
        /// Each button is a chevron set drawn over five evenly spaced x positions, reversed for
        /// buttons 2 and 3 so they point right. Buttons 0 and 3, the steps of 3, draw three nested
        /// chevrons, and buttons 1 and 2 draw one. Example: button 0 has w 29, so x = 0, 7, 14, 21,
        /// 29, and its middle chevron runs through (21,0), (7,14) and (21,29).
        /// </summary>
        private void _RectPaint(Graphics g,Rectangle rect,int i)
        {
            int left = rect.Left;
            int top = rect.Top;

            int w = rect.Width - 1;
            int h = rect.Height - 1;
            int c = top + (h / 2);
            int b = top + h;

            int[] x = new int[5];

            if (i< 2 )
            {
                x[0] = left;
                x[1] = left + w / 4;
                x[2] = left + w * 2 / 4;
                x[3] = left + w * 3 / 4;
                x[4] = left + w;
            } else
            {
                x[4] = left;
                x[3] = left + w / 4;
                x[2] = left + w * 2 / 4;
                x[1] = left + w * 3 / 4;
                x[0] = left + w;
            }

            if (i == 0 || i == 3)
            {
                g.DrawLine(DrawToolI.Pen, x[2], top, x[0], c);
                g.DrawLine(DrawToolI.Pen, x[0], c, x[2], b);
            }

            g.DrawLine(DrawToolI.Pen, x[3], top, x[1], c);
            g.DrawLine(DrawToolI.Pen, x[1], c, x[3], b);

            if (i == 0 || i==3)
            {
                g.DrawLine(DrawToolI.Pen, x[4], top, x[2], c);
                g.DrawLine(DrawToolI.Pen, x[2], c, x[4], b);
            }

            g.DrawRectangle(DrawToolI.Pen, left, top, w, h);
        }

        /// <summary>
        /// The getter returns 0 and the setter does nothing when IceForm.Free.Raw is not a
        /// MainTray, so clicks then change nothing; no bounds are applied here.
        /// </summary>
        private int TrayRevFrame
        {
            get
            {
                var ma = IceForm.Free.Raw as MainTray;

                if (ma == null) return 0;

                return ma.RevFrame;
            }

            set
            {
                var ma = IceForm.Free.Raw as MainTray;

                if (ma == null ) return;

                ma.RevFrame = value;
            }
        }

        /// <summary>
        /// The first rectangle containing the click handles it; clicks in the gap around the value
        /// match none and are ignored.
        /// </summary>
        private void RevFrameControler_MouseDown(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < rects.Length; i++)
            {
                Point p = new Point(e.X, e.Y);

                if (rects[i].Contains(p))
                {
                    _DownButton(i);
                    return;
                }
            }
        }

        private void _DownButton(int i)
        {
            switch (i)
            {
                case 0:
                    this.TrayRevFrame -= 3;
                    break;
                case 1:
                    this.TrayRevFrame -= 1;
                    break;
                case 2:
                    this.TrayRevFrame += 1;
                    break;
                case 3:
                    this.TrayRevFrame += 3;
                    break;
            }
            this.Invalidate();
        }

        public static ToolStripControlHost GetForToolStrip()
        {
            ToolStripControlHost host = new ToolStripControlHost(new RevFrameControler());

            return host;
        }
    }
}

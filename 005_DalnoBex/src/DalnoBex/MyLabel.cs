/*
 * Draws a label-like control whose text is vertically centered on one line, with a red bar painted
 * first to show progress and a line drawn last with DrawTool.Pen. ProcessData holds the progress
 * counters that the paint handler reads. ProcessDevider pairs such counters with a control, so
 * each Start, Next or End call repaints that control at once.
 */
using System.Windows.Forms;
using System.Drawing;

namespace DalnoBex
{
    public class MyLabel : UserControl
    {
        StringFormat MyFormat { get; } = new StringFormat();
        Font MyFont;

        ProcessData prc = new ProcessData();

        public MyLabel()
        {
            var sf = MyFormat;
            sf.LineAlignment = StringAlignment.Center;
            sf.Trimming = StringTrimming.EllipsisPath;
            sf.FormatFlags = StringFormatFlags.NoWrap;

            MyFont = new Font("MS UI Gothic", 9, FontStyle.Regular,GraphicsUnit.Point,0x80);

            DoubleBuffered = true;

            Paint += MyLabel_Paint;
        }

        private void MyLabel_Paint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            var rect = this.GetDrawRect();
            ProcessPaint(g, rect);

            // The text is shifted down two pixels and shortened by the same amount, so it stays
            // within the drawing rectangle.
            var rect2 = new Rectangle(
                rect.X,
                rect.Y + 2,
                rect.Width,
                rect.Height - 2);
            g.DrawString(Text, MyFont, DrawTool.BlackBrush, rect2, MyFormat);
            g.DrawLine(DrawTool.Pen, rect.LT(), rect.RT());

        }

        private void ProcessPaint(Graphics g,Rectangle rect)
        {
            if (!prc.IsProcessing) return;

            var (c, m) = prc.States;
            // For example, 3 of 10 steps in a 200-pixel-wide rectangle gives 0.3 and a 60-pixel
            // bar. m is never zero here, because IsProcessing requires a nonzero max.
            float calc = (float)c / m;
            int ratio = (int)(rect.Width * calc);
            rect.Width = ratio;

            using (Brush b = DrawTemp.GetBrush(Color.Red, 38))// 15% 38
            {
                g.FillRectangle(b, rect);
            }
        }

        public ProcessData ThisProcess { get => prc; }
    }

    public class ProcessData
    {
        private int maxProcess;
        private int currentProcess;

        public bool IsProcessing => maxProcess != 0;

        public (int curnt,int max) States => (currentProcess, maxProcess);

        public void ProcessNext()
        {
            // Counting stops at max: reaching it calls ProcessEnd, which clears max, so
            // IsProcessing becomes false and no bar is drawn.
            if (!IsProcessing) return;

            currentProcess++;
            if (currentProcess == maxProcess)
            {
                ProcessEnd();
            }
        }

        public void ProcessStart(int max)
        {
            maxProcess = max;
            currentProcess = 0;
        }

        public void ProcessEnd() => maxProcess = 0;
    }

    public class ProcessDevider
    {
        private Control c;
        private ProcessData p;

        /// <summary>
        /// Until Set has been given both a control and counters, Start, Next and End do nothing.
        /// </summary>
        public void Set(Control cc, ProcessData pp)
        {
            c = cc;
            p = pp;
        }

        public void Start(int max)
        {
            if (c == null || p == null) return;
            p.ProcessStart(max);
            c.Refresh();
        }

        public void Next()
        {
            if (c == null || p == null) return;
            p.ProcessNext();
            c.Refresh();
        }

        public void End()
        {
            if (c == null || p == null) return;
            p.ProcessEnd();
            c.Refresh();
        }

    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using IceDatas;

namespace DropTray.Forms
{
    /// <summary>
    /// Numeric input (数値入力) for a position: x, y, zoom % and alpha %. PosSet copies the inputs
    /// into pos; the caller reads pos after OK.
    /// </summary>
    public class PosSetForm : Form
    {
        public Pos pos;
        NumericUpDown nX, nY, nZoom, nAlpha;

        public PosSetForm(Pos pos)
        {
            this.pos = pos;
            this.Text = "数値入力";
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false; this.MinimizeBox = false;
            this.ShowInTaskbar = false; this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(250, 200);

            nX = Row("X", 10, (decimal)pos.PointX, -100000, 100000);
            // Y is shown upward-positive, as Pos.ToString shows it in the state bar (ReversePoint).
            nY = Row("Y", 45, (decimal)pos.ReversePoint.Y, -100000, 100000);
            nZoom = Row("倍率 (%)", 80, (decimal)pos.Zoom, 0, 100000);
            nAlpha = Row("透明度 (%)", 115, (decimal)pos.Alpha, 0, 100);

            Button btOK = new Button() { Text = "OK", DialogResult = DialogResult.OK, Parent = this, Left = 60, Top = 160 };
            Button btNO = new Button() { Text = "キャンセル", DialogResult = DialogResult.Cancel, Parent = this, AutoSize = true, Left = 150, Top = 160 };
            this.AcceptButton = btOK;
            this.CancelButton = btNO;
        }

        NumericUpDown Row(string label, int top, decimal value, decimal min, decimal max)
        {
            new Label() { Text = label, Parent = this, Left = 10, Top = top + 3, AutoSize = true };
            // Pos keeps tenths, so one decimal place; the start value is brought into range
            // because NumericUpDown throws on an out-of-range Value.
            return new NumericUpDown()
            {
                Parent = this, Left = 120, Top = top, Width = 110,
                Minimum = min, Maximum = max, DecimalPlaces = 1,
                Value = Math.Max(min, Math.Min(max, value))
            };
        }

        /// <summary>
        /// Fills pos from the inputs.
        /// </summary>
        public void PosSet()
        {
            pos.PointX = (float)nX.Value;
            pos.PointY = -(float)nY.Value;
            pos.Zoom = (float)nZoom.Value;
            pos.Alpha = (float)nAlpha.Value;
        }
    }
}

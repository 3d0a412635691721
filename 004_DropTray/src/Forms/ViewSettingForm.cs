using System;
using System.Drawing;
using System.Windows.Forms;
using DropTray.Datas;

namespace DropTray.Forms
{
    /// <summary>
    /// Size / fps / blank dialog for the tray view (サイズ/fps 設定). The inputs start from the given
    /// ViewParams; ProjectSave writes them back into that same object and into DefaultProject.itps.
    /// </summary>
    public class ViewSettingForm : Form
    {
        readonly ViewParams vp;
        NumericUpDown nW, nH, nFps, nBlankW, nBlankH, nOutW, nOutH;

        public ViewSettingForm(ViewParams vp)
        {
            this.vp = vp;
            this.Text = "サイズ/fps 設定";
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false; this.MinimizeBox = false;
            this.ShowInTaskbar = false; this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(320, 200);

            nW = Row("サイズ (幅×高さ)", 10, vp.W, 1, ViewParams.defaultMax, 0, 130);
            nH = Row(null, 10, vp.H, 1, ViewParams.defaultMax, 0, 220);
            nFps = Row("FPS", 45, (decimal)vp.FPS, 1, 1000, 3, 130);
            nBlankW = Row("表示余白 (幅×高さ)", 80, vp.BlankW, 0, ViewParams.defaultMax, 0, 130);
            nBlankH = Row(null, 80, vp.BlankH, 0, ViewParams.defaultMax, 0, 220);
            nOutW = Row("出力余白 (幅×高さ)", 115, vp.OutBlankW, 0, ViewParams.defaultMax, 0, 130);
            nOutH = Row(null, 115, vp.OutBlankH, 0, ViewParams.defaultMax, 0, 220);

            Button btOK = new Button() { Text = "OK", DialogResult = DialogResult.OK, Parent = this, Left = 130, Top = 160 };
            Button btNO = new Button() { Text = "キャンセル", DialogResult = DialogResult.Cancel, Parent = this, AutoSize = true, Left = 220, Top = 160 };
            this.AcceptButton = btOK;
            this.CancelButton = btNO;
        }

        NumericUpDown Row(string label, int top, decimal value, decimal min, decimal max, int places, int left)
        {
            if (label != null) new Label() { Text = label, Parent = this, Left = 10, Top = top + 3, AutoSize = true };
            // NumericUpDown throws on an out-of-range Value, so the start value is brought into range.
            return new NumericUpDown()
            {
                Parent = this, Left = left, Top = top, Width = 80,
                Minimum = min, Maximum = max, DecimalPlaces = places,
                Value = Math.Max(min, Math.Min(max, value))
            };
        }

        /// <summary>
        /// Applies the inputs to the ViewParams given to the constructor and saves them as the
        /// default project view (DefaultProject.itps), which ViewParams.Default then returns.
        /// </summary>
        public void ProjectSave()
        {
            vp.W = (int)nW.Value;
            vp.H = (int)nH.Value;
            vp.FPS = (float)nFps.Value;
            vp.BlankW = (int)nBlankW.Value;
            vp.BlankH = (int)nBlankH.Value;
            vp.OutBlankW = (int)nOutW.Value;
            vp.OutBlankH = (int)nOutH.Value;
            ViewParams.DefaultView_Save(vp);
        }
    }
}

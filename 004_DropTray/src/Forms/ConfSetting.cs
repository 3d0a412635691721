using System;
using System.Drawing;
using System.Windows.Forms;
using DropTray.Files;

namespace DropTray.Forms
{
    /// <summary>
    /// Environment settings (環境設定): the IceParam flags kept in Setting.itps, as check boxes.
    /// SettingsOperate applies them and saves Setting.itps through SettingSaveLoad.
    /// </summary>
    public class ConfSetting : Form
    {
        CheckBox cbGray, cbBView, cbBOut, cbNotPal, cbAutoTrace, cbRenewSel, cbFrameSkip, cbWinSize;

        public ConfSetting()
        {
            this.Text = "環境設定";
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false; this.MinimizeBox = false;
            this.ShowInTaskbar = false; this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(300, 300);

            // Each box starts from the current IceParam value, and the dialog never writes
            // IceParam itself. Cancel therefore leaves the settings as they were. The boxes sit 30
            // px apart.
            cbGray = Check("番号の無いコマにグレーの番号を描画", 10, IceParam.GrayNumbersDraw);
            cbBView = Check("クロスフェード B方式 (表示)", 40, IceParam.UseCrossVerB_View);
            cbBOut = Check("クロスフェード B方式 (出力)", 70, IceParam.UseCrossVerB_OutPut);
            cbNotPal = Check("表示の合成を並列処理しない", 100, IceParam.NotPallarelCompo);
            cbAutoTrace = Check("オートトレース", 130, IceParam.AutoTrace);
            cbRenewSel = Check("更新は選択範囲のみ", 160, IceParam.DefaultRenewSelect);
            cbFrameSkip = Check("フレームスキップ", 190, IceParam.FrameSkip);
            cbWinSize = Check("ウィンドウサイズを保存", 220, IceParam.WindowSizeSave);

            // Setting Parent adds the button to Controls. DialogResult closes the dialog with that
            // result.
            Button btOK = new Button() { Text = "OK", DialogResult = DialogResult.OK, Parent = this, Left = 110, Top = 260 };
            Button btNO = new Button() { Text = "キャンセル", DialogResult = DialogResult.Cancel, Parent = this, AutoSize = true, Left = 200, Top = 260 };
            this.AcceptButton = btOK;
            this.CancelButton = btNO;
        }

        CheckBox Check(string text, int top, bool value)
        {
            // AutoSize keeps the long labels from being clipped at the fixed 300 px width.
            return new CheckBox() { Text = text, Checked = value, Parent = this, Left = 15, Top = top, AutoSize = true };
        }

        /// <summary>
        /// Applies the check boxes to IceParam and saves Setting.itps.
        /// </summary>
        public void SettingsOperate()
        {
            // All eight flags are written before the save, so Setting.itps holds exactly the
            // boxes' state. This only happens when SettingsOperate is called.
            IceParam.GrayNumbersDraw = cbGray.Checked;
            IceParam.UseCrossVerB_View = cbBView.Checked;
            IceParam.UseCrossVerB_OutPut = cbBOut.Checked;
            IceParam.NotPallarelCompo = cbNotPal.Checked;
            IceParam.AutoTrace = cbAutoTrace.Checked;
            IceParam.DefaultRenewSelect = cbRenewSel.Checked;
            IceParam.FrameSkip = cbFrameSkip.Checked;
            IceParam.WindowSizeSave = cbWinSize.Checked;
            SettingSaveLoad.MainSetting_Save();
        }
    }
}

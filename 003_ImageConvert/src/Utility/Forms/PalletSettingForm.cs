using System.Collections.Generic;
using System.Windows.Forms;


namespace Utility.Forms {

    /// <summary>
    /// Picks a palette, an added (filter) code and the flag text. A blank entry gives null, which
    /// keeps the inherited value (PalletInfo.Override); NothingWord clears it.
    /// </summary>
    public class PalletSettingForm : Form {

        /// <summary>
        /// Always the second item of each list. Choosing it returns this text itself, not null, so
        /// callers can tell "clear" from "keep".
        /// </summary>
        public static string NothingWord => "（無し）";

        private readonly ComboBox cbPallet = new ComboBox();
        private readonly ComboBox cbAdd = new ComboBox();
        private readonly TextBox tbFlag = new TextBox();

        public PalletSettingForm() {
            this.Text = "パレット設定";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false; this.MinimizeBox = false;
            this.ClientSize = new System.Drawing.Size(300, 130);
            int y = 10;
            // Rows are 28 px apart from y = 10: tops 10, 38 and 66, and the buttons go at 94.
            foreach(var (name, c) in new (string, Control)[] { ("パレット", cbPallet), ("追加コード", cbAdd), ("フラグ", tbFlag) }) {
                this.Controls.Add(new Label { Text = name, Left = 10, Top = y + 3, Width = 70 });
                c.SetBounds(85, y, 200, 20);
                this.Controls.Add(c);
                y += 28;
            }
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 125, Top = y };
            var cancel = new Button { Text = "キャンセル", DialogResult = DialogResult.Cancel, Left = 210, Top = y };
            this.Controls.Add(ok);
            this.Controls.Add(cancel);
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }

        public void SetList(string[] pallets, List<string> codes) {
            SetItems(cbPallet, pallets);
            SetItems(cbAdd, codes);
        }
        private static void SetItems(ComboBox cb, IEnumerable<string> items) {
            cb.Items.Clear();
            // The list is blank first, then NothingWord, then the given items. Null items leave
            // only those two entries.
            cb.Items.Add("");
            cb.Items.Add(NothingWord);
            if(items != null) foreach(var i in items) cb.Items.Add(i);
        }

        public void SetCurrent(string name, string addCode, string flag) {
            // Sets Text rather than SelectedItem, so a name missing from the list still shows and
            // is returned unchanged.
            cbPallet.Text = name ?? "";
            cbAdd.Text = addCode ?? "";
            tbFlag.Text = flag ?? "";
        }

        public string PalletName => NullIfBlank(cbPallet.Text);
        public string AddName => NullIfBlank(cbAdd.Text);
        public string FlagText => NullIfBlank(tbFlag.Text);

        /// <summary>
        /// Only null or empty gives null. A run of spaces is returned as typed.
        /// </summary>
        private static string NullIfBlank(string s) => string.IsNullOrEmpty(s) ? null : s;
    }
}

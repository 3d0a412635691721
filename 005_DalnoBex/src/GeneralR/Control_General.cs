/*
 * Small modal input dialogs built in code: a free-text form and numeric forms that share a base
 * supplying OK and Cancel buttons. Each button carries a DialogResult and also closes the form, so
 * a caller shows the form, checks the result, then reads the value.
 */
using System;

using System.Windows.Forms;
using System.Drawing;

using DalnoBex;

namespace GeneralR
{
    /// <summary>
    /// KeyPreview lets the form's KeyDown see Return first, so pressing Return anywhere accepts the
    /// dialog.
    /// </summary>
    public class PaletteTextForm : Form
    {
        public PaletteTextForm(string st) : this()
        {
            tb.Text = st;
        }
        public TextBox tb = new TextBox();

        public PaletteTextForm()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ShowInTaskbar = false;

            ShowIcon = false;

            this.Text = "テキスト入力";

            this.Width = 300;
            this.Height = 150;
            Button btOK = new Button();
            Button btNO = new Button();
            btOK.Text = "OK"; btNO.Text = "キャンセル";

            btOK.Parent = this; btOK.DialogResult = DialogResult.OK;
            btOK.Left = 80; btOK.Top = 80;
            btNO.Parent = this; btNO.DialogResult = DialogResult.Cancel;
            btNO.Left = 170; btNO.Top = 80;

            
            tb.Width = 250;
            tb.Parent = this;
            tb.Left = 10; tb.Top = 10;

            KeyPreview = true;
            this.KeyDown += new KeyEventHandler(PaletteTextForm_KeyDown);

            this.Shown += (a, b) => { tb.Focus(); };
        }

        void PaletteTextForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Empty text comes back as null, so callers only need a null check.
        /// </summary>
        public string GetText()
        {
            if (tb.Text == null) return null;
            if (tb.Text.Length > 0)
                return tb.Text;
            else
                return null;
        }
    }
    /// <summary>
    /// The label under the input shows the clamped value live, or "--" for text that does not
    /// parse.
    /// </summary>
    public class NumForm : MyFormPrime
    {
        public NumForm(string txt = "数値入力")
        {
            this.Text = txt;
            this.Size = new Size(300, 150);
            
            tx.Width = 150;
            ObjectSetter(tx, 50, 20);
            ObjectSetter(lb, 50, 45);
            tx.TextChanged += new EventHandler(tx_TextChanged);

            ObjectSetter(okButton, 80, 80);
            ObjectSetter(cancelButton, 180, 80);

        }
        private int minNum;
        /// <summary>
        /// The range defaults to 0..100 until SetMinMax is called; SetMinMax does not check that
        /// min is at most max.
        /// </summary>
        private int maxNum = 100;
        public void SetMinMax(int min, int max)
        {
            minNum = min;
            maxNum = max;
        }
        void tx_TextChanged(object sender, EventArgs e)
        {
            int n;
            if (TryGet_Num(out n))
            {
                lb.Text = n.ToString();
            }
            else
                lb.Text = "--";

            lb.Invalidate();
        }

        /// <summary>
        /// Out-of-range numbers are clamped rather than rejected: with 0..100, 250 gives 100 and -5
        /// gives 0. Text that int.Parse throws on (empty, non-digit, outside the int range) returns
        /// false with res = 0.
        /// </summary>
        public bool TryGet_Num(out int res)
        {
            try
            {
                int n = int.Parse(tx.Text);
                if (n < minNum) n = minNum;
                else if (maxNum < n) n = maxNum;
                res = n;
                return true;
            }
            catch { }
            res = 0;
            return false;
        }

        TextBox tx = new TextBox();
        Label lb = new Label();
    }
    public class PercentForm : MyFormPrime
    {
        public PercentForm(int n)
        {
            this.Size = new Size(350, 150);
            this.Text="数値入力";
            ObjectSetter(numberText, 30, 10);
            ObjectSetter(okButton, 50, 50);
            ObjectSetter(cancelButton, 150, 50);
        }

        TextBox numberText=new TextBox();
    }
    public abstract class MyFormPrime : Form
    {
        protected Button okButton = new Button();
        protected Button cancelButton = new Button();
        public MyFormPrime()
        {
            okButton.DialogResult = DialogResult.OK;
            cancelButton.DialogResult = DialogResult.Cancel;

            okButton.Text = "OK";
            cancelButton.Text = "Cancel";

            okButton.Click += new EventHandler(closeButton_Click);
            cancelButton.Click += new EventHandler(closeButton_Click);

            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.ShowInTaskbar = false;

            ShowIcon = false;
        }

        /// <summary>
        /// Setting Parent is what adds the control to the form and makes it visible.
        /// </summary>
        protected void ObjectSetter(Control c, int left, int top)
        {
            c.Left = left;
            c.Top = top;
            c.Parent = this;
        }
        /// <summary>
        /// With ShowDialog, the DialogResult on the button already closes the form; this explicit
        /// Close also closes a form shown modelessly.
        /// </summary>
        void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}

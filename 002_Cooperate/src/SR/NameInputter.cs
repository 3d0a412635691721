/*
 * Provides text-entry panels. NameInputterToHost passes completion to a callback set by its host,
 * fired by its button or by Enter in the text box. NameInputter ends its parent form with an OK
 * result in the same two ways. NameInputterNumVer reuses NameInputter for integer input by
 * removing the suffix label. Empty text reads back as null from NameInputterToHost.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Cooperate.SR
{
    class NameInputterToHost : UserControl
    {
        TextBox tb = new TextBox();
        private Action callback = null;

        internal NameInputterToHost()
        {
            tb.Size = new Size(200, 30);
            tb.Parent = this;
            var btc = new Button()
            {
                Parent = this,
                Size = new Size(120, 30),
                Left = 40,
                Top = 50,
                Text = "変更",
            };
            btc.Click += (s, e) => 
            {
                CallBackRun();
            };
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Enter in the focused box is consumed here, so it acts like the button and does not
            // reach the default dialog key handling.
            if (tb.Focused && (keyData & Keys.KeyCode) == Keys.Return)
            {
                CallBackRun();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        internal void SetCloseBack(Action act)
        {
            callback = act;
        }
        private void CallBackRun()
        {
            // With no callback set, the button and Enter do nothing.
            if(callback != null) { callback(); }
        }

        internal void BoxActive()
        {
            if (tb != null) { tb.Focus(); }
        }
        internal string GetName()
        {
            if (tb == null) { return null; }
            string s = tb.Text;
            if (s == null || s.Length == 0) { return null; }
            return s;
        }
    }


    class NameInputter : UserControl
    {
        TextBox tb = new TextBox();

        internal NameInputter()
        {
            ClientSize = new Size(300, 150);
            Text = "名前の変更";

            tb.Font = DalnoBex.DrawTemp.GetFontSans(12);
            tb.Parent = this;
            tb.Location = new Point(10, 10);
            tb.Size = new Size(250, 30);
            var lb = new Label();
            lb.Parent = this;
            lb.Text = ".psd";
            lb.AutoSize = true;
            // The label sits just after the box and is bottom-aligned with it, using the label's
            // auto-sized height.
            lb.Left = tb.Right;
            lb.Top = tb.Bottom - lb.Height;

            //okb
            var btc = new Button()
            {
                Parent = this,
                Size = new Size(120, 30),
                Location = new Point(90, 80),
                Text = "OK",
            };
            btc.Click += (s, e) => 
            {
                EndForm();
            };
        }


        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (tb.Focused && (keyData & Keys.KeyCode) == Keys.Return)
            {
                EndForm();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }
        internal void EndForm()
        {
            // Setting DialogResult closes a Form parent shown modally; with any other kind of
            // parent nothing happens.
            var pr = this.Parent as Form;
            if (pr != null) { pr.DialogResult = DialogResult.OK; }
        }


        // 外部から
        internal string GetName()
        {
            if (tb != null)
            {
                string s = tb.Text;
                if (!DalnoBex.Extend_None.IsNothing(s)) { return s; }
            }
            return null;
        }
    }

    // 数値
    class NameInputterNumVer : NameInputter
    {
        internal NameInputterNumVer() : base()
        {
            Text = "数値の入力";

            // Removes the suffix label that the base constructor added.
            foreach (Control c in Controls)
            {
                if (c is Label)
                {
                    Controls.Remove(c);
                }
            }
        }

        internal int GetNum()
        {
            var ss = GetName();
            if (ss != null)
            {
                int ii = 0;
                // Text that does not parse gives 0, the same as no text, so a caller cannot tell
                // either case from a typed 0.
                int.TryParse(ss, out ii);
                return ii;
            }
            return 0;
        }
    }
}

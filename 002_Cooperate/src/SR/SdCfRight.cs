/*
 * Creates and drives a panel for editing the output file name of one SendOptionData. Prepare
 * creates the labels, text boxes and OK button on a parent control, and LayoutR positions them
 * inside a rectangle, so Prepare must come first. The data flow is SetList, then TargetSelect to
 * pick an entry by index, then DataReload to fill the boxes. DataReturn, which the OK button also
 * runs, writes the edited name back. Every change to the file-name box runs StateReload, which
 * shows SrPathCheck's result for folder, name and extension in lbOver.
 */
using Cooperate.MyRoot;
using DalnoBex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Cooperate.SR
{
    internal class SdCfRight
    {
        /// <summary>
        /// Starts as an empty array so that SearchList and TargetSelect work before SetList.
        /// SetList replaces it with an array snapshot, so later changes to the passed list are not
        /// seen.
        /// </summary>
        private SendOptionData[] Datas = new SendOptionData[0];
        /// <summary>
        /// The entry being edited. It is null when TargetSelect received an index outside Datas.
        /// </summary>
        private SendOptionData Data;

        internal void SetList(List<SendOptionData> list)
        {
            Datas = list.ToArray();
        }

        /// <summary>
        /// Returns the position in the snapshot, or -1 when absent. Array.IndexOf compares with
        /// Equals, which means by reference unless SendOptionData overrides it.
        /// </summary>
        internal int SearchList(SendOptionData data)
        {
            return Array.IndexOf(Datas, data);
        }

        Label lbDir;
        Label lbFile;
        Label lbEx;
        Label lbOver;
        TextBox tbFile;
        TextBox tbDir;

        Button btOk;
        /// <summary>
        /// Must run before LayoutR, DataReload or DataReturn, because those read the controls
        /// created here.
        /// </summary>
        internal void Prepare(Control prnt)
        {
            PrepareLabel(prnt);
            PrepareTxtBox(prnt);
            PrepareButton(prnt);
        }

        private void PrepareLabel(Control prnt)
        {
            var seti = new Action<Control, string>((c, st) =>
            {
                c.Parent = prnt;
                c.Text = st;
                c.AutoSize = true;
            });

            lbDir = new Label();
            seti(lbDir, "保存フォルダ");
            lbFile = new Label();
            seti(lbFile, "保存ファイル名");
            lbEx = new Label();
            // This label's text is the extension that StateReload passes to the path check.
            seti(lbEx, ".psd");

            lbOver = new Label();
            // Placeholder text, replaced by the first StateReload.
            seti(lbOver, "StateLabel");
        }

        private void PrepareTxtBox(Control prnt)
        {
            tbDir = new TextBox();
            tbDir.Parent = prnt;
            tbDir.Font = DalnoBex.DrawTemp.GetFont(10);
            tbDir.Multiline = true;
            // Disabled, so the user cannot edit the folder; only DataReload sets its text.
            tbDir.Enabled = false;
            tbDir.Text = "---unknown----";

            tbFile = new TextBox();
            tbFile.Parent = prnt;
            tbFile.Width = 150;
            tbFile.Font = DalnoBex.DrawTemp.GetFontSans(15);
            // The handler is hooked here, so it also fires when DataReload changes the text.
            tbFile.TextChanged += (s, e) => StateReload();
        }

        private void PrepareButton(Control prnt)
        {
            btOk = new Button();
            btOk.Parent = prnt;
            btOk.Text = "OK";
            btOk.Size = new System.Drawing.Size(120, 50);
            btOk.Click += (s, e) => DataReturn();
        }

        /// <summary>
        /// Places the controls in two rows at 30 and 120 pixels below the rectangle's top. The text
        /// boxes stretch to end 10 pixels left of the extension label, which sits 30 pixels from
        /// the right edge. Because the offsets use the AutoSize labels' measured widths, Prepare
        /// must have run first.
        /// </summary>
        internal void LayoutR(System.Drawing.Rectangle Rr)
        {
            int xS = Rr.X;
            int yS = Rr.Y;
            var seti = new Action<Control, int, int>((c, y, x) =>
            {
                c.Top = yS + y;
                c.Left = xS + x;
            });

            seti(lbDir, 30, 30);
            seti(tbDir, 30, 30 + lbDir.Width + 15);

            seti(lbFile, 120, 30);
            seti(tbFile, 120, 30 + lbFile.Width + 15);
            // Aligns the bottom of lbEx with the bottom of tbFile. Example: with tbFile 30 high
            // and lbEx 18 high, the top is 120 + 12 = 132.
            seti(lbEx, 120 + tbFile.Height - lbEx.Height, Rr.Width - lbEx.Width - 30);
            // This line must come after lbEx is placed, because the width is measured up to lbEx's
            // left edge.
            tbFile.Width = lbEx.Left - tbFile.Left - 10;

            tbDir.Size = new System.Drawing.Size(lbEx.Left - tbDir.Left - 10, 70);

            seti(lbOver, 120 + 60, 120);

            // Pins the button 30 pixels above the bottom and 70 pixels in from the right of the
            // rectangle.
            seti(btOk, Rr.Height - btOk.Height - 30, Rr.Width - btOk.Width - 70);
        }

        internal void TargetSelect(int index)
        {
            // An out-of-range index clears the selection instead of throwing.
            if (Datas.IndexContains(index))
            {
                this.Data = Datas[index];
            }
            else
            {
                this.Data = null;
            }
        }

        internal void DataReload(SrUnit unit)
        {
            var data = Data;
            if (data != null)
            {
                tbFile.Text = data.HeadName;
            }
            else
            {
                tbFile.Text = "";
            }
            // Prefers the loaded project's folder and falls back to the PSD file's folder. A null
            // result leaves the box empty.
            tbDir.Text = unit.Prm.ProjectFolder(true);
            // Called explicitly because the folder box has no change handler. Also, tbFile raises
            // TextChanged only when its text actually differs, so this call covers the case where
            // the name stays the same.
            StateReload();
        }

        internal void DataReturn()
        {
            var data = Data;
            if (data != null)
            {
                var s = tbFile.Text;
                // An empty box is stored as null rather than as an empty name.
                data.HeadName = s.Length == 0 ? null : s;
            }
        }

        private void StateReload()
        {
            var dir = tbDir.Text;
            var head = tbFile.Text;
            var ex = lbEx.Text;

            lbOver.Text = SrPathCheck.CheckPath_ToString(dir, head, ex);
        }
    }
}

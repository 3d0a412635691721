/*
 * These WinForms user controls edit two kinds of palette file: name lists (.itpn), stored as one
 * name per line, and append settings (.itpa), stored as key and value line pairs. Each editor
 * loads the first matching file dropped on it into its controls. Its button then saves: the first
 * save asks for a path, and later saves overwrite the remembered one. PalletAndAppend stacks the
 * two editors and shows or hides the append panel under the name list. PalletAppendCont2 is a
 * separate multiline text editor with OK and Cancel buttons.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Text;
using ImageCD.PalletData;
using GeneralR;
using DalnoBex;
using SysPath = DalnoBex.SysPath;

namespace ColorPick.ViewForm.Append
{
    public class PalletNameControl:UserControl
    {
        /// <summary>
        /// Path of the last file loaded or saved; while null, the save button asks for a new file
        /// name.
        /// </summary>
        private string _loadFile;
        private Button btSave;
        private Label label1;
        private ListBox listBox;

        /// <summary>
        /// Setting the path also relabels the button: any path shows "保存", and null blanks the
        /// text, so the label and the stored path stay in step.
        /// </summary>
        private string LoadFile { set { if (value != null) { btSave.Text = "保存"; } else { btSave.Text = ""; }; _loadFile = value; } get => _loadFile; }

        private void InitializeComponent()
        {
            this.btSave = new Button();
            this.listBox = new ListBox();
            label1 = new Label();


            this.SuspendLayout();

            // btSave
            this.btSave.Location = new System.Drawing.Point(149, 108);
            this.btSave.Name = "btSave";
            this.btSave.Size = new System.Drawing.Size(75, 30);
            this.btSave.TabIndex = 0;
            this.btSave.Text = "新規作成";
            this.btSave.UseVisualStyleBackColor = true;
            this.btSave.Click += new System.EventHandler(this.btSave_Click);

            // listBox
            this.listBox.FormattingEnabled = true;
            this.listBox.ItemHeight = 15;
            this.listBox.Location = new Point(3, 3);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(128, 199);
            this.listBox.TabIndex = 1;

            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 205);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 15);
            this.label1.TabIndex = 2;
            this.label1.Text = "not file";


            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.btSave);
            this.Name = "PalletNameControl";
            this.Size = new Size(271, 431);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public PalletNameControl() : base()
        {
            InitializeComponent();

            // Drops are accepted on the control itself, and right-clicks on the list open the edit
            // menu.
            this.AllowDrop = true;
            this.DragEnter += (s, e) => This_DragEnter(s, e);
            this.DragDrop += (s, e) => This_DragDrop(s, e);
            this.listBox.MouseDown += (s, e) => Label_MouseDown(s, e);
        }

        private void This_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {  //ファイルのときはCopy
                e.Effect = DragDropEffects.Copy;
            }
            else
            {  //ファイル以外は受け付けない
                e.Effect = DragDropEffects.None;
            }
        }

        private void This_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first dropped .itpn file is loaded and the rest are ignored; if none of the
            // dropped files matches, nothing changes. The extension test is case-sensitive, so
            // ".ITPN" is skipped.
            foreach (string file in (string[])e.Data.GetData(DataFormats.FileDrop, false))
            {
                if (Path.GetExtension(file) == ".itpn")
                {
                    Lord_FromPath(file);
                    return;
                }
            }
        }

        private void Lord_FromPath(string path)
        {
            // A missing file returns before the label or list is touched.
            if (File.Exists(path) == false) return;
            this.label1.Text = Path.GetFileName(path);
            listBox.Items.Clear();

            // FileShare.ReadWrite lets the file be read while another process holds it open for
            // writing.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader r = new StreamReader(fs))
            {
                string st = r.ReadLine();
                // Every line becomes one item, empty lines included, so a later save writes the
                // same lines back.
                while (st != null)
                {
                    listBox.Items.Add(st);
                    st = r.ReadLine(); // 次の行
                }
            }
            // The path is stored only after the whole read succeeds; if reading throws, the list
            // is already cleared but the old path is kept.
            LoadFile = path;
        }

        private void btSave_Click(object sender, EventArgs e)
        {
            if (LoadFile == null)
            {//新規
                SaveFileDialog sfd = new SaveFileDialog();
                // Cancelling the dialog leaves LoadFile null, so the next click asks again.
                sfd.InitialDirectory = SysPath.PalletFolder;
                sfd.Filter = "|*.itpn";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    string fnm = sfd.FileName;
                    _SaveGo(fnm);
                    LoadFile = fnm;
                }
            }
            else { _SaveGo(LoadFile); }
        }

        private void _SaveGo(string path)
        {
            // FileMode.Create truncates an existing file, and each list item is written as a UTF-8
            // line in list order.
            using (StreamWriter w = new StreamWriter(new FileStream(path, FileMode.Create, System.IO.FileAccess.Write, FileShare.ReadWrite), Encoding.UTF8))
            {
                foreach (string st in listBox.Items)
                {
                    w.WriteLine(st);
                }
            }
        }

        /// <summary>右クリックメニュー</summary>
        private void Label_MouseDown(object sender, MouseEventArgs e)
        {
            // A new menu is built on every right-click. "追加" appends the text returned by
            // PaletteTextForm, skipping null. "削除" removes the selected item.
            if ( e.Button == MouseButtons.Right)
            {
                ToolStripMenuItem mnAdd = new ToolStripMenuItem("追加");
                mnAdd.Click += (a, b) => {
                    PaletteTextForm frm = new PaletteTextForm();
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        string st = frm.GetText();
                        if (st != null)
                        {
                            listBox.Items.Add(st);
                        }
                    }
                };
                ToolStripMenuItem mnDel= new ToolStripMenuItem("削除");
                mnDel.Click += (a, b) => {
                    int idx = listBox.SelectedIndex;
                    // SelectedIndex is -1 when nothing is selected, so delete does nothing then.
                    if (-1 < idx) listBox.Items.RemoveAt(idx);
                };
                ContextMenuStrip ms = new ContextMenuStrip();
                ms.Items.AddRange(new ToolStripItem[] { mnAdd, mnDel });
                // The menu opens at the mouse position in screen coordinates.
                ms.Show(Cursor.Position);
            }
        }
    }





    /// <summary>
    /// Edits the append settings file (.itpa); DefaultFlag and the cheek alphas are loaded and
    /// saved here.
    /// </summary>
    public class PalletAppendControl:UserControl
    {
        private string _loadFile;
        /// <summary>
        /// Recreated on every load and used only to hold the parsed append data.
        /// </summary>
        PalletName pn;
        private Label lbFlag;
        private TextBox tbFlag;
        private Label lbCkBase;
        private Label lbCkPtn;
        private TextBox tbCkBase;
        private TextBox tbCkPtn;
        private Button btSave;

        private string LoadFile { set { if (value != null) { btSave.Text = "保存"; } else { btSave.Text = ""; } ; _loadFile = value; } get => _loadFile; }
        private void InitializeComponent()
        {
            this.lbFlag = new System.Windows.Forms.Label();
            this.btSave = new System.Windows.Forms.Button();
            this.tbFlag = new System.Windows.Forms.TextBox();
            this.lbCkBase = new System.Windows.Forms.Label();
            this.lbCkPtn = new System.Windows.Forms.Label();
            this.tbCkBase = new System.Windows.Forms.TextBox();
            this.tbCkPtn = new System.Windows.Forms.TextBox();
            this.SuspendLayout();

            // lbFlag
            this.lbFlag.AutoSize = true;
            this.lbFlag.Location = new System.Drawing.Point(15, 11);
            this.lbFlag.Name = "lbFlag";
            this.lbFlag.Size = new System.Drawing.Size(78, 15);
            this.lbFlag.TabIndex = 0;
            this.lbFlag.Text = "DefaultFlag";

            // btSave
            this.btSave.Location = new System.Drawing.Point(70, 108);
            this.btSave.Name = "btSave";
            this.btSave.Size = new System.Drawing.Size(75, 29);
            this.btSave.TabIndex = 3;
            this.btSave.Text = "新規作成";
            this.btSave.UseVisualStyleBackColor = true;
            this.btSave.Click += new System.EventHandler(this.btSave_Click);

            // tbFlag
            this.tbFlag.Location = new System.Drawing.Point(99, 8);
            this.tbFlag.Name = "tbFlag";
            this.tbFlag.Size = new System.Drawing.Size(79, 22);
            this.tbFlag.TabIndex = 4;

            // lbCkBase
            this.lbCkBase.AutoSize = true;
            this.lbCkBase.Location = new System.Drawing.Point(15, 45);
            this.lbCkBase.Name = "lbCkBase";
            this.lbCkBase.Size = new System.Drawing.Size(88, 15);
            this.lbCkBase.TabIndex = 5;
            this.lbCkBase.Text = "CkBaseA (%)";

            // lbCkPtn
            this.lbCkPtn.AutoSize = true;
            this.lbCkPtn.Location = new System.Drawing.Point(15, 70);
            this.lbCkPtn.Name = "lbCkPtn";
            this.lbCkPtn.Size = new System.Drawing.Size(78, 15);
            this.lbCkPtn.TabIndex = 6;
            this.lbCkPtn.Text = "CkPtnA (%)";

            // tbCkBase
            this.tbCkBase.Location = new System.Drawing.Point(110, 42);
            this.tbCkBase.Name = "tbCkBase";
            this.tbCkBase.Size = new System.Drawing.Size(45, 22);
            this.tbCkBase.TabIndex = 7;

            // tbCkPtn
            this.tbCkPtn.Location = new System.Drawing.Point(110, 67);
            this.tbCkPtn.Name = "tbCkPtn";
            this.tbCkPtn.Size = new System.Drawing.Size(45, 22);
            this.tbCkPtn.TabIndex = 8;


            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.tbCkPtn);
            this.Controls.Add(this.tbCkBase);
            this.Controls.Add(this.lbCkPtn);
            this.Controls.Add(this.lbCkBase);
            this.Controls.Add(this.tbFlag);
            this.Controls.Add(this.btSave);
            this.Controls.Add(this.lbFlag);
            this.Name = "PalletAppendControl";
            this.Size = new Size(212, 200);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public PalletAppendControl() : base()
        {
            InitializeComponent();

            this.AllowDrop = true;
            this.DragEnter += (s, e) => This_DragEnter(s, e);
            this.DragDrop += (s, e) => This_DragDrop(s, e);
        }

        private void This_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {  //ファイルのときはCopy
                e.Effect = DragDropEffects.Copy;
            }
            else
            {  //ファイル以外は受け付けない
                e.Effect = DragDropEffects.None;
            }
        }

        private void This_DragDrop(object sender, DragEventArgs e)
        {
            foreach (string file in (string[])e.Data.GetData(DataFormats.FileDrop, false))
            {
                // The same first-match rule as the name list, here for .itpa.
                if (Path.GetExtension(file) == ".itpa")
                {
                    Lord_FromPath(file);
                    return;
                }
            }
        }

        private void Lord_FromPath(string path)
        {
            if (File.Exists(path) == false) return;
            // The file name replaces the "DefaultFlag" caption, so that label now shows which file
            // is loaded.
            this.lbFlag.Text = Path.GetFileName(path);

            this.pn = new PalletName();
            // ReadAppend fills pn.Apnd; the three boxes then show its flag and its two cheek alpha
            // percentages as text.
            AppendSaveLoad.ReadAppend(path, pn.Apnd);

            this.tbFlag.Text = this.pn.Apnd.DefaultFlag;
            this.tbCkBase.Text = this.pn.Apnd.CheekDefaultData.BaseAlphaPer.ToString();
            this.tbCkPtn.Text = this.pn.Apnd.CheekDefaultData.PtnAlphaPer.ToString();

            LoadFile = path;
        }
        private void btSave_Click(object sender, EventArgs e)
        {
            if (LoadFile == null)
            {//新規
                SaveFileDialog sfd = new SaveFileDialog();
                // Unlike the name list, no initial folder is set.
                sfd.Filter = "appendファイル|*.itpa";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    string fnm = sfd.FileName;
                    _SaveGo(fnm);
                    LoadFile = fnm;
                }
            }
            else { _SaveGo(LoadFile); }
        }

        private void _SaveGo(string path)
        {
            // For each non-empty box a key line is written, then the box text as typed, in the
            // order DefaultFlag, CheekBaseAlpha, CheekPatternAlpha. The alpha boxes are not
            // checked to be numbers.
            using (StreamWriter w = new StreamWriter(new FileStream(path, FileMode.Create, System.IO.FileAccess.Write, FileShare.ReadWrite), Encoding.UTF8))
            {
                string st = tbFlag.Text;
                // An empty box writes no line, yet the file is still truncated, because the stream
                // is already opened with Create.
                if (0 < st.Length)
                {
                    w.WriteLine("DefaultFlag");
                    w.WriteLine(st);
                }
                if (0 < tbCkBase.Text.Length)
                {
                    w.WriteLine("CheekBaseAlpha");
                    w.WriteLine(tbCkBase.Text);
                }
                if (0 < tbCkPtn.Text.Length)
                {
                    w.WriteLine("CheekPatternAlpha");
                    w.WriteLine(tbCkPtn.Text);
                }
            }
        }
    }










    /// <summary>名称操作とappend操作</summary>
    public class PalletAndAppend:UserControl
    {
        PalletNameControl cont = new PalletNameControl();
        PalletAppendControl append = new PalletAppendControl();
        Button btApp = new Button();
        /// <summary>
        /// True while the append panel is shown; each button click flips it.
        /// </summary>
        bool apView;
        public PalletAndAppend()
        {
            this.ClientSize = new Size(246, 418);
            this.Text = "NameAndAppend";

            this.cont.Parent = this;
            this.cont.Size = this.ClientSize;
            // Anchored on all sides, so the name list stretches with the host.
            this.cont.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            this.append.Parent = this;
            this.append.Visible = false;
            // Anchored to the bottom, so the panel keeps to the lower edge when the host resizes.
            this.append.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            this.btApp.Text = "append";
            // The toggle button sits inside the name list control, 1 pixel in from its
            // bottom-right corner, and follows that corner.
            this.btApp.Parent = cont;
            this.btApp.Top = cont.Height - btApp.Height - 1;
            this.btApp.Left = cont.Right - btApp.Width - 1;
            this.btApp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btApp.Click += (s, e) => LabelAppend_Click(s, e);
            this.ResumeLayout(false);
        }

        private void LabelAppend_Click(object sender, EventArgs e)
        {
            // With the 418-pixel client height, showing sets the name list to 268 pixels and
            // places the 150-pixel append panel at top 268 (cont.Bottom). Hiding gives the list
            // the full 418 again.
            apView = !apView;
            int valBottom = 150;
            if (apView)
            {
                this.cont.Height = ClientSize.Height - valBottom;
                this.append.Height = valBottom;
                this.append.Width = ClientSize.Width;
                this.append.Top = cont.Bottom;
                this.append.Visible = true;
            }
            else
            {
                this.cont.Height = ClientSize.Height;
                this.append.Visible = false;
            }
        }
    }

    class PalletAppendCont2:UserControl
    {
        /// <summary>
        /// Each line of the box is one element of the string array.
        /// </summary>
        TextBox mainBox = new TextBox();
        internal PalletAppendCont2()
        {
            this.Width = 300; this.Height = 500;
            TextBox tb = mainBox;
            tb.Multiline = true;
            tb.Font = new Font("ＭＳ ゴシック", 13);
            tb.WordWrap = false;
            tb.ScrollBars = ScrollBars.Both;
            MyDockingS.SetFirst(this, tb, BordPtn.All, 0, 0, 0, 30);
            // The OK button gets offset 60 and Cancel gets 150 (rsh + 90), both with bottomEdge
            // -3, under the LB pattern.
            int rsh = 60, bottomEdge = -3;
            Control bt;
            bt = new Button();
            ((Button)bt).DialogResult = DialogResult.OK;
            bt.Text = "OK";
            MyDockingS.SetFirst(this, bt, BordPtn.LB, rsh, bottomEdge);
            bt = new Button();
            ((Button)bt).DialogResult = DialogResult.Cancel;
            bt.Text = "キャンセル";
            MyDockingS.SetFirst(this, bt, BordPtn.LB, rsh + 90, bottomEdge);
        }
        internal string[] GetStrings()
        {
            return mainBox.Lines;
        }
        internal void SetStrings(string[] sts)
        {
            mainBox.Lines = sts;
        }
    }
}

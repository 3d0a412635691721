/*
 * A settings window for two stored lists: project directories kept by UserProjList, and
 * extension-to-executable pairs kept by ExStarter. Each add or delete writes through those
 * classes, and the matching refresh then reloads the arrays and rebuilds the list boxes, so row i
 * of a box matches element i of its array. Choosing a path with a select button only stores it in
 * projMemo or appMemo. The add button then commits it. Selecting a row shows the full path in
 * tbState, with a note appended when the path is missing. Right-clicking a row opens a context
 * menu.
 */
using System;
using System.Windows.Forms;
using DalnoBex;
using DropTray.Files;
using System.IO;

namespace DropTray.Forms
{
    public class PathsForm : Form
    {
        public PathsForm()
        {
            InitializeComponent();
            ListsRefresh_Proj();
            ListsRefresh_App();
        }
        /// <summary>
        /// Mirrors of the stored lists, indexed like the list boxes; the form treats appKey[i] and
        /// appCont[i] as one extension/executable pair.
        /// </summary>
        string[]
            projList,
            appKey, appCont;
        /// <summary>
        /// Paths picked by the select buttons; they stay null until a dialog returns OK, and the
        /// add buttons do nothing while they are null.
        /// </summary>
        string
            projMemo, appMemo;

        private System.ComponentModel.IContainer components;
        private Label label1;
        private ListBox bxProj;
        private GroupBox groupBox1;
        private Button btad1;
        private TextBox tbProj;
        private Label label2;
        private ListBox bxEx;
        private ListBox bxExe;
        private TextBox tbEx;
        private TextBox tbExe;
        private Button bts2;
        private GroupBox groupBox2;
        private Label label3;
        private Label label4;
        private Button bts1;
        private Button btad2;
        private TextBox tbState;

        void ListsRefresh_Proj()
        {
            projList = UserProjList.GetSaveTexts_Core();
            bxProj.Items.Clear();
            foreach (string item in projList)
            {
                // Only the last path segment is shown, while projList keeps the full path for the
                // status box.
                var listedItem = Path.GetFileName(item);
                bxProj.Items.Add(listedItem);
            }
            bxProj.Invalidate();
        }
        void ListsRefresh_App()
        {
            appKey = ExStarter.GetKeys();
            appCont = ExStarter.GetValues();
            bxEx.Items.Clear();
            foreach (var item in appKey)
            {
                bxEx.Items.Add(item);
            }
            bxExe.Items.Clear();
            foreach (var item in appCont)
            {
                var listedItem =Path.GetFileName(item);
                bxExe.Items.Add(listedItem);
            }
            bxEx.Invalidate();
            bxExe.Invalidate();
        }
        private void bxProj_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = bxProj.SelectedIndex;
            // The range check rejects -1 (no selection) and any index beyond the array.
            if (-1 < index && index < projList.Length)
            {
                string st = projList[index];
                if (!Directory.Exists(st))  st += "   ※このディレクトリは存在しません";
                MyState(st);
            }
        }
        private void bxEx_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = bxEx.SelectedIndex;
            // Selecting an extension selects the same row of the executable list. That in turn
            // fires bxExe_SelectedIndexChanged, which shows the executable's path.
            if (-1 < index && index < bxExe.Items.Count)
            {
                bxExe.SelectedIndex = index;
            }
        }
        private void bxExe_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = bxExe.SelectedIndex;
            if (-1 < index && index < appCont.Length)
            {
                string st = appCont[index];
                if (!File.Exists(st)) st += "   ※このファイルは存在しません";
                MyState(st);
            }
        }
        /// <summary>
        /// Clicking the form background clears the selection in all three lists.
        /// </summary>
        private void PathsForm_Click(object sender, EventArgs e)
        {
            bxProj.ClearSelected();
            bxEx.ClearSelected();
            bxExe.ClearSelected();
        }
        private void btad1_Click(object sender, EventArgs e)
        {
            if (projMemo == null) return;
            UserProjList.MyAdd(projMemo, true);
            ListsRefresh_Proj();
        }
        private void btad2_Click(object sender, EventArgs e)
        {
            if (appMemo == null) return;
            string ext = tbEx.Text;
            // An empty extension is ignored, so both a chosen executable and a typed extension are
            // needed before ExStarter is updated.
            if (ext.Length == 0) return;
            ExStarter.MyAdd(ext, appMemo);
            ListsRefresh_App();
        }
        private void bts1_Click(object sender, EventArgs e)
        {
            var ofd = new FolderBrowserDialog();
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                projMemo = ofd.SelectedPath;
                tbProj.Text = Path.GetFileName(projMemo);
            }
        }
        private void bts2_Click(object sender, EventArgs e)
        {
            var ofd = new OpenFileDialog();
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                appMemo = ofd.FileName;
                tbExe.Text = Path.GetFileName(appMemo);
            }
        }
        private void tbProj_Click(object sender, EventArgs e)
        {
            if (projMemo == null) return;
            MyState(projMemo);
        }
        private void tbExe_Click(object sender, EventArgs e)
        {
            if (appMemo == null) return;
            MyState(appMemo);
        }
        private void tbEx_Click(object sender, EventArgs e)
        {
            // Clicking the extension box only shows a status hint about how the extension must be
            // typed.
            MyState("※拡張子はカンマから入力する必要があります");
        }
        void MyState(string st)
        {
            this.tbState.Text = st;
        }

        /// <summary>
        /// Wired to MouseUp in InitializeComponent. The menu acts on the row selected when the
        /// button is released, and index is captured by the lambdas, so later selection changes do
        /// not retarget them.
        /// </summary>
        private void bxProj_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                var index = bxProj.SelectedIndex;
                if (-1 < index && index < projList.Length)
                {
                    var cts1 = new ToolStripMenuItem("削除");
                    cts1.Click += (s, E) =>
                    {
                        UserProjList.MyRemove(index, true);
                        ListsRefresh_Proj();
                    };
                    var cts2 = new ToolStripMenuItem("上へ");
                    cts2.Click += (s, E) =>
                    {
                        UserProjList.ItemSlide(index);
                        ListsRefresh_Proj();
                    };
                    // The delete and move-up items are added to the menu from IceForm.ClearMenu
                    // and shown through Show_MouseDif.
                    var cms = IceForm.ClearMenu;
                    cms.Items.AddRange(new ToolStripMenuItem[] { cts1, cts2 });
                    cms.Show_MouseDif();
                }
            }
        }
        /// <summary>
        /// Handles right-button MouseUp on the extension list and is reused by bxExe_MouseUp;
        /// deletion goes by the captured extension key, not by row number.
        /// </summary>
        private void bxExe_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                var index = bxEx.SelectedIndex;
                if (-1 < index && index < appKey.Length)
                {
                    var key = appKey[index];
                    var cts1 = new ToolStripMenuItem("削除");
                    cts1.Click += (s, E) =>
                    {
                        ExStarter.MyRemove(key);
                        ListsRefresh_App();
                    };
                    var cms = IceForm.ClearMenu;
                    cms.Items.AddRange(new ToolStripMenuItem[] { cts1 });
                    cms.Show_MouseDif();
                }
            }
        }

        /// <summary>
        /// A right-click on an executable first selects the same row in the extension list, so the
        /// shared handler deletes the matching pair.
        /// </summary>
        private void bxExe_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                int index = bxExe.SelectedIndex;
                if (-1 < index && index < appCont.Length)
                {
                    bxEx.SelectedIndex = index;
                    bxExe_MouseClick(sender, e);
                }
            }
        }

        /// <summary>
        /// Releases the designer container's components before the base form disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls and wires their events; both list boxes route MouseUp to
        /// the handlers named MouseClick, and the executable list routes MouseUp to bxExe_MouseUp.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.bxProj = new ListBox();
            this.groupBox1 = new GroupBox();
            this.bts1 = new Button();
            this.btad1 = new Button();
            this.tbProj = new TextBox();
            this.label2 = new Label();
            this.bxEx = new ListBox();
            this.bxExe = new ListBox();
            this.tbEx = new TextBox();
            this.tbExe = new TextBox();
            this.bts2 = new Button();
            this.groupBox2 = new GroupBox();
            this.btad2 = new Button();
            this.label3 = new Label();
            this.label4 = new Label();
            this.tbState = new TextBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(39, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "ショートカット";
            // 
            // bxProj
            // 
            this.bxProj.FormattingEnabled = true;
            this.bxProj.ItemHeight = 15;
            this.bxProj.Location = new System.Drawing.Point(42, 43);
            this.bxProj.Name = "bxProj";
            this.bxProj.Size = new System.Drawing.Size(154, 259);
            this.bxProj.TabIndex = 1;
            this.bxProj.SelectedIndexChanged += new EventHandler(this.bxProj_SelectedIndexChanged);
            this.bxProj.MouseUp += new MouseEventHandler(this.bxProj_MouseClick);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.bts1);
            this.groupBox1.Controls.Add(this.btad1);
            this.groupBox1.Controls.Add(this.tbProj);
            this.groupBox1.Location = new System.Drawing.Point(42, 319);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(224, 114);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "プロジェクト追加";
            // 
            // bts1
            // 
            this.bts1.Location = new System.Drawing.Point(164, 48);
            this.bts1.Name = "bts1";
            this.bts1.Size = new System.Drawing.Size(50, 23);
            this.bts1.TabIndex = 8;
            this.bts1.Text = "選択";
            this.bts1.UseVisualStyleBackColor = true;
            this.bts1.Click += new EventHandler(this.bts1_Click);
            // 
            // btad1
            // 
            this.btad1.Location = new System.Drawing.Point(143, 85);
            this.btad1.Name = "btad1";
            this.btad1.Size = new System.Drawing.Size(75, 23);
            this.btad1.TabIndex = 3;
            this.btad1.Text = "追加";
            this.btad1.UseVisualStyleBackColor = true;
            this.btad1.Click += new EventHandler(this.btad1_Click);
            // 
            // tbProj
            // 
            this.tbProj.Location = new System.Drawing.Point(6, 49);
            this.tbProj.Name = "tbProj";
            this.tbProj.ReadOnly = true;
            this.tbProj.Size = new System.Drawing.Size(152, 22);
            this.tbProj.TabIndex = 3;
            this.tbProj.Click += new EventHandler(this.tbProj_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(296, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(123, 15);
            this.label2.TabIndex = 3;
            this.label2.Text = "起動アプリケーション";
            // 
            // bxEx
            // 
            this.bxEx.FormattingEnabled = true;
            this.bxEx.ItemHeight = 15;
            this.bxEx.Location = new System.Drawing.Point(301, 72);
            this.bxEx.Name = "bxEx";
            this.bxEx.Size = new System.Drawing.Size(76, 184);
            this.bxEx.TabIndex = 4;
            this.bxEx.SelectedIndexChanged += new EventHandler(this.bxEx_SelectedIndexChanged);
            this.bxEx.MouseUp += new MouseEventHandler(this.bxExe_MouseClick);
            // 
            // bxExe
            // 
            this.bxExe.FormattingEnabled = true;
            this.bxExe.ItemHeight = 15;
            this.bxExe.Location = new System.Drawing.Point(383, 72);
            this.bxExe.Name = "bxExe";
            this.bxExe.Size = new System.Drawing.Size(156, 184);
            this.bxExe.TabIndex = 5;
            this.bxExe.SelectedIndexChanged += new EventHandler(this.bxExe_SelectedIndexChanged);
            this.bxExe.MouseUp += new MouseEventHandler(this.bxExe_MouseUp);
            // 
            // tbEx
            // 
            this.tbEx.Location = new System.Drawing.Point(131, 21);
            this.tbEx.Name = "tbEx";
            this.tbEx.Size = new System.Drawing.Size(70, 22);
            this.tbEx.TabIndex = 6;
            this.tbEx.Click += new EventHandler(this.tbEx_Click);
            // 
            // tbExe
            // 
            this.tbExe.Location = new System.Drawing.Point(23, 49);
            this.tbExe.Name = "tbExe";
            this.tbExe.ReadOnly = true;
            this.tbExe.Size = new System.Drawing.Size(178, 22);
            this.tbExe.TabIndex = 7;
            this.tbExe.Click += new EventHandler(this.tbExe_Click);
            // 
            // bts2
            // 
            this.bts2.Location = new System.Drawing.Point(207, 49);
            this.bts2.Name = "bts2";
            this.bts2.Size = new System.Drawing.Size(50, 23);
            this.bts2.TabIndex = 8;
            this.bts2.Text = "選択";
            this.bts2.UseVisualStyleBackColor = true;
            this.bts2.Click += new EventHandler(this.bts2_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.bts2);
            this.groupBox2.Controls.Add(this.btad2);
            this.groupBox2.Controls.Add(this.tbExe);
            this.groupBox2.Controls.Add(this.tbEx);
            this.groupBox2.Location = new System.Drawing.Point(272, 319);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(267, 114);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "アプリ追加";
            // 
            // btad2
            // 
            this.btad2.Location = new System.Drawing.Point(182, 85);
            this.btad2.Name = "btad2";
            this.btad2.Size = new System.Drawing.Size(75, 23);
            this.btad2.TabIndex = 3;
            this.btad2.Text = "追加";
            this.btad2.UseVisualStyleBackColor = true;
            this.btad2.Click += new EventHandler(this.btad2_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(299, 54);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 15);
            this.label3.TabIndex = 10;
            this.label3.Text = "拡張子";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(380, 54);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(102, 15);
            this.label4.TabIndex = 11;
            this.label4.Text = "実行ファイルパス";
            // 
            // tbState
            // 
            this.tbState.Location = new System.Drawing.Point(42, 449);
            this.tbState.Multiline = true;
            this.tbState.Name = "tbState";
            this.tbState.ReadOnly = true;
            this.tbState.Size = new System.Drawing.Size(497, 72);
            this.tbState.TabIndex = 13;
            this.tbState.Text = "ステータス表示";
            // 
            // PathsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 561);
            this.Controls.Add(this.tbState);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.bxExe);
            this.Controls.Add(this.bxEx);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.bxProj);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "PathsForm";
            this.Text = "PathList";
            this.Click += new EventHandler(this.PathsForm_Click);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

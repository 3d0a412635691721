namespace DropTray.Forms
{
    partial class OutputForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cbEx = new System.Windows.Forms.ComboBox();
            this.tbName = new System.Windows.Forms.TextBox();
            this.tbFolder = new System.Windows.Forms.TextBox();
            this.btFolderSelect = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.Group_Head = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbUnderBar = new System.Windows.Forms.CheckBox();
            this.cbParentUse = new System.Windows.Forms.CheckBox();
            this.lbFinalHead = new System.Windows.Forms.Label();
            this.lbParentHead = new System.Windows.Forms.Label();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.Group_Folder = new System.Windows.Forms.GroupBox();
            this.btOneShotForder = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.DirBox = new System.Windows.Forms.ListBox();
            this.lbParentFolder = new System.Windows.Forms.Label();
            this.btWantedFolder = new System.Windows.Forms.Button();
            this.btHeadFolder = new System.Windows.Forms.Button();
            this.btFolderUp = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.cbOverCut = new System.Windows.Forms.CheckBox();
            this.rbNormalOut = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.rbEach = new System.Windows.Forms.RadioButton();
            this.rbNoOut = new System.Windows.Forms.RadioButton();
            this.Group_Main = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.Group_Head.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.Group_Folder.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.Group_Main.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 217);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(114, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "ファイル形式 : png";
            // 
            // cbEx
            // 
            this.cbEx.FormattingEnabled = true;
            this.cbEx.Items.AddRange(new object[] {
            "png",
            "bmp",
            "psd"});
            this.cbEx.Location = new System.Drawing.Point(24, 267);
            this.cbEx.Margin = new System.Windows.Forms.Padding(2);
            this.cbEx.Name = "cbEx";
            this.cbEx.Size = new System.Drawing.Size(98, 23);
            this.cbEx.TabIndex = 3;
            this.cbEx.Visible = false;
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(58, 47);
            this.tbName.Margin = new System.Windows.Forms.Padding(2);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(194, 22);
            this.tbName.TabIndex = 8;
            this.tbName.TextChanged += new System.EventHandler(this.cbParentUse_CheckedChanged);
            // 
            // tbFolder
            // 
            this.tbFolder.Location = new System.Drawing.Point(189, 129);
            this.tbFolder.Margin = new System.Windows.Forms.Padding(2);
            this.tbFolder.Multiline = true;
            this.tbFolder.Name = "tbFolder";
            this.tbFolder.ReadOnly = true;
            this.tbFolder.Size = new System.Drawing.Size(345, 78);
            this.tbFolder.TabIndex = 9;
            // 
            // btFolderSelect
            // 
            this.btFolderSelect.Location = new System.Drawing.Point(474, 96);
            this.btFolderSelect.Margin = new System.Windows.Forms.Padding(2);
            this.btFolderSelect.Name = "btFolderSelect";
            this.btFolderSelect.Size = new System.Drawing.Size(60, 31);
            this.btFolderSelect.TabIndex = 10;
            this.btFolderSelect.Text = "参照";
            this.btFolderSelect.UseVisualStyleBackColor = true;
            this.btFolderSelect.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button2.Location = new System.Drawing.Point(734, 431);
            this.button2.Margin = new System.Windows.Forms.Padding(2);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(103, 37);
            this.button2.TabIndex = 11;
            this.button2.Text = "OK";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button3.Location = new System.Drawing.Point(734, 485);
            this.button3.Margin = new System.Windows.Forms.Padding(2);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(103, 37);
            this.button3.TabIndex = 12;
            this.button3.Text = "キャンセル";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // Group_Head
            // 
            this.Group_Head.Controls.Add(this.label3);
            this.Group_Head.Controls.Add(this.cbUnderBar);
            this.Group_Head.Controls.Add(this.cbParentUse);
            this.Group_Head.Controls.Add(this.lbFinalHead);
            this.Group_Head.Controls.Add(this.lbParentHead);
            this.Group_Head.Controls.Add(this.tbName);
            this.Group_Head.Location = new System.Drawing.Point(303, 350);
            this.Group_Head.Margin = new System.Windows.Forms.Padding(2);
            this.Group_Head.Name = "Group_Head";
            this.Group_Head.Padding = new System.Windows.Forms.Padding(2);
            this.Group_Head.Size = new System.Drawing.Size(322, 191);
            this.Group_Head.TabIndex = 13;
            this.Group_Head.TabStop = false;
            this.Group_Head.Text = "保存名";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(31, 29);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 15);
            this.label3.TabIndex = 13;
            this.label3.Text = "保存名";
            // 
            // cbUnderBar
            // 
            this.cbUnderBar.AutoSize = true;
            this.cbUnderBar.Location = new System.Drawing.Point(150, 127);
            this.cbUnderBar.Name = "cbUnderBar";
            this.cbUnderBar.Size = new System.Drawing.Size(137, 19);
            this.cbUnderBar.TabIndex = 12;
            this.cbUnderBar.Text = "アンダーバーを挟む";
            this.cbUnderBar.UseVisualStyleBackColor = true;
            this.cbUnderBar.CheckedChanged += new System.EventHandler(this.cbParentUse_CheckedChanged);
            // 
            // cbParentUse
            // 
            this.cbParentUse.AutoSize = true;
            this.cbParentUse.Location = new System.Drawing.Point(45, 127);
            this.cbParentUse.Name = "cbParentUse";
            this.cbParentUse.Size = new System.Drawing.Size(83, 19);
            this.cbParentUse.TabIndex = 11;
            this.cbParentUse.Text = "連結する";
            this.cbParentUse.UseVisualStyleBackColor = true;
            this.cbParentUse.CheckedChanged += new System.EventHandler(this.cbParentUse_CheckedChanged);
            // 
            // lbFinalHead
            // 
            this.lbFinalHead.AutoSize = true;
            this.lbFinalHead.Location = new System.Drawing.Point(31, 157);
            this.lbFinalHead.Name = "lbFinalHead";
            this.lbFinalHead.Size = new System.Drawing.Size(43, 15);
            this.lbFinalHead.TabIndex = 10;
            this.lbFinalHead.Text = "label3";
            // 
            // lbParentHead
            // 
            this.lbParentHead.AutoSize = true;
            this.lbParentHead.Location = new System.Drawing.Point(31, 109);
            this.lbParentHead.Name = "lbParentHead";
            this.lbParentHead.Size = new System.Drawing.Size(43, 15);
            this.lbParentHead.TabIndex = 9;
            this.lbParentHead.Text = "label6";
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Enabled = false;
            this.numericUpDown1.Location = new System.Drawing.Point(109, 290);
            this.numericUpDown1.Margin = new System.Windows.Forms.Padding(2);
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(53, 22);
            this.numericUpDown1.TabIndex = 14;
            this.numericUpDown1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown1.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Enabled = false;
            this.label4.Location = new System.Drawing.Point(21, 292);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 15);
            this.label4.TabIndex = 19;
            this.label4.Text = "StartFrame";
            this.label4.Visible = false;
            // 
            // Group_Folder
            // 
            this.Group_Folder.Controls.Add(this.btOneShotForder);
            this.Group_Folder.Controls.Add(this.label5);
            this.Group_Folder.Controls.Add(this.label2);
            this.Group_Folder.Controls.Add(this.DirBox);
            this.Group_Folder.Controls.Add(this.lbParentFolder);
            this.Group_Folder.Controls.Add(this.btWantedFolder);
            this.Group_Folder.Controls.Add(this.btHeadFolder);
            this.Group_Folder.Controls.Add(this.btFolderSelect);
            this.Group_Folder.Controls.Add(this.tbFolder);
            this.Group_Folder.Controls.Add(this.btFolderUp);
            this.Group_Folder.Location = new System.Drawing.Point(303, 25);
            this.Group_Folder.Margin = new System.Windows.Forms.Padding(2);
            this.Group_Folder.Name = "Group_Folder";
            this.Group_Folder.Padding = new System.Windows.Forms.Padding(2);
            this.Group_Folder.Size = new System.Drawing.Size(556, 319);
            this.Group_Folder.TabIndex = 15;
            this.Group_Folder.TabStop = false;
            this.Group_Folder.Text = "出力フォルダ";
            // 
            // btOneShotForder
            // 
            this.btOneShotForder.Location = new System.Drawing.Point(386, 276);
            this.btOneShotForder.Name = "btOneShotForder";
            this.btOneShotForder.Size = new System.Drawing.Size(112, 27);
            this.btOneShotForder.TabIndex = 28;
            this.btOneShotForder.Text = "\"出力素材\"";
            this.btOneShotForder.UseVisualStyleBackColor = true;
            this.btOneShotForder.Click += new System.EventHandler(this.btOneShotForder_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(183, 112);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(79, 15);
            this.label5.TabIndex = 27;
            this.label5.Text = "現在の設定";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(183, 282);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(45, 15);
            this.label2.TabIndex = 26;
            this.label2.Text = "作成：";
            // 
            // DirBox
            // 
            this.DirBox.FormattingEnabled = true;
            this.DirBox.ItemHeight = 15;
            this.DirBox.Location = new System.Drawing.Point(45, 57);
            this.DirBox.Name = "DirBox";
            this.DirBox.Size = new System.Drawing.Size(120, 229);
            this.DirBox.TabIndex = 25;
            this.DirBox.DoubleClick += new System.EventHandler(this.DirBox_DoubleClick);
            // 
            // lbParentFolder
            // 
            this.lbParentFolder.AutoSize = true;
            this.lbParentFolder.Location = new System.Drawing.Point(42, 37);
            this.lbParentFolder.Name = "lbParentFolder";
            this.lbParentFolder.Size = new System.Drawing.Size(103, 15);
            this.lbParentFolder.TabIndex = 24;
            this.lbParentFolder.Text = "サブフォルダ選択";
            // 
            // btWantedFolder
            // 
            this.btWantedFolder.Location = new System.Drawing.Point(234, 274);
            this.btWantedFolder.Name = "btWantedFolder";
            this.btWantedFolder.Size = new System.Drawing.Size(132, 30);
            this.btWantedFolder.TabIndex = 22;
            this.btWantedFolder.Text = "任意のフォルダ名";
            this.btWantedFolder.UseVisualStyleBackColor = true;
            this.btWantedFolder.Click += new System.EventHandler(this.btWantedFolder_Click);
            // 
            // btHeadFolder
            // 
            this.btHeadFolder.Location = new System.Drawing.Point(386, 243);
            this.btHeadFolder.Name = "btHeadFolder";
            this.btHeadFolder.Size = new System.Drawing.Size(148, 27);
            this.btHeadFolder.TabIndex = 20;
            this.btHeadFolder.Text = "保存名と同名フォルダ";
            this.btHeadFolder.UseVisualStyleBackColor = true;
            this.btHeadFolder.Click += new System.EventHandler(this.btHeadFolder_Click);
            // 
            // btFolderUp
            // 
            this.btFolderUp.Location = new System.Drawing.Point(189, 59);
            this.btFolderUp.Name = "btFolderUp";
            this.btFolderUp.Size = new System.Drawing.Size(73, 36);
            this.btFolderUp.TabIndex = 21;
            this.btFolderUp.Text = "↑一つ上";
            this.btFolderUp.UseVisualStyleBackColor = true;
            this.btFolderUp.Click += new System.EventHandler(this.btFolderUp_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.radioButton2);
            this.groupBox3.Controls.Add(this.radioButton1);
            this.groupBox3.Location = new System.Drawing.Point(14, 56);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(199, 101);
            this.groupBox3.TabIndex = 18;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "連番出力";
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Checked = true;
            this.radioButton2.Location = new System.Drawing.Point(29, 64);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(112, 19);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "キューブ区切り";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(29, 30);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(119, 19);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.Text = "一コマずつ連番";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // cbOverCut
            // 
            this.cbOverCut.AutoSize = true;
            this.cbOverCut.Checked = true;
            this.cbOverCut.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbOverCut.Location = new System.Drawing.Point(72, 163);
            this.cbOverCut.Name = "cbOverCut";
            this.cbOverCut.Size = new System.Drawing.Size(90, 19);
            this.cbOverCut.TabIndex = 9;
            this.cbOverCut.Text = "余剰カット";
            this.cbOverCut.UseVisualStyleBackColor = true;
            this.cbOverCut.CheckedChanged += new System.EventHandler(this.cbOverCut_CheckedChanged);
            // 
            // rbNormalOut
            // 
            this.rbNormalOut.AutoSize = true;
            this.rbNormalOut.Checked = true;
            this.rbNormalOut.Location = new System.Drawing.Point(14, 35);
            this.rbNormalOut.Name = "rbNormalOut";
            this.rbNormalOut.Size = new System.Drawing.Size(82, 19);
            this.rbNormalOut.TabIndex = 19;
            this.rbNormalOut.TabStop = true;
            this.rbNormalOut.Text = "出力する";
            this.rbNormalOut.UseVisualStyleBackColor = true;
            this.rbNormalOut.CheckedChanged += new System.EventHandler(this.Each_CheckedChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.rbEach);
            this.groupBox4.Controls.Add(this.rbNoOut);
            this.groupBox4.Controls.Add(this.rbNormalOut);
            this.groupBox4.Location = new System.Drawing.Point(24, 25);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(233, 156);
            this.groupBox4.TabIndex = 20;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "出力設定";
            // 
            // rbEach
            // 
            this.rbEach.AutoSize = true;
            this.rbEach.Location = new System.Drawing.Point(14, 101);
            this.rbEach.Name = "rbEach";
            this.rbEach.Size = new System.Drawing.Size(100, 19);
            this.rbEach.TabIndex = 21;
            this.rbEach.Text = "個別に出力";
            this.rbEach.UseVisualStyleBackColor = true;
            this.rbEach.CheckedChanged += new System.EventHandler(this.Each_CheckedChanged);
            // 
            // rbNoOut
            // 
            this.rbNoOut.AutoSize = true;
            this.rbNoOut.Location = new System.Drawing.Point(14, 60);
            this.rbNoOut.Name = "rbNoOut";
            this.rbNoOut.Size = new System.Drawing.Size(94, 19);
            this.rbNoOut.TabIndex = 20;
            this.rbNoOut.Text = "出力しない";
            this.rbNoOut.UseVisualStyleBackColor = true;
            this.rbNoOut.CheckedChanged += new System.EventHandler(this.Each_CheckedChanged);
            // 
            // Group_Main
            // 
            this.Group_Main.Controls.Add(this.cbOverCut);
            this.Group_Main.Controls.Add(this.groupBox3);
            this.Group_Main.Controls.Add(this.label1);
            this.Group_Main.Controls.Add(this.cbEx);
            this.Group_Main.Controls.Add(this.label4);
            this.Group_Main.Controls.Add(this.numericUpDown1);
            this.Group_Main.Location = new System.Drawing.Point(24, 187);
            this.Group_Main.Name = "Group_Main";
            this.Group_Main.Size = new System.Drawing.Size(233, 354);
            this.Group_Main.TabIndex = 21;
            this.Group_Main.TabStop = false;
            this.Group_Main.Text = "形式";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(660, 496);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(45, 44);
            this.panel1.TabIndex = 22;
            this.panel1.Click += new System.EventHandler(this.panel1_Click);
            // 
            // OutputForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(883, 552);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.Group_Main);
            this.Controls.Add(this.Group_Folder);
            this.Controls.Add(this.Group_Head);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "OutputForm";
            this.ShowInTaskbar = false;
            this.Text = "OutputForm";
            this.Group_Head.ResumeLayout(false);
            this.Group_Head.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.Group_Folder.ResumeLayout(false);
            this.Group_Folder.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.Group_Main.ResumeLayout(false);
            this.Group_Main.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbEx;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button btFolderSelect;
        private System.Windows.Forms.TextBox tbFolder;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.GroupBox Group_Head;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private System.Windows.Forms.GroupBox Group_Folder;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox cbOverCut;
        private System.Windows.Forms.Button btHeadFolder;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.RadioButton rbEach;
        private System.Windows.Forms.RadioButton rbNoOut;
        private System.Windows.Forms.RadioButton rbNormalOut;
        private System.Windows.Forms.GroupBox Group_Main;
        private System.Windows.Forms.Button btFolderUp;
        private System.Windows.Forms.Button btWantedFolder;
        private System.Windows.Forms.Label lbParentHead;
        private System.Windows.Forms.ListBox DirBox;
        private System.Windows.Forms.Label lbParentFolder;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btOneShotForder;
        private System.Windows.Forms.Label lbFinalHead;
        private System.Windows.Forms.CheckBox cbUnderBar;
        private System.Windows.Forms.CheckBox cbParentUse;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel1;
    }
}

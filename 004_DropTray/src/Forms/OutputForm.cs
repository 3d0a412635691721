/*
 * Shows and edits one bar's output settings. The constructor copies the parent OutPutData into the
 * controls. The folder box, its subfolder list and the save-name labels are then kept in step
 * through FolderName, ListBoxRenew and LabelRenew. Frame and over-cut choices are written straight
 * into static fields, so they stay in effect after the form closes. The caller reads the other
 * choices back through the public properties, while OK and Cancel only close the form.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DropTray.Datas;
using DropTray.Files;
using DropTray.Raws;

namespace DropTray.Forms
{
    internal partial class OutputForm : Form
    {
        /// <summary>
        /// Static, so every instance shares the value and it outlives the form; rb_CheckedChanged
        /// keeps it equal to radioButton1.Checked.
        /// </summary>
        public static bool IsFrame = false;

        /// <summary>
        /// 交差部分切り取り
        /// </summary>
        public static bool OverCut = true;

        /// <summary>
        /// Starts as the data's OutSpecial and changes only through the hidden menu in
        /// panel1_Click.
        /// </summary>
        internal DropTray.Datas.OutSpecialPtn ThisSpecial;

        /// <summary>
        /// Parent save name; it is only shown and passed to OutPutData.FinalHead, never edited
        /// here.
        /// </summary>
        private string pHead;

       
        public OutputForm(RawBar ln)
        {
            InitializeComponent();
           
            OutPutData dd = ln.GetParentData(RawsData.OutData) as OutPutData;
            // The form cannot work without output data, so a bar with none fails at construction.
            if (dd == null) throw new Exception();
            this.tbFolder.Text = dd.OutFolder;
            this.tbName.Text = dd.MyHead;
            IsFrame = dd.IsFrame;
            this.OutMode = dd.OutMode;            
            pHead = dd.ParentHead;
            this.cbParentUse.Checked = dd.ParentHeadUse;
            cbUnderBar.Checked = dd.IsUnderPlus;

            ThisSpecial = dd.OutSpecial;
            
            // An empty stored folder falls back to a save path derived from the bar itself.
            if (tbFolder.Text.Length == 0)
            {
                this.tbFolder.Text = ProjectPath.GetSave_FromRaw(ln);
            }

            this.radioButton1.Checked = IsFrame;
            // OverCut is static, so the last choice made in any instance seeds the checkbox here.
            this.cbOverCut.Checked = OverCut;

            

            // Each-mode output is only offered for bars that allow it; a stored Each mode still
            // checks the disabled button.
            if (!ln.IsOutPutEachOK)
            {
                rbEach.Enabled = false;
            }

            // tbFolder.Text was set directly, bypassing FolderName, so the list must be filled
            // here. LabelRenew also runs last because the TextChanged call from setting tbName
            // happened before pHead was assigned.
            ListBoxRenew();
            LabelRenew();
        }

        private void ListBoxRenew()
        {
            // A missing folder or a folder that cannot be read leaves the list empty instead of
            // raising an error.
            DirBox.Items.Clear();
            string dir = this.FolderName;
            if (!System.IO.Directory.Exists(dir))
            {
                return;
            }

            string[] dirs;
            try
            {
                dirs = System.IO.Directory.GetDirectories(dir, "*", System.IO.SearchOption.TopDirectoryOnly);
            }
            catch (UnauthorizedAccessException)
            {
                return;
            }
          
            foreach (string d in dirs)
            {
                if (System.IO.Directory.Exists(d))
                {
                    // Only the last path segment is stored, which DirBox_DoubleClick later joins
                    // back onto FolderName.
                    DirBox.Items.Add(System.IO.Path.GetFileName(d));
                }
                
            }
        }

        /// <summary>
        /// ファイル名ラベル見せる部分
        /// </summary>
        private void LabelRenew()
        {
            // The underscore option only matters when the parent name is joined, so it is greyed
            // out otherwise.
            cbUnderBar.Enabled = cbParentUse.Checked;
            string tx = (pHead == null || pHead.Length == 0) ? "---" : pHead;
            this.lbParentHead.Text = "親の保存名 : " + tx;
            string fin = OutPutData.FinalHead(pHead, this.FileHead, this.ParentHeadUse, this.IsUnderPlus);
            this.lbFinalHead.Text = "最終保存名 : " + fin;

        }

        /// <summary>
        /// フォルダ名部分
        /// </summary>
        public string FolderName
        {
            set
            {
                this.tbFolder.Text = value;
                // Every path change through this setter refreshes the subfolder list, so
                // navigation code should assign here, not to tbFolder.
                ListBoxRenew();
            }
            get
            {
                return this.tbFolder.Text;
            }
        }
        /// <summary>
        /// ファイル名部分
        /// </summary>
        public string FileHead
        {
            get
            {
                return this.tbName.Text;
            }
        }


        public OutPutMode OutMode
        {
            set
            {
                // A value outside the three listed cases leaves the radio buttons as they were.
                switch (value)
                {
                    case OutPutMode.Normal:
                        rbNormalOut.Checked = true;
                        break;
                    case OutPutMode.Non:
                        this.rbNoOut.Checked = true;
                        break;
                    case OutPutMode.Each:
                        this.rbEach.Checked = true;
                        break;
                }
            }
            get
            {
                // Normal wins, then Each; anything else, including no button checked, reads as
                // Non.
                if (rbNormalOut.Checked)
                {
                    return OutPutMode.Normal;
                }

                if (rbEach.Checked)
                {
                    return OutPutMode.Each;
                }
                return OutPutMode.Non;

            }
        }

        public bool ParentHeadUse { get { return cbParentUse.Checked; } }
        public bool IsUnderPlus { get { return cbUnderBar.Checked; } }

        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButton1.Checked)
            {
                IsFrame = true;
            }
            else
            {
                IsFrame = false;
            }
        }

        private void cbOverCut_CheckedChanged(object sender, EventArgs e)
        {
            OverCut = cbOverCut.Checked;
        }

        private void cbFullSize_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void Each_CheckedChanged(object sender, EventArgs e)
        {

            // Group_Main holds the format options; it is enabled when this event comes from
            // rbNormalOut and disabled when it comes from rbNoOut or rbEach.
            bool v = (sender == rbNormalOut);
            this.Group_Main.Enabled = v;           
            
        }

       private void button1_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog f =new FolderBrowserDialog();
            // The browser opens on the current folder, and only OK changes it.
            f.SelectedPath = this.tbFolder.Text;
            DialogResult r =  f.ShowDialog();
            if (r == System.Windows.Forms.DialogResult.OK)
            {
                FolderName = f.SelectedPath;
            }           
        }

        private void btFolderUp_Click(object sender, EventArgs e)
        {
            string dir = FolderName;
            System.IO.DirectoryInfo dii = new System.IO.DirectoryInfo(dir);
            try
            {
                // At a root, Parent is null, so the resulting exception lands in the catch below,
                // e.g. C:\a\b becomes C:\a, but C:\ shows "Error".
                dir = dii.Parent.FullName;
                this.FolderName = dir;
            }
            catch (Exception)
            {
                MessageBox.Show("Error");

            }
        }

        private void btWantedFolder_Click(object sender, EventArgs e)
        {

            GeneralR.PaletteTextForm form = new GeneralR.PaletteTextForm();
            DialogResult r = form.ShowDialog();
            if (r == System.Windows.Forms.DialogResult.OK)
            {
                string head = form.GetText();
                this.__ConbineSet(head);
            }
            
        }

        private void btHeadFolder_Click(object sender, EventArgs e)
        {
            string txt = FileHead;
            this.__ConbineSet(txt);
            
        }

        private void btOneShotForder_Click(object sender, EventArgs e)
        {
            string txt = "出力素材";
            this.__ConbineSet(txt);
        }

        private void __ConbineSet(string head)
        {
            // An empty name would just reselect the current folder, so it is ignored.
            if (head == null || head.Length == 0) return;
            string dir = FolderName;
            // For example, with folder D:\out and head 出力素材 this gives D:\out\出力素材, which is
            // created if needed and becomes the new folder.
            dir = System.IO.Path.Combine(dir, head);
            if (!System.IO.Directory.Exists(dir))
            {
                System.IO.Directory.CreateDirectory(dir);
            }
            FolderName = dir;
        }

        private void DirBox_DoubleClick(object sender, EventArgs e)
        {
            ListBox box = (ListBox)sender;
            int i = box.SelectedIndex;
            // SelectedIndex is -1 when nothing is selected, so a double-click on empty space does
            // nothing.
            if(-1 <i && i < box.Items.Count)
            {
                string txt = (string)box.Items[i];
                // The entry is a name directly under the current folder, so this goes one level
                // down and refreshes the list for that level.
                FolderName = System.IO.Path.Combine(FolderName, txt);                
            }
        }

        private void cbParentUse_CheckedChanged(object sender, EventArgs e)
        {
            this.LabelRenew();
        }

        /// <summary>
        /// The OK or Cancel result comes from the DialogResult set on each button in the designer;
        /// both handlers only close.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void panel1_Click(object sender, EventArgs e)
        {
            if (IceParam.MasterMode)
            {
                ContextMenuStrip cms = DalnoBex.MyMenu.EmptyCms();

                ToolStripMenuItem b;
                // The checked state is captured when the menu is built, so the item toggles
                // ThisSpecial between Ralvilor and None from what it was at that moment.
                bool ch = (this.ThisSpecial == OutSpecialPtn.Ralvilor);
                b = DalnoBex.MyMenu.GetItem("糸出し", () =>
                  {
                      if (ch)
                      {
                          ThisSpecial = OutSpecialPtn.None;
                      }
                      else
                      {
                          ThisSpecial = OutSpecialPtn.Ralvilor;
                      }
                  });
                b.Checked = ch;
                cms.Items.Add(b);
                DalnoBex.Extend_Cms.Show_MouseDif(cms, 0, 13);


            }
        }
    }
}

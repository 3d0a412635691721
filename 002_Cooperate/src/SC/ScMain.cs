/*
 * Hosts the source page. ScCombine creates the shared ScData, an upper ScPage for the loaded tree
 * and a lower ScSecond for reference rows. It also places a status label and a preview button
 * along the bottom edge. A dropped file goes to ScPage.ThisImport, which loads it through
 * CubeSetter and lays the page out again through CubeLayouter. Cube and head events from the rows
 * come back into ScPage to select, expand or add reference rows. The preview reads the selection
 * through GetViewData.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PsdConvert;
using IceDatas;
using DalnoBex;
using Cooperate.MyRoot;


namespace Cooperate.SC
{
    internal class ScCombine : UserControl
    {
        private ScPage scPage;
        private ScSecond scSecond;

        internal ScData Data;

        internal ScCombine()
        {
            Width = 600;
            Height = 400;
            DoubleBuffered = true;
            // Data must exist before ScPage is built, because the page copies main.Data in its
            // constructor.
            Data = new ScData();
            scSecond = new ScSecond();

            scPage = new ScPage(this, scSecond);
            Data.TopLine.SetOwner(scPage);

            // Parts are placed before the panels because the lower panel's height is taken from
            // the view button's Top.
            SuspendLayout();
            Initialized_Parts();
            Initialized_Panel();
            ResumeLayout();
            


            AllowDrop = true;
            DragEnter += new DragEventHandler(ScMain_DragEnter);
            DragDrop += new DragEventHandler(ScMain_DragDrop);
        }


        private void Initialized_Panel()
        {
            scPage.Parent = this;
            scPage.BorderStyle = BorderStyle.FixedSingle;
            scPage.Size = new Size(Width, 200);
            scPage.Anchor
                = AnchorStyles.Top
                | AnchorStyles.Bottom
                | AnchorStyles.Left
                | AnchorStyles.Right;

            scSecond.Parent = this;
            scSecond.BorderStyle = BorderStyle.FixedSingle;
            scSecond.Width = Width;
            scSecond.Top = scPage.Bottom;
            // Fills the space from the page's bottom to the button. With Height 400 and a label
            // height L, the button's Top is 400 − L − 1, so the panel is 199 − L high.
            scSecond.Height = Data.ViewButton.Top - scPage.Bottom;
            scSecond.Anchor
                = AnchorStyles.Bottom
                | AnchorStyles.Left
                | AnchorStyles.Right;
        }

        private void Initialized_Parts()
        {
            Label sl = Data.StateLabel;
            sl.Parent = this;
            sl.Left = 0;
            // Top is still 0, so Bottom equals Height (400) and the label sits on the bottom edge.
            sl.Top = Bottom - sl.Height;

            RootRecterC rb = Data.ViewButton;
            rb.Parent = this;
            rb.Width = 60;
            rb.Height = sl.Height;
            // The button sits one pixel above the label's top and one pixel in from the right
            // edge; the label then stretches up to the button's left side.
            rb.Top = sl.Top - 1;
            rb.Left = Width - rb.Width - 1;
            rb.Click += new EventHandler(bt_Click);
            rb.Anchor
                = AnchorStyles.Bottom
                | AnchorStyles.Right;

            sl.Width = rb.Left;
            sl.Anchor
                = AnchorStyles.Bottom
                | AnchorStyles.Left
                | AnchorStyles.Right;

            sl.Text = "ファイルをドロップして開始";
        }

        private void ScMain_DragEnter(object sender, DragEventArgs e)
        {
            // Brings the single source-page form forward when a drag enters.
            SourcePageForm.FormActive();
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void ScMain_DragDrop(object sender, DragEventArgs e)
        {
            string[] MaterialPath = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            // Only the first dropped path is imported, because the loop returns after it. An empty
            // array imports nothing.
            for (int i = 0; i < MaterialPath.Length; i++)
            {
                string path = MaterialPath[i];
                scPage.ThisImport(path);
                return;
            }
        }

        internal void PageImport(string path)
        {
            scPage.ThisImport(path);
        }

        internal void State(string st)
        {
            Data.StateLabel.Text = st;
        }

        /// <summary>
        /// Both outputs are null when nothing is selected. Otherwise they are the selected cube's
        /// item and the header of the last file loaded.
        /// </summary>
        internal void GetViewData(out IceImage bsk1, out PsdHeader bsk2)
        {
            if (Data.ActiveCube == null)
            {
                bsk1 = null;
                bsk2 = null;
                return;
            }
            bsk1 = Data.ActiveCube.SetImage;
            bsk2 = Data.PsdHead;
        }

        private void bt_Click(object sender, EventArgs e)
        {
            // An open preview is reused; a new one is made only when none exists or the old one
            // was disposed.
            if (!Data.SubViewActive) Data.MyView = new ScView(Data);

            MockStatic.ShowOnDic(Data.MyView);
        }
    }

    /// <summary>
    /// Coordinates one page. It owns the cube setter, drag starter and layouter, and every line's
    /// click and drag events call back into it.
    /// </summary>
    internal class ScPage : UserControl
    {
        internal ScData Data;
        private ScCombine Main;
        private ScSecond Second;

        private CubeSetter cubeSet;
        private DragStarter dragStart;
        private CubeLayouter layoutCube;

        internal void State(string st)
        {
            Main.State(st);
        }

        internal ScPage(ScCombine main, ScSecond sd)
        {
            Main = main;
            Second = sd;
            Data = main.Data;
            cubeSet = new CubeSetter(this);
            dragStart = new DragStarter(this);
            layoutCube = new CubeLayouter(this, Second);

            Initialized_Parts();

            // Any resize lays the rows out again.
            SizeChanged += (s, e) =>
            {
                LayoutStart();
            };
        }

        private void Initialized_Parts()
        {
            SetHead top = Data.Top;
            top.Parent = this;
            top.Left = 0;
            top.Top = 0;
        }

        /// <summary>
        /// cb is null when the top head is clicked, and that clears the selection.
        /// </summary>
        internal void ActiveClick(SetCube cb)
        {
            Data.ActiveCube = cb;
            CubeControl.ActiveOn(Data, cb);
            Main.Refresh();

            // Repaints the preview, if one is open, so it shows the new selection.
            ViewInval();
        }

        /// <summary>
        /// Only group cubes expand. If no row holds this bank yet, a new row is created and the
        /// cube marked open; otherwise CubeControl changes the existing row.
        /// </summary>
        internal void CubeOpen(SetCube cb)
        {
            if (cb == null) return;

            IceBank bk = cb.SetImage as IceBank;
            if (bk == null) return;
            //Datas in psd
            if (CubeSearch.SearchBankHaving(bk, Data) == null)
            {//When Data-holder don't have data:make line
                cubeSet.CreateLine(bk);
                cb.Open = true;
            }
            else
            {
                CubeControl.OpenChange(this, cb);
            }

            LayoutStart();
        }


        internal void RefImport(IceBank bank)
        {
            if (bank == null) return;
            cubeSet.CreateRefLine(bank,Second);
            LayoutStart();
        }

        internal void DragPrepare(SetHead head, MouseEventArgs e)
        {
            if (head == null) return;
            dragStart.MouseDownStart(head, e);
        }

        internal void DragDClick(SetHead head)
        {
            if (head == null) return;
            dragStart.DoubleClick(head);
        }

        internal void ThisImport(string path)
        {
            cubeSet.TryPath(path);
            // Layout runs here only while the page is visible.
            if (Visible)LayoutStart();
        }

        internal void LayoutStart()
        {
            // The main rows are laid out before the reference rows, then the whole control is
            // repainted.
            layoutCube.Start();
            layoutCube.RefLayout();
            Main.Refresh();
        }

        private void ViewInval()
        {
            if (Data.SubViewActive)Data.MyView.Refresh();
        }

    }

    internal class ScSecond : UserControl
    {
        internal ScSecond()
        {
            DoubleBuffered = true;
        }
    }
}

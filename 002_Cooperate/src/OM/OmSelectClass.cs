/*
 * Two WinForms user controls and the data holder they share. BksControl lays out a picture box and
 * two check boxes, labelled eraser and blur, and hands all three to a Bks.DrawCore.
 * OmSelectControl shows two stocks of selections in the meCube and meCatch panels, plus the active
 * selection's tree text and path, and has Save and sample-load buttons. A click picks the active
 * entry from the clicked stock's rectangles, and a right click also prepares a drag through
 * BsDragUnit. Every change of the active selection or of the loaded data goes through
 * ActiveReload, which stores the selection in BsAllData and repaints all four panels from it.
 */
using DalnoBex;
using GeneralR;
using ImageCD;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Cooperate.OM
{
    public class BksControl: UserControl
    {
        Bks.DrawCore Core;

        private System.ComponentModel.IContainer components = null;
        private PictureBox pictureBox1;
        private CheckBox cbErase;
        private CheckBox cbBKS;

        public BksControl()
        {
            InitializeComponent();
            // The order matters: the picture box and check boxes passed here only exist once
            // InitializeComponent above has run.
            Core = new Bks.DrawCore(pictureBox1);
            Core.SetControl(cbErase, cbBKS);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pictureBox1 = new PictureBox();
            this.cbErase = new CheckBox();
            this.cbBKS = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.pictureBox1.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBox1.Location = new Point(79, 35);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(420, 214);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // cbErase
            // 
            this.cbErase.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cbErase.AutoSize = true;
            this.cbErase.Location = new Point(217, 282);
            this.cbErase.Name = "cbErase";
            this.cbErase.Size = new Size(79, 19);
            this.cbErase.TabIndex = 1;
            this.cbErase.Text = "消しゴム";
            this.cbErase.UseVisualStyleBackColor = true;
            // 
            // cbBKS
            // 
            this.cbBKS.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cbBKS.AutoSize = true;
            this.cbBKS.Location = new Point(398, 282);
            this.cbBKS.Name = "cbBKS";
            this.cbBKS.Size = new Size(65, 19);
            this.cbBKS.TabIndex = 2;
            this.cbBKS.Text = "ぼかし";
            this.cbBKS.UseVisualStyleBackColor = true;
            // 
            // BksControl
            // 
            this.AutoScaleDimensions = new SizeF(8F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.cbBKS);
            this.Controls.Add(this.cbErase);
            this.Controls.Add(this.pictureBox1);
            this.Name = "BksControl";
            this.Size = new Size(583, 446);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    public class OmSelectControl : UserControl
    {
        /// <summary>
        /// Shared state for the whole control: the paint handlers read it, and the click, load and
        /// drop handlers write it.
        /// </summary>
        internal BsAllData Data = new BsAllData();
        private BsSvldUnit Svld = new BsSvldUnit();
        private BsDragUnit Drag = new BsDragUnit();

        private System.ComponentModel.IContainer components = null;
        private MyEmptyControl meTree;
        private MyEmptyControl meCube;
        private MyEmptyControl mePath;
        private Button btSave;
        private Button btLoad;
        private MyEmptyControl meCatch;


        public OmSelectControl()
        {
            InitializeComponent();

            Drag.SetParent(this);

            // Each stock is bound to the panel it is shown in, and SearchStock later uses this
            // binding to map a clicked panel back to its stock.
            Data.Stock.SetControl(meCube);
            Data.StockB.SetControl(meCatch);

            // Lets a file be dropped on the control itself; OmSelectControl_DragDrop decides
            // whether to load it.
            AllowDrop = true;

            // ドラッグ中。
            DragEnter += (s, e) =>
            {
                e.CursorChange();
            };
            // ドロップ決定。
            DragDrop += OmSelectControl_DragDrop;

            // セーブ。
            btSave.Click += (s, e) =>
            {
                Svld.FileSave(Data);
            };

            // サンプルロード。
            btLoad.Click += (s, e) =>
            {
                Svld.SampleLoad(Data);
                // Loading replaces the content, so the active selection is reset to null and every
                // panel repaints.
                ActiveReload();
            };

            // マウス操作。
            meCube.MouseDown += CubeControl_Click;
            // Both stock panels share the same click and drag handlers; SearchStock tells them
            // apart by the sender.
            meCube.AllowDrop = true;
            meCube.DragEnter += Drag.Catch_DragEnter;
            meCube.DragDrop += Drag.Catch_DragDrop;

            meCatch.MouseDown += CubeControl_Click;
            meCatch.AllowDrop = true;
            meCatch.DragEnter += Drag.Catch_DragEnter;
            meCatch.DragDrop += Drag.Catch_DragDrop;

            meTree.Paint += meTree_Paint;
            mePath.Paint += mePath_Paint;
        }

        #region Space

        /// <summary>
        /// Puts a selection chosen elsewhere into the first stock. A null bank or index list is
        /// ignored, p is passed on unchecked, and no repaint is requested here.
        /// </summary>
        internal void OuterInput(CipeBank b, List<int> l, string p)
        {
            if (b == null || l == null)
                return;

            Data.Stock.SetSelect(b, l, p);
        }

        #endregion

        #region Icontrol

        /// <summary>
        /// Loads only a single dropped file that exists and whose extension is exactly ".bsd"; the
        /// comparison is case-sensitive, so "x.BSD" is ignored.
        /// </summary>
        private void OmSelectControl_DragDrop(object sender, DragEventArgs e)
        {
            string path = e.TryGetOneDropFile();
            if (path == null)
                return;
            if (!File.Exists(path))
                return;
            if (Path.GetExtension(path) != ".bsd")
                return;

            Svld.FileLoad(Data, path);
            ActiveReload();
        }

        #endregion

        #region Paint

        /// <summary>
        /// Draws nothing while no selection is active, which is the state after ActiveReload() with
        /// no argument.
        /// </summary>
        private void meTree_Paint(object sender, PaintEventArgs e)
        {
            SelectData sele = Data.ActiveSelect;
            if (sele == null)
                return;

            Graphics g = e.Graphics;
            Rectangle dr = meTree.GetDrawRect();
            string t = sele.Tree.GetTreeString();
            g.DrawString(t, DrawTool.Font10, DrawTool.BlackBrush, dr);
        }

        private void mePath_Paint(object sender, PaintEventArgs e)
        {
            SelectData sele = Data.ActiveSelect;
            if (sele == null)
                return;

            Graphics g = e.Graphics;
            Rectangle dr = meTree.GetDrawRect();
            string t = sele.Path;
            g.DrawString(t, DrawTool.Font10, DrawTool.BlackBrush, dr);
        }

        #endregion

        #region CubeControl

        private void CubeControl_Click(object sender, MouseEventArgs e)
        {
            Click_Junction((Control)sender, e);
        }


        /// <summary>
        /// Hit-tests the click against the stock's item rectangles. Each rectangle that contains
        /// the point becomes active in turn, so with overlapping rectangles the last match stays
        /// active. Example: rectangles at x 0 and x 50, each 50 wide; a click at x 60 lies only in
        /// the second, so index 1 becomes active. A right click on a hit also prepares a drag from
        /// that panel at the click point.
        /// </summary>
        private void Click_Junction(Control c, MouseEventArgs e)
        {
            SelectStock stock = SearchStock(c);
            Rectangle[] rs = stock.Rects;
            // A stock with no rectangles ignores every click.
            if (rs.Length == 0)
                return;
            Point p = e.GetPoint();

            for (int i = 0; i < rs.Length; i++)
            {
                if (rs[i].Contains(p))
                {
                    stock.Active.Set(i);
                    SelectData select = stock.GetActive();
                    ActiveReload(select);

                    if (e.Button == MouseButtons.Right)
                        Drag.DragStandby(select, c, e.GetPoint());
                }
            }
        }

        internal void ActiveReload()
            => ActiveReload(null);

        /// <summary>
        /// Single place where the active selection changes; null clears it, and the invalidations
        /// make the tree, path and both stock panels redraw from Data.
        /// </summary>
        internal void ActiveReload(SelectData d)
        {
            Data.ActiveSelect = d;
            meTree.Invalidate();
            mePath.Invalidate();
            meCube.Invalidate();
            meCatch.Invalidate();
        }

        /// <summary>
        /// Asks Stock first, then StockB, whether it is bound to the control. Throws when neither
        /// is, so it must only be given meCube or meCatch.
        /// </summary>
        internal SelectStock SearchStock(Control c)
        {
            List<SelectStock> li = new List<SelectStock>();
            li.Add(Data.Stock);
            li.Add(Data.StockB);
            foreach (SelectStock one in li)
            {
                if (one.CheckControl(c))
                    return one;
            }
            throw new Exception();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.meTree = new MyEmptyControl();
            this.meCube = new MyEmptyControl();
            this.mePath = new MyEmptyControl();
            this.btSave = new Button();
            this.btLoad = new Button();
            this.meCatch = new MyEmptyControl();
            this.SuspendLayout();
            // 
            // meTree
            // 
            this.meTree.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.meTree.BorderStyle = BorderStyle.FixedSingle;
            this.meTree.Location = new Point(40, 140);
            this.meTree.Name = "meTree";
            this.meTree.Size = new Size(546, 38);
            this.meTree.TabIndex = 0;
            // 
            // meCube
            // 
            this.meCube.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.meCube.BorderStyle = BorderStyle.FixedSingle;
            this.meCube.Location = new Point(40, 18);
            this.meCube.Name = "meCube";
            this.meCube.Size = new Size(546, 72);
            this.meCube.TabIndex = 1;
            // 
            // mePath
            // 
            this.mePath.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.mePath.BorderStyle = BorderStyle.FixedSingle;
            this.mePath.Location = new Point(40, 96);
            this.mePath.Name = "mePath";
            this.mePath.Size = new Size(546, 38);
            this.mePath.TabIndex = 2;
            // 
            // btSave
            // 
            this.btSave.Location = new Point(57, 344);
            this.btSave.Name = "btSave";
            this.btSave.Size = new Size(92, 39);
            this.btSave.TabIndex = 3;
            this.btSave.Text = "Save";
            this.btSave.UseVisualStyleBackColor = true;
            // 
            // btLoad
            // 
            this.btLoad.Location = new Point(221, 344);
            this.btLoad.Name = "btLoad";
            this.btLoad.Size = new Size(132, 39);
            this.btLoad.TabIndex = 4;
            this.btLoad.Text = "サンプルロード";
            this.btLoad.UseVisualStyleBackColor = true;
            // 
            // meCatch
            // 
            this.meCatch.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.meCatch.BorderStyle = BorderStyle.FixedSingle;
            this.meCatch.Location = new Point(40, 223);
            this.meCatch.Name = "meCatch";
            this.meCatch.Size = new Size(546, 72);
            this.meCatch.TabIndex = 5;
            // 
            // OmSelectControl
            // 
            this.AutoScaleDimensions = new SizeF(8F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.meCatch);
            this.Controls.Add(this.btLoad);
            this.Controls.Add(this.btSave);
            this.Controls.Add(this.mePath);
            this.Controls.Add(this.meCube);
            this.Controls.Add(this.meTree);
            this.Name = "OmSelectControl";
            this.Size = new Size(627, 469);
            this.ResumeLayout(false);
        }
    }




    /// <summary>
    /// ActiveSelect feeds the tree and path panels, Stock feeds meCube and StockB feeds meCatch.
    /// </summary>
    internal class BsAllData
    {
        internal SelectData ActiveSelect;
        internal SelectStock Stock = new SelectStock();
        internal SelectStock StockB = new SelectStock();
    }
}

/*
 * Shows a stack of palette views in a scrolling panel and routes edits between them, the status
 * labels and a four-swatch change viewer. Palettes come in through PalletFromPath (a file drop or
 * a caller) or through PalletAdd, and PalletArrangement lays them out again whenever one is added
 * or resized. A mouse-down on a palette makes it the active palette (AP) and records the active
 * line and row, which InfoPost then shows. Colors from the picker go to AP through
 * CPF_ColorSelected, and colors dropped on the change viewer go to the active line through
 * ChangeColorSet. Showing the picker or the name panel requires this control to sit directly on a
 * PalletViewForm.
 */
using ColorPick.ViewForm.Append;
using ColorPick.ViewForm.Picker;
using DalnoBex;
using ImageCD;
using ImageCD.PalletData;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ColorPick.ViewForm
{
    public class PalletViewControl : UserControl
    {
        /// <summary>
        /// Palette pressed last and the target of CPF_ColorSelected; it is set on every mouse-down,
        /// even one that MouseDown_Allow rejects.
        /// </summary>
        OnePalletView AP;
        /// <summary>
        /// Line and row chosen by the last accepted mouse-down; ChangeColorSet writes into this
        /// line and then shows memoRow again.
        /// </summary>
        ColorRowLine ActiveLine;
        int memoRow;
        List<OnePalletView> Pallets = new List<OnePalletView>();

        internal UndoList Undo = new UndoList();

        public PalletViewControl()
        {
            InitializeComponent();
            // Binds the undo and redo buttons to the history, so InitializeComponent must have
            // created them first.
            Undo.ButtonsSet(btUndo, btRedo);

            AllowDrop = true;
            DragEnter += PalletViewForm_DragEnter;
            DragDrop += PalletViewForm_DragDrop;
            btColorPickShow.Click += (s, e) 
                => ColorPickFormShow();
            btPalletNameShow.Click += (s, e)
                => NameControlShow();
        }

        void PalletViewForm_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted, and setting the Copy effect is what allows DragDrop to
            // fire.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }
        void PalletViewForm_DragDrop(object sender, DragEventArgs e)
        {
            var sl = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            // Each dropped path is loaded in turn, and PalletFromPath ignores extensions it does
            // not know.
            foreach (var f in sl)
                PalletFromPath(f);
        }
        /// <summary>
        /// パレット表示Viewにデータを追加します。ファイルを開く動作と同じです。
        /// </summary>
        /// <param name="path"></param>
        public void PalletFromPath(string path)
        {
            // The extension match is exact and case-sensitive, so a file ending in .ITPD, or with
            // no extension, adds nothing.
            var ex = Path.GetExtension(path);
            if (ex == ".itpd")
            {
                var p = PalletData_SaveLoad.DataLoad(path);
                PalletAdd(p);
            }
            else if (ex == ".itpn")
            {
                // A name file can yield several palettes, and each one passes through PalletAdd
                // and its duplicate check.
                foreach (var p in PalletName.Loader.OnNameLoad(path, null))
                    PalletAdd(p);
            }
        }


        /// <summary>
        /// Viewにパレットを追加します。
        /// </summary>
        /// <param name="p"></param>
        public void PalletAdd(PalletData p)
        {
            void _PalletArrange(object a, EventArgs b)
                => PalletArrangement();

            // A null argument is replaced by a new, empty palette, which is how the new button
            // creates one.
            if (p == null) p = new PalletData();
            // If any view already holds this PalletData (compared with ==), nothing is added.
            foreach (var v in Pallets)
                if (v.MyData == p) return;

            var po = new OnePalletView(p, this);
            Pallets.Add(po);
            // Layout runs before the handlers are attached and again whenever this view's size
            // changes, so the views below move when it grows.
            PalletArrangement();
            po.MouseDown += po_MouseClick;
            po.SizeChanged += _PalletArrange;
        }
        void PalletArrangement()
            //表示物を整列させます。表示物の追加位置が変わった場合などに
        {
            // AutoScrollPosition is zero or negative, so starting from it places children in
            // scrolled coordinates; scrolled down 50 px, the first view goes to Top -50, which is
            // the top of the content.
            Point SP = PPanel.AutoScrollPosition;
            var basePoint = SP.X;
            var top = SP.Y;
            foreach (var p in Pallets)
            {
                // The save button sits at the left edge, the palette sits to its right, and the
                // save button's bottom is aligned with the palette's bottom.
                p.BtSave.Parent = PPanel;
                p.Parent = PPanel;
                p.Top = top;
                p.BtSave.Left = basePoint;
                p.Left = p.BtSave.Right;
                p.BtSave.Top = p.Bottom - p.BtSave.Height;
                // When the view has an append button, its top is lined up with the palette's top
                // and its Left is left as it is.
                Control t = p.BtAppend;
                if (t != null)
                {
                    t.Parent = PPanel;
                    t.Top = p.Top;
                }
                // Views are stacked with a 10 px gap; with no scrolling, heights of 100 and 80
                // give tops of 0 and 110.
                top += p.Height + 10;
            }
        }
        void po_MouseClick(object sender, MouseEventArgs e)
        {
            var p = sender as OnePalletView;
            if (p is null) throw new Exception();
            // Only a mouse-down the view accepts changes the selection; VPoint.X picks the line
            // and VPoint.Y picks the row within it.
            if (p.MouseDown_Allow(e))
            {
                var V = p.VPoint;
                var C = p.MyData.GetLine(V.X);
                var r = V.Y;
                InfoPost(C, r);
                ActiveLine = C;
                memoRow = r;
            }
            // AP follows every mouse-down, including rejected ones, so a picker color goes to the
            // palette pressed last.
            AP = p;
        }

        /// <summary>
        /// Palletの色等の情報を一行テキストで出します。
        /// </summary>
        public void InfoPost(ColorRowLine ln, int r)
        {
            // With no line, the name label shows the not-created text, the color text is cleared,
            // and all four swatches hide because Color.Empty has alpha 0.
            if (ln == null)
            {
                _LabelWrite("[未作成]",Color.Empty);
                changeView.SetColors(Color.Empty, Color.Empty, Color.Empty, Color.Empty);
                return;
            }

            var n = ln.Name;
            var c = ln.GetColor(r);
            // A negative row suppresses the color text in _LabelWrite, so only the name is shown.
            bool nc = r < 0;

            var a = ln.Alpha;
            bool ch = ln.CheekOK;
            bool er = ln.EraseOK;
            _LabelWrite(n, c, a, ch, er, nc);

            // Rows -1 to -4 feed the change viewer's four swatches in order; ChangeColorViewer
            // maps swatch i back to row -(i+1) when a color is dropped on it.
            var gc = ln.GetColor(-1);
            var rc = ln.GetColor(-2);
            var bc = ln.GetColor(-3);
            var sc = ln.GetColor(-4);
            changeView.SetColors(gc, rc, bc, sc);
        }
        void _LabelWrite(string name, Color color)
            => _LabelWrite(name, color, 255, false, false, false);
        void _LabelWrite(string name, Color color, byte alpha, bool cheek, bool erase, bool NC)
        {
            Func<Color,string> _colW = (c)
                => "[R=" + c.R.ToString() + ", G=" + c.G.ToString() + ", B=" + c.B.ToString() + "]";

            var B = (name == null) ? "-" : name;
            lbName.Text = B;

            // S stays null when NC is set, and += on null starts a new string; for example, color
            // (10,20,30) with alpha 128 and cheek set gives "[R=10, G=20, B=30] A=128  C".
            string S = null;
            if (!NC)
            {
                // A fully transparent color prints no RGB text, but the suffixes after it can
                // still be added.
                if (color.A != 0)
                    S = _colW(color);
                if (alpha != 255)
                    S += " A="+alpha.ToString();
                if (cheek)
                    S += "  C";
                if (erase)
                    S += "  E";
            }
            lbColor.Text = S;
        }
        public Button BtForTray => btForTray;
        public Button BtColorOpen => btColorPickShow;
        public Label LbForCheck => lbColor;
        public void CPF_ColorSelected(object sender, ColorEventArgs e)
        //Viewにカラー変化を反映
        {
            // A picker color is applied only to a pressed palette that is still in Pallets; before
            // any palette is pressed, the color is ignored.
            if (AP is null)
                return;

            if (!Pallets.Contains(AP))
            {
                return;
            }
            // The view prepares the color change itself, and Invalidate repaints it.
            AP.acColorSet_Prepare(e.Color );
            AP.Invalidate();
        }
        /// <summary>
        /// r is the negative row from a change-viewer swatch (-1 to -4); nothing happens until a
        /// line has been picked.
        /// </summary>
        public void ChangeColorSet(Color c, int r)
            //チェンジビューから来た型
        {
            if (ActiveLine != null)
            {
                ActiveLine.Set(r, c);
                // Posting again with the remembered row refreshes the labels and swatches with the
                // new color.
                InfoPost(ActiveLine, memoRow);
            }
        }

        private void button1_Click(object sender, EventArgs e) //new
        {
            // Passing null makes PalletAdd create an empty palette.
            PalletAdd(null);
        }

        private void button3_Click(object sender, EventArgs e) //folder
        {
            var p = SysPath.PalletFolder;
            // The palette folder is created if it is missing, then Process.Start hands it to the
            // shell.
            if (!Directory.Exists(p)) Directory.CreateDirectory(p);
            Process.Start(p);
        }

        private void MenuButton(object sender, EventArgs e)
        {
            // A new menu is built on each click and shown just below the pressed button; its
            // second item hides the parent instead of closing it.
            var P = sender as Control;

            var T0 = new ToolStripMenuItem("全てを保存");

            var T1 = new ToolStripMenuItem("非表示");
            T0.Click += (s, a) => _AllSave();
            T1.Click += (s, a) 
                => Parent.Visible = false;

            var f = new ContextMenuStrip();
            f.Items.AddRange(new ToolStripMenuItem[] { T0, T1 });
            f.Show(P, new Point(0,P.Height));
        }
        void _AllSave()
        {
            // C counts palettes that have no LoadFile; those are skipped and not saved, and the
            // message reports how many.
            int C = 0;
            foreach(var v in Pallets)
            {
                var p = v.MyData;
                if (p.LoadFile == null)
                    C++;
                else
                    PalletData_SaveLoad.DataSave(p);
            }
            if (C>0)
                MessageBox.Show(C.ToString() + "個のパレットを除き保存しました");
        }

        private void Dispose_Bottun(object sender, EventArgs e)
        {
            // Disposes the whole parent, not only this control.
            Parent.Dispose();
        }

        private void btUndo_Click(object sender, EventArgs e)
        {
            Undo.DoUndo();
            // Button state is checked again after each step so the buttons show whether more undo
            // or redo is possible.
            Undo.ButtonsCheck();
        }

        private void btRedo_Click(object sender, EventArgs e)
        {
            Undo.DoRedo();
            Undo.ButtonsCheck();
        }

        public void ColorPickFormShow(Color? cn=null, bool zettaiOn=false)
        {
            // The picker lives on the parent form, so this control must sit directly on a
            // PalletViewForm; otherwise it throws.
            var Prnt = Parent as PalletViewForm;
            if (Prnt == null)
                throw new Exception();

            // Each call toggles the state, and zettaiOn forces the show branch whatever the
            // previous state was.
            colorPickShow = !colorPickShow;
            if (zettaiOn) colorPickShow = true;
            if (colorPickShow)
            {
                var P = Prnt.ColorPickOn();
                // When a start color is given, _PanelClick(1) runs first only if the color is not
                // transparent, and then AdvanceReload receives the color.
                if (cn.HasValue)
                {
                  if(cn.Value.A !=0)  P._PanelClick(1);
                    P.AdvanceReload(cn);
                }
            }
            else
                Prnt.ColorPickOff();
        }
        void NameControlShow()
        {
            var Prnt = Parent as PalletViewForm;
            if (Prnt == null)
                throw new Exception();

            // Toggles the name panel and changes the button text to match.
            namePanelShow = !namePanelShow;
            if (namePanelShow)
            {
                Prnt.NameControlOn();
                btPalletNameShow.Text = "閉じる";
            }
            else
            {
                Prnt.NameControlOff();
                btPalletNameShow.Text = "Name編集";
            }
        }

        /// <summary>
        /// Toggle states for the name panel and the color picker, each flipped on every press of
        /// its button.
        /// </summary>
        bool namePanelShow;
        bool colorPickShow;
        /// <summary>
        /// Scrolling host for the palette views; its ScrollToControl override keeps the horizontal
        /// offset when a child gets focus.
        /// </summary>
        CustomPanel PPanel;
        IContainer components;
        Button btMenu;       
        Button btColorPickShow;
        Button btClose;
        Button btForTray;
        Button btPalletNameShow;
        Label lbName;
        Label lbColor;   
        ChangeColorViewer changeView;
        Button btUndo;
        Button btRedo;
        Button button1;
        Button button3;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            btMenu = new Button();
            btColorPickShow = new Button();
            btClose = new Button();
            btForTray = new Button();
            btPalletNameShow = new Button();
            lbName = new Label();
            lbColor = new Label();
            btUndo = new Button();
            btRedo = new Button();
            button1 = new Button();
            button3 = new Button();
            changeView = new ChangeColorViewer();
            PPanel = new CustomPanel();
            SuspendLayout();
            // 
            // btMenu
            // 
            btMenu.Location = new System.Drawing.Point(480, 5);
            btMenu.Name = "btMenu";
            btMenu.Size = new System.Drawing.Size(110, 30);
            btMenu.TabIndex = 4;
            btMenu.Text = "その他のメニュー";
            btMenu.UseVisualStyleBackColor = true;
            btMenu.Visible = false;
            btMenu.Click += MenuButton;
            // 
            // btColorPickShow
            // 
            btColorPickShow.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btColorPickShow.Location = new System.Drawing.Point(0, 364);
            btColorPickShow.Name = "btColorPickShow";
            btColorPickShow.Size = new System.Drawing.Size(100, 30);
            btColorPickShow.TabIndex = 5;
            btColorPickShow.Text = "色選択パネル";
            btColorPickShow.UseVisualStyleBackColor = true;
            // 
            // btClose
            // 
            btClose.Location = new System.Drawing.Point(596, 5);
            btClose.Name = "btClose";
            btClose.Size = new System.Drawing.Size(67, 30);
            btClose.TabIndex = 6;
            btClose.Text = "閉じる";
            btClose.UseVisualStyleBackColor = true;
            btClose.Visible = false;
            btClose.Click += Dispose_Bottun;
            // 
            // btForTray
            // 
            btForTray.Location = new System.Drawing.Point(33, 5);
            btForTray.Name = "btForTray";
            btForTray.Size = new System.Drawing.Size(104, 30);
            btForTray.TabIndex = 8;
            btForTray.Text = "使用不可";
            btForTray.UseVisualStyleBackColor = true;
            // 
            // btPalletNameShow
            // 
            btPalletNameShow.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btPalletNameShow.Location = new System.Drawing.Point(752, -1);
            btPalletNameShow.Name = "btPalletNameShow";
            btPalletNameShow.Size = new System.Drawing.Size(100, 30);
            btPalletNameShow.TabIndex = 9;
            btPalletNameShow.Text = "Name編集";
            btPalletNameShow.UseVisualStyleBackColor = true;
            // 
            // lbName
            // 
            lbName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lbName.AutoSize = true;
            lbName.Location = new System.Drawing.Point(106, 372);
            lbName.Name = "lbName";
            lbName.Size = new System.Drawing.Size(31, 15);
            lbName.TabIndex = 10;
            lbName.Text = "info";
            // 
            // lbColor
            // 
            lbColor.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lbColor.AutoSize = true;
            lbColor.Location = new System.Drawing.Point(211, 372);
            lbColor.Name = "lbColor";
            lbColor.Size = new System.Drawing.Size(17, 15);
            lbColor.TabIndex = 11;
            lbColor.Text = "  ";
            // 
            // btUndo
            // 
            btUndo.Location = new System.Drawing.Point(152, 5);
            btUndo.Name = "btUndo";
            btUndo.Size = new System.Drawing.Size(30, 29);
            btUndo.TabIndex = 13;
            btUndo.Text = "←";
            btUndo.UseVisualStyleBackColor = true;
            btUndo.Visible = false;
            btUndo.Click += btUndo_Click;
            // 
            // btRedo
            // 
            btRedo.Location = new System.Drawing.Point(188, 6);
            btRedo.Name = "btRedo";
            btRedo.Size = new System.Drawing.Size(30, 29);
            btRedo.TabIndex = 14;
            btRedo.Text = "→";
            btRedo.UseVisualStyleBackColor = true;
            btRedo.Visible = false;
            btRedo.Click += btRedo_Click;
            // 
            // button1
            // 
            button1.Location = new System.Drawing.Point(224, 5);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(104, 30);
            button1.TabIndex = 15;
            button1.Text = "新規作成";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // button3
            // 
            button3.Location = new System.Drawing.Point(334, 5);
            button3.Name = "button3";
            button3.Size = new System.Drawing.Size(112, 30);
            button3.TabIndex = 16;
            button3.Text = "フォルダを開く";
            button3.UseVisualStyleBackColor = true;
            button3.Click += button3_Click;
            // 
            // changeView
            // 
            changeView.AllowDrop = true;
            changeView.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            changeView.Location = new System.Drawing.Point(584, 367);
            changeView.Name = "changeView";
            changeView.Size = new System.Drawing.Size(190, 23);
            changeView.TabIndex = 12;
            // 
            // PPanel
            // 
            PPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            PPanel.AutoScroll = true;
            PPanel.BorderStyle = BorderStyle.FixedSingle;
            PPanel.Location = new System.Drawing.Point(0, 39);
            PPanel.Name = "PPanel";
            PPanel.Size = new System.Drawing.Size(851, 326);
            PPanel.TabIndex = 3;
            // 
            // PalletViewControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BorderStyle = BorderStyle.FixedSingle;
            Controls.Add(button3);
            Controls.Add(button1);
            Controls.Add(btRedo);
            Controls.Add(btUndo);
            Controls.Add(changeView);
            Controls.Add(lbColor);
            Controls.Add(lbName);
            Controls.Add(btPalletNameShow);
            Controls.Add(btColorPickShow);
            Controls.Add(btForTray);
            Controls.Add(PPanel);
            Controls.Add(btClose);
            Controls.Add(btMenu);
            Cursor = Cursors.Default;
            Name = "PalletViewControl";
            Size = new System.Drawing.Size(851, 393);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
    /// <summary>
    /// Four labelled swatches for rows -1 to -4 of the active line; a swatch shows only when its
    /// color has nonzero alpha, and dropping a Color on a swatch writes it back through the parent
    /// control.
    /// </summary>
    class ChangeColorViewer : UserControl
    {
        public ChangeColorViewer()
        {
            var ar = new string[] { "緑", "赤", "青", "S" };
            // Each group is a 20x15 label, a 15x15 swatch and a 10 px gap, 45 px in all; starting
            // from x=4 the groups begin at 4, 49, 94 and 139 and end at 184, inside the 190 px
            // width set by the designer.
            int Y = 4;
            int xS = Y;
            int xL = 15;
            for (int x = 0; x < ar.Length; x++)
            { 
                var lb = new Label();
                // labels, rects and ons are initialised as fields with length 4 before this body
                // runs, matching the four names.
                labels[x] = lb;
                lb.Parent = this;
                lb.Text = ar[x];
                lb.Top = Y;
                lb.Left = xS;
                lb.Size = new Size(xL + 5, xL);
                xS += lb.Width;
                var rb = new ColorRect();
                rects[x] = rb;
                rb.Parent = this;
                rb.Top = Y;
                rb.Left = xS;
                rb.Size = new Size(xL, xL);
                xS += rb.Width + 10;
            }
            Paint += ChangeColorViewer_Paint;

            AllowDrop = true;
            DragEnter += ChangeColorViewer_DragEnter;
            DragLeave += ChangeColorViewer_DragLeave;
            DragOver += ChangeColorViewer_DragOver;
            DragDrop += ChangeColorViewer_DragDrop;
        }
        public void SetColors(Color G, Color R, Color B, Color S)
        {
            var ar = new Color[]{G,R,B,S};
            for (int x=0; x<ar.Length; x++){
                // A transparent color hides its swatch and keeps that swatch's old color; Refresh
                // then applies the visibility during Paint.
                ons[x] = (ar[x].A != 0);
                if (ons[x])
                    rects[x].MyColor = ar[x];
            }
            Refresh();
        }
        Label[] labels = new Label[4];
        ColorRect[] rects = new ColorRect[4];
        bool[] ons = new bool[4];

        private void ChangeColorViewer_Paint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            for (int x=0; x<ons.Length; x++)
            {
                // Visibility is applied while painting, so changes to ons appear only after the
                // next Refresh.
                labels[x].Visible = ons[x];
                rects[x].Visible = ons[x];
            }

            // FirstOrDefault on a bool array returns true if any swatch is shown and false
            // otherwise, which picks the darker frame when something is visible.
            if (ons.FirstOrDefault(b=>b))
                g.DrawRectangle(DrawTool.GrayPen, 0, 0, Width-1, Height-1);
            else
                g.DrawRectangle(DrawTool.LightGrayPen, 0, 0, Width - 1, Height-1);
        }
        bool dropMode;
        bool DropMode
        {
            set {
                for (int x=0; x<ons.Length; x++)
                {
                    // Entering drop mode shows all four swatches, blanking hidden ones to
                    // Color.Empty so they can be drop targets; leaving it hides again every swatch
                    // whose color is still transparent.
                    if (value)
                    {
                        if (!ons[x])
                            rects[x].MyColor = Color.Empty;
                        ons[x] = true;
                    }
                    else
                    {
                        var C = rects[x].MyColor;
                        if (C.A == 0) 
                            ons[x] = false;
                    }
                }
                dropMode = value;
                Refresh();
            }
        }

        private void ChangeColorViewer_DragEnter(object sender, DragEventArgs e)
        {
            // Only Color data turns on drop mode, and the drop effect is decided in DragOver.
            if (e.Data.GetDataPresent(typeof(Color)))
            { 
                DropMode = true;
            }
        }
        private void ChangeColorViewer_DragLeave(object sender, EventArgs e)
        {
            DropMode = false;
        }
        private void ChangeColorViewer_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(Color)))
            {
                // e.X and e.Y are screen coordinates, so each swatch converts them to its own
                // client space for the hit test.
                var P = new Point(e.X,e.Y);
                var t = rects.FirstOrDefault(r => r.ClientRectangle.Contains(r.PointToClient(P)));
                // Move is allowed only over a swatch, so a drop in the gaps between swatches is
                // refused.
                if (t != null)
                    e.Effect = DragDropEffects.Move;
                else
                    e.Effect = DragDropEffects.None;
            }
        }
        private void ChangeColorViewer_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(Color)))
            { 
                var P = new Point(e.X,e.Y);
                var t = rects.FirstOrDefault(r => r.ClientRectangle.Contains(r.PointToClient(P)));
                if (t != null)
                { 
                    var C = (Color)e.Data.GetData(typeof(Color));
                    rect_ColorSelected(t, C);
                }
            }
        }
       private void rect_ColorSelected(object sender, Color c)
        {
            // The swatch index maps to a negative row: the first swatch gives -1 and the fourth
            // gives -4, the same order in which InfoPost reads GetColor.
            var I = Array.IndexOf(rects, sender);
            if (-1 < I)
            { 
                var J = -(I+1);
                MyPrnt.ChangeColorSet(c, J);
            }
        }

        PalletViewControl MyPrnt
        {
            get
            {
                // The viewer must sit directly on a PalletViewControl, otherwise this getter
                // throws.
                var prnt = Parent as PalletViewControl;
                if (prnt == null)
                    throw new Exception();
                return prnt;
            }
        }
        class ColorRect : UserControl
        {
            /// <summary>
            /// Black until SetColors or DropMode assigns a color; drawn as a filled square with a
            /// one-pixel outline.
            /// </summary>
            public Color MyColor = Color.Black;
            public ColorRect()
            {
                Paint += ColorRect_Paint;
            }

            private void ColorRect_Paint(object sender, PaintEventArgs e)
            {
                var g = e.Graphics;
                using (var br = new SolidBrush(MyColor))
                {
                    g.FillRectangle(br, 0, 0, Width, Height);
                }
                g.DrawRectangle(DrawTool.Pen, 0, 0,Width -1, Height -1);
            }
        }
    }

    class CustomPanel : Panel
    {
        /// <summary>
        /// AutoScrollに原点復帰することを防ぐ
        /// </summary>
        protected override Point ScrollToControl(Control activeControl)
        {
            // Mode 0 keeps the default scroll-into-view, mode 1 keeps the horizontal offset but
            // allows vertical scrolling, and any other value keeps both; Value is negated to match
            // the sign of AutoScrollPosition.
            if (autoScrollControlIntoView == 0)
                return base.ScrollToControl(activeControl);
            else if (autoScrollControlIntoView == 1)
                return new Point(-HorizontalScroll.Value,
                    base.ScrollToControl(activeControl).Y);
            else
                return new Point(-HorizontalScroll.Value,
                   -VerticalScroll.Value);
        }
        /// <summary>
        /// Fixed at 1, so focusing a palette keeps the panel's current horizontal scroll instead of
        /// jumping back to the left edge.
        /// </summary>
        int autoScrollControlIntoView = 1;
    }
}

/*
 * Small WinForms controls. CrossRecter is a square 18-pixel PushRecter that draws two lines in a
 * rectangle from GetDeflate. RadioBox lays out one radio button per string in equal columns and
 * reports the checked one. DropRunBox passes a dropped file's path to a callback set with
 * SetAction.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;
using DalnoBex;
using System.IO;

namespace GeneralR {
    public class CrossRecter : PushRecter {
        public CrossRecter() {
            var s = 18;
            this.Size = new Size(s, s);
        }

        protected override void CoreDraw(Graphics g, Rectangle rect) {//メインの図式
            var pen = DrawTool.Pen;
            var nrect = Extend_Rectangle.GetDeflate(rect, 5);

            g.DrawLine(pen, Extend_Rectangle2.LT(nrect), Extend_Rectangle2.RB(nrect));
            g.DrawLine(pen, Extend_Rectangle2.LB(nrect), Extend_Rectangle2.RT(nrect));
        }

    }

    /// <summary>
    /// ラジオボタン
    /// </summary>
    public class RadioBox : UserControl {

        List<RadioButton> list = new List<RadioButton>();

        public RadioBox(string[] sts) {
            if (sts == null) throw new Exception();

            // An empty array gets one placeholder entry, so list[0] exists when the first button
            // is checked.
            if (sts.Length < 1) {
                sts = new string[] { "dummy" };
            }

            for (int i = 0; i < sts.Length; i++) {
                var RB = CreateOne(sts[i]);
                list.Add(RB);
            }

            // The handler is attached before Size is set, so the initial resize also lays out the
            // buttons.
            this.SizeChanged += This_SizeChanged;
            this.Size = new Size(200, 50);

            list[0].Checked = true;
        }

        private RadioButton CreateOne(string st) {
            return new RadioButton() {
                Parent = this,
                Text = st,
                AutoSize = true,
            };
        }

        private void This_SizeChanged(object sender, EventArgs e) {
            var w = this.Width;
            var h = this.Height;
            var eachw = list.Count;
            var each = w / eachw;

            for (int i = 0; i < list.Count; i++) {
                var rb = list[i];
                // Each button is centered in its column: width 200 with three buttons gives
                // columns of 66, so a 40-wide button sits at 13, 79 and 145.
                rb.Left = each * i + each / 2 - rb.Width / 2;
                rb.Top = h / 2 - rb.Height / 2;
            }
        }

        /// <summary>
        /// Returns -1 when no button is checked; SelectedText then gives an empty string.
        /// </summary>
        public int SelectedIndex => list.FindIndex(rb => rb.Checked);
        public string SelectedText => list.Find(rb => rb.Checked)?.Text ?? "";

    }

    /// <summary>
    /// ドラッグ&ドロップした瞬間にファイルを読み込んで実行する
    /// </summary>
    public class DropRunBox : UserControl {

        public DropRunBox() {
            this.Size = new Size(100, 100);
            this.AllowDrop = true;
            this.DragEnter += (object s, DragEventArgs e) => Extend_Once.EnterDefault(e);
            this.DragDrop += DropRunBox_DragDrop;
            this.Paint += DropRunBox_Paint;
        }

        private void DropRunBox_Paint(object sender, PaintEventArgs e) {
            var g = e.Graphics;
            var rect = this.GetDrawRect();

            g.DrawRectangle(DrawTool.Pen, rect);
            g.DrawString("即時実行", DrawTool.Font9, DrawTool.BlackBrush, rect);
        }

        private void DropRunBox_DragDrop(object sender, DragEventArgs e) {
            var path = e.TryGetOneDropFile();
            // The callback runs only for a path that exists as a file and only after SetAction has
            // supplied one.
            if (File.Exists(path) && act != null) {
                act(path);
            }
        }

        Action<string> act = null;
        public void SetAction(Action<string> a) {
            act = a;
        }
    }

}

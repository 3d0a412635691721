/*
 * Shows dropped files as a grid of tiles with a status line at the bottom. FsSetter creates and
 * arranges tiles, and FsSelecter handles their clicks. Both keep the FsData list they read from
 * this control's Data field when they are constructed, so they share one list. Dropping files
 * appends tiles and reruns the layout, and resizing reruns it as well.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using static DalnoBex.DrawTool;

using Point = System.Drawing.Point;
using Path = System.IO.Path;

using DalnoBex;
using ImageConvert;

using Drop = System.Windows.Forms.DragDropEffects;

namespace Cooperate.FS {
	public class FileStockControl : UserControl {
		#region → UI * _* _ * _ 
		private FsSetter fsSet;
		private FsSelecter fsSel;
		private Label state = new Label();
		internal void State(string st) {
			state.Text = st;
		}
		#endregion
		public FileStockControl() {
			Text = "FileStock";

			fsSet = new FsSetter(this);
			fsSel = new FsSelecter(this);

			// The width is set before PartsSetting, which places the status label from Width and
			// Height. That in turn comes before SampleSet, whose layout reads the label's Top.
			Width = fsSet.GetFirstParentSize();
			Height = 420;
			PartsSetting();
			SampleSet();

			AllowDrop = true;
			DragEnter += FileStockControl_DragEnter;
			DragDrop += FileStockControl_DragDrop;
			// Attached last, so the size changes made above do not trigger a layout.
			SizeChanged += (s_,e_)=>fsSet.LayoutList();
		}
		private void PartsSetting() {
			state.Parent = this;
			state.Height = 18;
			state.Left = 0;
			state.Width = Width;
			state.Top = Height - state.Height;
			state.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			state.Text = "ファイルをドロップして開始　その２";
		}

		private void FileStockControl_DragEnter(object sender, DragEventArgs e) {
			if(Parent is Form fm) {
				fm.Activate();
			}
			// Only file drops get the Copy effect, so DragDrop runs only for them.
			if(e.Data.GetDataPresent(DataFormats.FileDrop)) {
				e.Effect = Drop.Copy;
			}
			else {
				e.Effect = Drop.None;
			}
		}
		private void FileStockControl_DragDrop(object sender, DragEventArgs e) {
			var sArr = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			// There is no duplicate check, so dropping a path that is already shown adds another
			// tile.
			foreach(var yu in sArr) {
				fsSet.AddFileData(yu);
			}
			fsSet.LayoutList();
		}

		internal void Data_Click(object sender, EventArgs e) {
			var dat = sender as OneFile;
			if(dat == null) throw new Exception();
			fsSel.Click(dat);
		}

		internal void Data_DoubleClick(object sender, EventArgs e) {
			fsSel.DoubleClick();
		}

		internal Size GetContSize() {
			// The height stops at the status label's top, so tiles are laid out above it.
			return new Size(Width, state.Top);
		}
		private void SampleSet() {
			var aru = "C:\\ダッシュボード\\TestPsd.psd";
			fsSet.AddFileData("aaa");
			fsSet.AddFileData(null);
			fsSet.AddFileData(null);
			fsSet.AddFileData(aru);
			fsSet.AddFileData(null);
			fsSet.LayoutList();
		}

		internal FsData Data = new FsData();
	}
}

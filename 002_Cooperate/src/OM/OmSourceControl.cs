/*
 * Loads a dropped .psd file into a nested bank of items, lets the user browse its levels in a grid
 * of numbered cubes, previews the selected item and sends the chosen path onward. OmSourceControl
 * owns an ScData that it shares with its ScBlocker child. The blocker reads the root Bank and
 * OpenTree to build one LinesData row per open level, stores each cube's drawn rectangle, and maps
 * clicks back to a (column, row) pair. Clicks update ViewCipe, which PicMain paints, and ViewTree,
 * while double-clicks on a bank extend OpenTree by one level. BankTraser walks from the root down
 * one index per row, and TreeDataO holds those index paths.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using DalnoBex;
using ImageCD;

namespace Cooperate.OM{
	public class OmSourceControl : UserControl{
		OmUnit unit;
		OmSelectControl slct;
		/// <summary>
		/// Takes the selection control from the unit's omLocal.C1; DataSet must run before a submit
		/// click, because slct is assigned only here.
		/// </summary>
		internal void DataSet(OmUnit u){
			unit = u;
			slct = u.omLocal.C1;
		}

		//####################################

		#region Field

			private IContainer components;
			private MyEmptyControl emBlockOn;
			private TextBox tbPath;
			private TextBox tbSelect;
			private PictureBox PicMain;
			private Button btSubmit;

		#endregion

		//####################################
		#region Members

			
			internal ScData Data   = new ScData();
			/// <summary>
			/// Child grid docked into emBlockOn; it reads this control's Data through the back
			/// reference given in PartsSet.
			/// </summary>
			private ScBlocker Blocker = new ScBlocker();

		#endregion

		//####################################

		public OmSourceControl(){
			// Runs before PartsSet, which parents the blocker into emBlockOn and wires btSubmit,
			// both of which are created here.
			InitializeComponent();
			PartsSet();
			
			//Event
			this.AllowDrop = true;
			this.DragEnter += (s,e) => DragAnalyze.CursorChange(e);
			this.DragDrop  += Sc_DragDrop;

			PicMain.Paint += pictureBox1_Paint;
		}

		private void PartsSet(){
			Blocker.ParentSet(this);
			Blocker.Parent = emBlockOn;
			Blocker.Dock = DockStyle.Fill;

			btSubmit.Click += btSubmit_Click;
		}
        
		//####################################

        private void Sc_DragDrop(object sender,DragEventArgs e){
			// Only a single dropped file is loaded; if GetOneDropFile returns null the drop is
			// ignored.
			if(DragAnalyze.IsFileDrop(e)){
				var str = DragAnalyze.GetOneDropFile(e);
				if(str!= null){
					LoadFile(str);
				}
			}
        }

		private void LoadFile(string path){
			// Missing files and any extension other than .psd, compared case-insensitively, return
			// early and leave the current state as it is.
			if( !File.Exists(path)          ){ return; }
			if( Path.GetExtension(path).ToLowerInvariant()!=".psd" ){ return; }

			var bank = Cooperate.MyRoot.RootLoadP.CreateCipe(path); //重い処理
			// If CreateCipe returns null nothing is changed, so the previously loaded file stays
			// in place.
			if(bank == null){ return; }
			

			//Data  Update
			Data.Path = path;
			tbPath.Text = path;

			Data.Bank = bank;
			Data.ViewCipe = bank;
			// Both index paths restart from the root, so the grid shows a single row and the
			// preview shows the whole bank.
			Data.OpenTree.Reset();
			Data.ViewTree.Reset();

			//Blocker  Update
			Blocker.LinesReloadFirst();
			SelecterReload();
			ImageInval();
			Blocker.Invalidate();
		}

		internal void SelecterReload(){
			string open = "Open" + " : " + Data.OpenTree.GetTreeString();
			string view = "View" + " : " + Data.ViewTree.GetTreeString();
			// The view path is shown above the open path, for example "View : 2 >> 5" over "Open :
			// 2"; an empty path leaves only the label.
			string fin = view + Environment.NewLine + open;
			tbSelect.Text = fin;
		}

		internal void ImageInval(){
			PicMain.Invalidate();
		}

        private void pictureBox1_Paint(object sender, PaintEventArgs e){
			CipeData              data = Data.ViewCipe;
			// Nothing is drawn before a file is loaded; PsdSize is Size.Empty without a bank, and
			// both sizes are checked with Extend_None.IsNothing.
			if(data == null       ){ return; }
			Size projectsize = Data.PsdSize      ;
			Size rectsize    = PicMain.Size ;
			if(Extend_None.IsNothing(projectsize) || Extend_None.IsNothing(rectsize)){ return; }

			var views = CipeConvert.ToViewSet(data);
			var g     = e.Graphics;

			var vRect = Extend_Ciontrol.GetDrawRect(PicMain);
			MyRoot.RootDraw.SubViewNewDraw(g,views,projectsize,rectsize,3);
        }

		private void btSubmit_Click(object sender,EventArgs e){
				var bank = Data.Bank;
				Blocker.GetLastBank();
				// Sends the root bank, a copy of the open index path and the file path; with no
				// file loaded the click does nothing.
				if(bank != null){
					var treeInt = Data.OpenTree.GetTree();
					slct.OuterInput(bank,treeInt,Data.Path);
				}
		}

		protected override void Dispose(bool disposing){
			if (disposing && (components != null)){
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent(){
			emBlockOn = new MyEmptyControl();
			tbPath = new TextBox();
			tbSelect = new TextBox();
			PicMain = new PictureBox();
			btSubmit = new Button();
			((ISupportInitialize)PicMain).BeginInit();
			SuspendLayout();
		
			//OmSourceControl 
			Size = new Size(612,485);
			Controls.Add(btSubmit);
			Controls.Add(PicMain);
			Controls.Add(tbSelect);
			Controls.Add(tbPath);
			Controls.Add(emBlockOn);
			Name = "OmSourceControl";
			AutoScaleDimensions = new SizeF(8F,15F);
			AutoScaleMode = AutoScaleMode.Font;
		
			//OmBlockOn
			emBlockOn.Location = new Point(36,117);
			emBlockOn.Size = new Size(533,153);
			emBlockOn.Anchor = AnchorStyles.Left|AnchorStyles.Top|AnchorStyles.Right;
			emBlockOn.BorderStyle = BorderStyle.FixedSingle;
			emBlockOn.Name = "emBlockOn";
			emBlockOn.TabIndex = 2;
		
			//tbPath
			tbPath.Location = new Point(36,18);
			tbPath.Size = new Size(533,44);
			tbPath.Anchor = AnchorStyles.Left|AnchorStyles.Top|AnchorStyles.Right;
			tbPath.BackColor = SystemColors.Control;
			tbPath.BorderStyle = BorderStyle.FixedSingle;
			tbPath.Enabled = false;
			tbPath.Multiline = true;
			tbPath.Name = "tbPath";
			tbPath.TabIndex = 3;
		
			//tbSelect
			tbSelect.Location = new Point(36,68);
			tbSelect.Size = new Size(533,43);
			tbSelect.Anchor = AnchorStyles.Left|AnchorStyles.Top|AnchorStyles.Right;
			tbSelect.BackColor = SystemColors.Control;
			tbSelect.BorderStyle = BorderStyle.FixedSingle;
			tbSelect.Enabled = false;
			tbSelect.Multiline = true;
			tbSelect.Name = "tbSelect";
			tbSelect.TabIndex = 4;
		
			//PicMain
			PicMain.Location = new Point(137,276);
			PicMain.Size = new Size(334,189);
			PicMain.Anchor = AnchorStyles.Left|AnchorStyles.Top|AnchorStyles.Right|AnchorStyles.Bottom;
			PicMain.BorderStyle = BorderStyle.FixedSingle;
			PicMain.Name = "PicMain";
			PicMain.SizeMode = PictureBoxSizeMode.Zoom;
			PicMain.TabIndex = 5;
			PicMain.TabStop = false;
		
			//btSubmit
			btSubmit.Location = new Point(47,287);
			btSubmit.Size = new Size(75,32);
			btSubmit.Name = "btSubmit";
			btSubmit.Text = "送信？";
			btSubmit.TabIndex = 6;
			btSubmit.UseVisualStyleBackColor = true;

			((ISupportInitialize)PicMain).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}


//####################################

namespace Cooperate.OM{
	/// <summary> ImageCDC.CipeBankPS </summary>
	internal class ScData{
		/// <summary>
		/// Shared state between OmSourceControl and ScBlocker: the root Bank, the ViewCipe shown in
		/// PicMain, the two index paths, the grid rows and the last clicked cube.
		/// </summary>
		internal ScData(){ }

		internal string Path{
			set;
			get;
		}

		internal CipeBankPS Bank{
			set;
			get;
		}

		internal CipeData ViewCipe{
			set;
			get;
		}

		/// <summary>
		/// Written by ScBlocker.HeadDraw on every paint and read by HitCheck, so head clicks
		/// register only after a paint.
		/// </summary>
		internal Rectangle HeadRect = new Rectangle();

		internal LinesData Lines   = new LinesData();
		internal TreeDataO OpenTree   = new TreeDataO();
		internal TreeDataO ViewTree   = new TreeDataO();
		internal MyIndexCross ClickP  = new MyIndexCross();


		internal Size PsdSize{ get{
			var psd = Bank;
			if(psd != null){ return psd.ProjectSize; }
			return Size.Empty;
		}}
	}
}


//####################################

namespace Cooperate.OM{
	using ImageCD;

	/// <summary> OmSourceControl </summary>
	internal class ScBlocker : UserControl{
		OmSourceControl prnt;
		internal void ParentSet(OmSourceControl p){ prnt = p; }

		#region Make

			/// <summary>
			/// WinForms raises MouseDown for both clicks of a double-click before MouseDoubleClick,
			/// so a double-click runs the single-click path twice and then the double-click path.
			/// </summary>
			internal ScBlocker(){
				DoubleBuffered = true;
				SizeChanged += (s,e)=>Invalidate();
				Click       += (s,e)=>Invalidate();
				MouseDown   += (s,e)=>ScBlocker_MouseDown(e,false);
				MouseDoubleClick += (s,e)=>ScBlocker_MouseDown(e,true);
				Paint += ScBlocker_Paint;
			}

			/// <summary>
			/// Walks the open path from the root, stops at the first index that is not a bank, and
			/// returns the deepest bank reached, or null when no file is loaded.
			/// </summary>
			internal CipeBank GetLastBank(){
				CipeBank cBank = prnt.Data.Bank;
				var open = prnt.Data.OpenTree.GetTree();
				if(cBank != null){
					var tr = new BankTraser(cBank);
					foreach(var i in open){
						var next = tr.GetNextBank(i);
						if(next == null){ break; }//CipeBank
						cBank = next;
					}
				}
				return cBank;
			}

			/// <summary>
			/// ViewChange runs before LinesReloadRefresh so it resolves the cube against the open
			/// path that was on screen. Example: with OpenTree [2], a double-click on row 1, column
			/// 4 (a bank) previews Datas[2].Datas[4], extends OpenTree to [2,4] and copies that
			/// into ViewTree.
			/// </summary>
			private void ScBlocker_MouseDown(MouseEventArgs e,bool isDoubleClick){
				if(e.Button != MouseButtons.Left){ return; }

				Point result;
				if(HitCheck(e.GetPoint(),out result)){
					ViewChange(result.X,result.Y);
					if(isDoubleClick){ LinesReloadRefresh(result); }
					prnt.Data.ViewTree.SetTree_AndCopy(prnt.Data.OpenTree,result);
					prnt.SelecterReload();
					prnt.ImageInval();
					Invalidate();
				}
			}

			/// <summary>
			/// Cubes are tested before the head, using rectangles from the last paint. A head hit
			/// sets ClickP to (-2,-2), which ViewChange and TreeDataO.SetTree treat as the head.
			/// </summary>
			private bool HitCheck(Point mouse,out Point result){
				result = prnt.Data.Lines.CheckClick(mouse);
				if(result.X > -1 && result.Y > -1){
					prnt.Data.ClickP.SetXY(result.X,result.Y);
					return true;
				}

				if(prnt.Data.HeadRect.Contains(mouse)){
					prnt.Data.ClickP.IsHead = true;
					result = prnt.Data.ClickP.GetXY();
					return true;
				}
				return false;
			}

			/// <summary>
			/// Column -2 means the head and shows the whole bank. Otherwise the walk follows
			/// OpenTree one row at a time, and the dummy -1 lets it reach the row below the deepest
			/// open bank. If a step meets a non-bank, ViewCipe is left unchanged.
			/// </summary>
			private void ViewChange(int x,int row){
				var bank = prnt.Data.Bank;
				if(bank == null){ return; }

				//Head
				if(x == -2){
					prnt.Data.ViewCipe = bank;
					return;
				}

				var tree = prnt.Data.OpenTree.GetTreePlusDummy();
				var bTrace = new BankTraser(bank);
				for(int r=0; r<tree.Count; r++){
					if(r == row){
						prnt.Data.ViewCipe = bTrace.GetNext(x);
						return;
					}
					else{
						var next = bTrace.GetNextBank(tree[r]);
						if(next == null){ break; }//CipeBank
					}
				}
			}

		#endregion

		#region  Reload

			internal void LinesReloadFirst(){
				var first = prnt.Data.Bank;
				var list = new List<int>();
				LinesReload(first,list);
			}

			/// <summary>
			/// A head double-click passes row -2, which clears OpenTree and collapses the grid to
			/// one row. A cube at row r cuts the path to r entries and appends its column; PreCheck
			/// then drops that step again if the cube is not a bank, and SetOver stores the trimmed
			/// path.
			/// </summary>
			internal void LinesReloadRefresh(Point click){
				prnt.Data.OpenTree.SetTree_Normal(click);

				var first = prnt.Data.Bank;
				var list = prnt.Data.OpenTree.GetTree();
				LinesReloadPreCheck(first,list);
				prnt.Data.OpenTree.SetOver(list);
				LinesReload(first,list);
			}

			/// <summary>
			/// Cuts the list at the first index that does not lead to a bank, e.g. [2,7] where
			/// Datas[2].Datas[7] is not a bank becomes [2].
			/// </summary>
			private void LinesReloadPreCheck(CipeBank bank,List<int> list){
				if(bank == null){ return; }

				var bTrace = new BankTraser(bank);
				for(int i=0; i<list.Count; i++){
					if(bTrace.GetNextBank(list[i]) == null){ list.RemoveRange(i,list.Count-i); return; }
				}
			}

			/// <summary>
			/// The appended -1 yields one row per path index plus one for the deepest bank: [2,4]
			/// gives rows for the root, Datas[2] and Datas[2].Datas[4], after which GetNextBank(-1)
			/// returns null and ends the loop. The list is a copy, so OpenTree keeps no -1.
			/// </summary>
			private void LinesReload(CipeBank bank,List<int> list){
				if(bank == null){ return; }
				list.Add(-1);

				prnt.Data.Lines.Reset();

				var bTrace = new BankTraser(bank);
				foreach(var i in list){
					prnt.Data.Lines.AddLine(bank);
					bank = bTrace.GetNextBank(i);
					if(bank == null){ break; }
				}
			}

			
		#endregion


		#region  DrawMain

			void ScBlocker_Paint(object sender,PaintEventArgs e){
				var bank = prnt.Data.Bank;
				if(bank == null){ return; }
				var g = e.Graphics;

				var rect = Extend_Ciontrol.GetDrawRect(this);
				var prm  = MyParams.GetParams(rect);
				var open = prnt.Data.OpenTree.GetTree();

				HeadDraw(g,prm);
				LinesDraw(g,prm,open);
			}

			private void HeadDraw(Graphics g,MyParams prm){
				var r = prm.GetHeadRect();
				prnt.Data.HeadRect = r;

				g.DrawString("All",DrawTool.Font10,DrawTool.BlackBrush,r);
				g.DrawRectangle(DrawTool.Pen,r);
			}

			private void LinesDraw(Graphics g,MyParams prm,List<int> opens){
				//Data都合
					var lines = prnt.Data.Lines;
					if(lines.IsEmpty){ return; }

				//全体設定
					int maxRow = lines.RowCount();
					int cubeH  ;
					int[] lineYs = prm.GetLineYs(maxRow,out cubeH);

				//Row単位
					for(int r=0; r<lineYs.Length; r++){
						//データ都合
							var cubes = lines.GetCubes(r);
							// The last row has no entry in the open path, so it gets -1 and no
							// marker.
							var opened  = opens.IndexContains(r) ? opens[r] : -1;

						//描画
							LinesDraw_One(g,prm,cubes,lineYs[r],cubeH,r,opened);
					}

				//外枠
					g.DrawRectangle(DrawTool.Pen,prm.GetCubeRangeRect());
			}

			private void LinesDraw_One(Graphics g,MyParams prm,
				List<LinesData.CubeData> cs,int y,int h,int row,int openX){
				
				//全体設定
					int maxCube = cs.Count;
					int cubeW;
					int[] cubeXs = prm.GetCubeXs(maxCube,out cubeW);

				//ReSelect 用
					var reColor = prnt.Data.ClickP.GetXY();

				//Cube単位
					for(int c=0; c<cs.Count; c++){
						var data = cs[c];
						var rect = new Rectangle(cubeXs[c],y,cubeW,h);

					//Recolor
						if(row == reColor.Y && c == reColor.X){
							g.FillRectangle(DrawToolS.PaleRed,rect);
						}

					//どこからBankに入ったか
						if(c == openX){
							// The cube through which the next row was opened gets a strip on its
							// bottom fifth; a 35-pixel cube keeps 28 pixels and fills the lower 7.
							int subH = rect.Height*4/5;

							var r1 = new Rectangle(rect.X,rect.Y+subH,rect.Width,rect.Height-subH);
							g.FillRectangle(DrawToolS.FMarkR,r1);
						}

					//Bank用
						if(data.IsBank){ g.DrawRectangle(DrawTool.PreGrayPen,rect.GetDeflate(3)); }

						// The drawn rectangle is stored for LinesData.CheckClick, so hit-testing
						// always follows the last paint.
						data.Rect = rect;
						g.DrawString( c.ToString(),DrawTool.Font10,DrawTool.BlackBrush,rect );
						g.DrawRectangle(DrawTool.Pen,rect);
					}
			}

			private class MyParams{
				static readonly int pad = 10;
				internal int HX ;
				internal int HY ;
				internal int HW ;
				internal int HH ;
				internal int LX ;
				internal int LY ;
				internal int LW ;
				internal int LH ;

				internal Rectangle GetHeadRect(){
					return new Rectangle(HX,HY,HW,HH);
				}

				internal Rectangle GetCubeRangeRect(){
					return new Rectangle(LX,LY,LW,LH);
				}

				//総数、一つの高さ
				internal int[] GetLineYs(int count,out int h){
					// Rows are 35 pixels tall with a 5-pixel gap. If they don't fit, height and
					// spacing are scaled: with LH 95 and three rows, 120 is needed against 100,
					// multi is 0.833, h becomes 29 and rows start at LY+0, 33 and 66.
					var result = new int[count];
					h = 35;
					if(count<1){ return result; }

					int gap = 5;
					int sum = h+gap;
					int needH = sum*count;
					int maxH = LH+gap;
					if(maxH < needH){
						float multi = (float)maxH/needH;
						h = (int)(h*multi);
						for(int i=0; i<result.Length; i++){
							result[i] = LY + (int)(sum*multi*i);
						}
					}
					else{
						for(int i=0; i<result.Length; i++){
							result[i] = LY + sum*i;
						}
					}
					return result;
				}


				//総数、一つの幅
				internal int[] GetCubeXs(int count,out int w){
					var result = new int[count];
					if(count<1){ w = 5; return result; }

					// Cubes sit side by side without a gap; the even share of LW is passed through
					// MyMath.MinMax with 8 and 40.
					int div = LW / count;
					w = MyMath.MinMax(div,8,40);
					for(int i=0; i<result.Length; i++){
						result[i] = LX + w*i;
					}
					return result;
				}

				/// <summary>
				/// The head is a 45x35 box at (10,10); the cube area starts 10 pixels to its right
				/// at x 65 and fills the rest with 10-pixel margins, e.g. width 533 gives LW 458,
				/// and neither size drops below 50.
				/// </summary>
				internal static MyParams GetParams(Rectangle rect){
					var prm = new MyParams();

					prm.HX = prm.HY = prm.LY = pad;
					prm.HW = 45;
					prm.HH = 35;
					prm.LX = prm.HX+prm.HW + pad;
					prm.LW = rect.Width - prm.LX - pad;
					prm.LH = rect.Height - prm.LY - pad;

					prm.LW = Math.Max(50,prm.LW);
					prm.LH = Math.Max(50,prm.LH);

					return prm;
				}
			}

		#endregion
	}
}


//####################################

namespace Cooperate.OM{
	using ImageCD;

	/// <summary> OmSourceControler/Line_Cube  </summary>
	internal class LinesData{
		List<List<CubeData>> cs = new List<List<CubeData>>();
		internal int RowCount(){ return cs.Count; }
		internal int CubeCount(int r){
			if(cs.IndexContains(r)){ return cs[r].Count; }
			return 0;
		}
		internal List<CubeData> GetCubes(int r){
			if(cs.IndexContains(r)){ return cs[r]; }
			return new List<CubeData>();
		}

		/// <summary>
		/// One CubeData per item in bank.Datas; IsBank marks items that are themselves banks and
		/// can be opened.
		/// </summary>
		internal void AddLine(CipeBank bank){
			if(bank == null){ return; }
			var cubes = new List<CubeData>();

			for(int i=0; i<bank.Datas.Count; i++){
				var bd = new CubeData();
				if(bank.Datas[i] is CipeBank){ bd.IsBank = true; }
				cubes.Add(bd);
			}
			cs.Add(cubes);
		}

		/// <summary>
		/// Scans row by row and returns the first cube whose rectangle contains the point as
		/// (column, row), or (-1,-1) when none does.
		/// </summary>
		internal Point CheckClick(Point mouse){
			for(int r=0; r<cs.Count; r++){
				var rows = cs[r];
				for(int c=0; c<rows.Count; c++){
					if(rows[c].Rect.Contains(mouse)){
						return new Point(c,r);
					}
				}
			}
			return new Point(-1,-1);
		}

		internal bool IsEmpty{ get{ return cs.Count<1; }}

		internal void Reset(){
			cs.Clear();
		}

		internal class CubeData{
			internal bool IsBank{ get; set; }
			internal Rectangle Rect{ get; set; }
		}
	}
}


//####################################

namespace Cooperate.OM{
	/// <summary> OmSourceControl </summary>
	internal class TreeDataO{
		List<int> tr = new List<int>();
		/// <summary>
		/// Returns a copy, so callers may add or remove entries without touching the stored path.
		/// </summary>
		internal List<int> GetTree(){ return tr.ToList(); }
		internal List<int> GetTreePlusDummy(){
			var list = tr.ToList();
			list.Add(-1);
			return list;
		}

		internal string GetTreeString(){
			if(tr.Count < 1){ return ""; }
			return MyNumText.NumberJoin(tr," >> ");
		}

		internal void SetTree_AndCopy(TreeDataO reffer,Point p){
			Copy(reffer);
			SetTree(p.Y, p.X);
		}

		internal void SetTree_Normal(Point p){
			SetTree(p.Y, p.X);
		}

		/// <summary>
		/// A row from 0 up to Count cuts the path to that many entries and appends index, e.g.
		/// [2,0,4] with row 1 and index 7 gives [2,7]; a negative row clears it; a larger row
		/// leaves it unchanged.
		/// </summary>
		void SetTree(int row, int index){
			if(-1< row && row <tr.Count+1){
				if(row < tr.Count){ tr.RemoveRange(row,tr.Count-row); }
				tr.Add(index);
				return;
			}
			if(row <0){ tr.Clear(); }
		}

		internal void SetOver(List<int> list){
			tr.Clear();
			tr.AddRange(list);
		}

		void Copy(TreeDataO dog){
			tr.Clear();
			tr.AddRange(dog.tr);
		}

		internal void Reset(){
			tr.Clear();
		}
	}
}


//####################################
namespace Cooperate.OM{
	/// <summary> OmSourceControl.Line_Cube </summary>
	internal class MyIndexCross{
		MyIndex X = new MyIndex();
		MyIndex Y = new MyIndex();
		
		/// <summary>
		/// -2 on both axes is the head marker; assigning false changes nothing.
		/// </summary>
		internal bool IsHead{
			get{ return X.Get()==-2 && Y.Get()==-2; }
			set{ if(value){ X.Set(-2); Y.Set(-2); } }
		}

		internal bool IsEmpty{
			get{ return X.Get()<0 && Y.Get()<0; }
		}


		internal void SetXY(int x,int y){
			X.Set(x);
			Y.Set(y);
		}

		internal Point GetXY(){
			return new Point(X.Get(),Y.Get());
		}

		internal void Reset(){
			X.Reset();
			Y.Reset();
		}
	}
}


//####################################

namespace Cooperate.OM{
using DalnoBex;
using System.Collections.Generic;

/// <summary> OmSourceControl.ScBlocker </summary>
	internal class BankTraser{
		CipeBank current;

		/// <summary>
		/// Throws on a null bank, which is why every caller checks Data.Bank first.
		/// </summary>
		internal BankTraser(CipeBank b){
			current = b;
			if(current == null){ throw new Exception(); }
		}

		/// <summary>
		/// Returns the item at index and moves into it only if it is a bank; an index out of range
		/// returns null without moving.
		/// </summary>
		internal CipeData GetNext(int index){
			var ls = current.Datas;
			if(ls.IndexContains(index)){
				var result = ls[index];
				if(result is CipeBank){ current = result as CipeBank; }
				return result;
			}
			return null;
		}

		/// <summary>
		/// Moves down only when the item is a bank; otherwise returns null and stays at the current
		/// bank.
		/// </summary>
		internal CipeBank GetNextBank(int index){
			var ls = current.Datas;
			if(ls.IndexContains(index)){
				var result = ls[index] as CipeBank;
				if(result != null){
					current = result;
					return result;
				}
			}
			return null;
		}
	}




	/// <summary> OmSourceControler/Line_Cube  </summary>
	internal class MyIndex{
		/// <summary>
		/// Stored as value plus one so a fresh or reset MyIndex reads -1, which is why a new
		/// MyIndexCross starts empty.
		/// </summary>
		int num;

		internal int Get(){
			return num-1;
		}

		internal void Set(int value){
			num = value+1;
		}

		internal void Reset(){
			num = 0;
		}
	}


}

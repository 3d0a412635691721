/*
 * Draws one palette as a grid in a WinForms control and lets the user edit it with the mouse. The
 * grid has a group strip and a header row on top, a row-name column on the left, one column per
 * colour line plus an empty trailing column, and one row per colour slot. GetXYPoint turns pixels
 * into grid coordinates (Y -2 group strip, -1 header, 0 and up colour rows), and GetDrawX/GetDrawY
 * turn them back. The last mouse-down result is kept in CPoint, which the double-click, drop and
 * context-menu handlers read later. Every edit goes through the ac* methods, which change MyData,
 * resize through SizeChange and, unless fromUndo is set, record the change in the parent's Undo.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using DalnoBex;
using GeneralR;

using ImageCD.PalletData;

namespace ColorPick.ViewForm
{
	/// <summary>
	/// The control attaches no MouseDown handler of its own. Mouse-down handling starts only when
	/// the public MouseDown_Allow is called, and its return value says whether the click moved the
	/// highlighted point.
	/// </summary>
	internal class OnePalletView : UserControl //統括ビューのうちの１つのパレットビュー
	{
		#region Declare

		/// <summary>
		/// Supplies Undo and ColorPickFormShow. It is assigned after SizeChange and the button
		/// setup in the constructor, which do not use it.
		/// </summary>
		private PalletViewControl parentCtrl; //依存困難であるため明確に親を記憶

		internal ImageCD.PalletData.PalletData MyData; //担当しているパレットデータ

		internal Button BtSave;
		internal PlusRecter BtAppend;

		/// <summary>
		/// Set only by GetXYPoint with sideCheck, which DragTimer_Tick uses. They are true when the
		/// cursor is at a group side and in the left 30% or right 25% of the column: for a 28-px
		/// column, x below 8.4 or above 21. LineCatch and __DropView read the values left by the
		/// last tick.
		/// </summary>
		bool LeftHelf;
		bool RightHelf;

		/// <summary>
		/// Set by DoubleClick_Group to the group under the double-clicked column, or null.
		/// </summary>
		ImageCD.PalletData.Group.PalletGroup activeGroup;

		/// <summary>
		/// Grid coordinate of the last mouse-down, drop or group drag. It starts off-grid so no
		/// cell counts as clicked.
		/// </summary>
		Point CPoint = new Point(-5, -5);
		/// <summary>
		/// Start point and payload of a pending drag. The drag only begins once the mouse leaves
		/// this point by more than 10 px.
		/// </summary>
		Point mPoint; //DragAndDrop用マウス座標
		object mObject; //DragDrop用オブジェクト

		/// <summary>
		/// vPoint is the highlighted cell. OnPoint is the column under the cursor during a line
		/// drag, refreshed by DragTimer.
		/// </summary>
		Point vPoint = new Point(-5, -5);
		Point OnPoint = new Point(-5, -5);

		System.Windows.Forms.Timer DragTimer;
		/// <summary>
		/// Line being dragged over this control. Non-null means move-line mode (see MoveLineMode).
		/// </summary>
		ImageCD.PalletData.ColorRowLine MoveLine;

		/// <summary>
		/// Group-strip selection as {first column, column count}; X of -1 means nothing is
		/// selected. MSerect holds the range captured at mouse-down, which a group drag extends
		/// from.
		/// </summary>
		Point GSerect = new Point(-1, 0); //{index,len}
		Point MSerect = new Point(-1, 0); //クリック座標からの一時ロック

		/// <summary>
		/// While true, SizeChange does nothing, so acLineMove resizes once instead of after both
		/// its delete and its insert.
		/// </summary>
		bool sizechangeStop;

		#endregion
		#region ClickPoint

		/// <summary>
		/// Setting a point outside the group strip (Y != -2) clears the group selection. Every set
		/// repaints.
		/// </summary>
		internal Point VPoint
		{
			get { return vPoint; }
			set
			{
				if(value.Y != -2)
					GSerect = new Point(-1, 0);

				vPoint = value;
				Invalidate();
			}
		}

		#endregion
		#region CONST TIP

		/// <summary>
		/// Layout in pixels: BoxW and BoxH are a colour cell, borderW the width of a border column,
		/// ReactSpace an extra gap below row 0, GroupH and HeadH the strip and header heights,
		/// NameW the row-name column.
		/// </summary>
		readonly int BoxW = 28;
		readonly int BoxH = 23;

		readonly int borderW = 16;

		readonly int ReactSpace = 5;

		readonly int GroupH = 13;
		readonly int HeadH = 11;

		readonly int NameW = 60;

		#endregion
		#region CONST DRAW

		readonly Pen ThePen = new Pen(Color.Black);
		readonly Brush BlackBr = new SolidBrush(Color.Black);
		readonly Font NameFont = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Regular);
		readonly Font GroupFont = new Font(FontFamily.GenericSansSerif, 7f, FontStyle.Regular);

		readonly Pen ActivePen1 = new Pen(Color.LightGreen, 2f);
		readonly Pen ActivePen2 = new Pen(Color.Red, 2f);
		readonly Brush LineOnBrush = new SolidBrush(Color.FromArgb(80, Color.Red));

		readonly Brush GroupActiveBrush = new SolidBrush(Color.FromArgb(60, Color.Red)); //選択中のグループ
		readonly Brush HeadBrush = new SolidBrush(Color.FromArgb(50, Color.Orange));
		readonly Brush HeadActiveBrush = new SolidBrush(Color.FromArgb(100, Color.Lime));


		#endregion
		#region System

		/// <summary>
		/// SizeChange runs first so the control has its grid size before any paint. The Paint and
		/// drag handlers are attached last.
		/// </summary>
		internal OnePalletView(ImageCD.PalletData.PalletData pt, PalletViewControl par)
		{
			this.BorderStyle = BorderStyle.FixedSingle;

			this.DoubleBuffered = true;

			this.MyData = pt;

			this.SizeChange();
			this.__ButtonSetting();
			this.__AppendCheckAndSetting();
			this.parentCtrl = par;

			this.Paint += new PaintEventHandler(PalletOperater_Paint);
			this.AllowDrop = true;
			this.DragEnter += PalletOperater_DragEnter;
			this.DragDrop += PalletOperater_DragDrop;
			this.DragLeave += PalletOperater_DragLeave;
			this.DoubleClick += PalletOperater_DoubleClick;
		}

		#endregion

		//Button Functions
		#region Save
		//セーブ＆クリーンボタン
		void __ButtonSetting()
		{
			BtSave = new Button();
			BtSave.Width = 60;
			BtSave.Height = 35;

			// MouseDown is used for tray palettes because the left and right buttons act
			// differently. Left only explains that the palette is stored in the .ln file when the
			// tray is saved. Right offers saving to a separate file. Other palettes save directly
			// on Click.
			if(MyData is PalletData_ForTray)
			{
				BtSave.Text = "【個別】";

				//別保存
				BtSave.MouseDown += (s, e) => this.AnotherSaveClick(e);
			}
			else
			{
				BtSave.Text = "保存";

				//通常保存
				BtSave.Click += (s, e) => this.SaveClick();
			}
		}


		void SaveClick()
		{
			PalletData_SaveLoad.DataSave(MyData);
		}

		void AnotherSaveClick(MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				MessageBox.Show("個別パレットはトレイを保存することで.lnファイル内に格納されます");
			}
			else if(e.Button == MouseButtons.Right)
			{
				var saveAsItem = new ToolStripMenuItem("別ファイルとして保存");

				//別保存
				saveAsItem.Click += (s, a) => PalletData_SaveLoad.DataSave(MyData);



				var saveMenu = new ContextMenuStrip();
				saveMenu.Items.AddRange(new ToolStripItem[] { saveAsItem });

				var con = this.BtSave;
				saveMenu.Show(con, new Point(0, con.Height));
			}
		}


		#endregion
		#region Append

		void __AppendCheckAndSetting()
		{

			// The append button exists only in master mode for tray palettes. Otherwise BtAppend
			// stays null, which AppendButtonReload checks.
			if(!ImageCD.IceConnect.IsMasterMode)
				return;

			if(!(MyData is PalletData_ForTray))
				return; //設定対象であるか
			
			BtAppend = new PlusRecter
			{
				Text = "Apnd",
				Width = 60,
				Height = 35,
			};


			this.BtAppend.Click += (s, e) => this.AppendClick();


			this.AppendButtonReload();
		}


		void AppendClick()
		{
			PalletData_ForTray tray = MyData as PalletData_ForTray;

			if(tray == null)
				return;

			// Existing append strings prefill the dialog. On OK, an empty result (IsNothing) is
			// stored as null, so the button switches off.
			var strary = tray.AppendText;
			var apView = new ViewForm.Append.PalletAppendCont2();

			if(strary != null)
			{
				apView.SetStrings(strary);
			}

			Form fo = new MockForm(apView);
			fo.ShowDialog();

			if(fo.DialogResult == DialogResult.OK)
			{
				var getAry = apView.GetStrings();

				//Nothingならnullをセット

				tray.AppendText = getAry.IsNothing() ? null : getAry;
				tray.AppendReload();

				this.AppendButtonReload();
			}
		}


		void AppendButtonReload()
		{
			if(BtAppend == null)
				return;

			PalletData_ForTray tray = MyData as PalletData_ForTray;

			if(tray != null)
			{
				var ary = tray.AppendText;

				// The button shows its on state exactly when the tray has append text.
				this.BtAppend.SwitchChange(ary != null);
			}			
		}

		#endregion
//Mouse Operation
		#region MouseDown

		public bool MouseDown_Allow(MouseEventArgs e)
		{
			// Stores the grid coordinate of the press in CPoint before any branch, since the menu,
			// double-click and drop code read it later.
			CPoint = this.GetXYPoint(e.X, e.Y);

			bool VF = false;

			if(CPoint.Y == -2)
			{
				MouseDown_Group(e);
			}
			else
			{
				if(e.Button == MouseButtons.Left)
				{
					VF = this.MouseDown_Left(e);
				}
				else if(e.Button == MouseButtons.Right)
				{
					this.MouseDown_Right(e);
				}
			}

			// VF is true only for left presses on a line header or on any column. Moving VPoint to
			// such a point also clears the group selection.
			if(VF)
			{
				this.VPoint = CPoint;
			}

			return VF;
		}

		bool MouseDown_Left(MouseEventArgs e)
		{
			if(CPoint.Y == -2)
			{

			}
			else if(CPoint.Y == -1)
			{
				// A left press on a real line's header arms a drag of the line object itself; the
				// trailing column has no line to drag.
				if(-1 < CPoint.X)
				if(CPoint.X < MyData.LinesCount())
				{
					this.__DragPrepare(MyData.Lines[CPoint.X], e);
					return true;
				}
			}
			else //Y > 0
			{
				if(-1 < CPoint.X)
					return true;
			}

			return false;
		}

		void MouseDown_Right(MouseEventArgs e)
		{
			int X = CPoint.X;
			int Y = CPoint.Y;

			if(-1 < Y && -1 < X)
			{
				// Right press on a cell arms a drag of its displayed colour. On a header it arms a
				// drag of the name, with null sent as "". Anywhere else only MouseUp is attached,
				// so the release opens the menu.
				Color dog = MyData.GetColor(X, Y, true);

				this.__DragPrepare(dog, e);
			}
			else if(Y == -1 && -1 < X && X < MyData.Lines.Count)
			{
				string nn = MyData.Lines[X].Name;
				this.__DragPrepare(
					(nn == null) ? "" : nn,
					e);
			}
			else
			{
				this.MouseUp += PalletOperater_MouseUp;
			}
		}

		private void __DragPrepare(object obj, MouseEventArgs e)
		{
			// A line is wrapped so DragEnter can recognise it by the WrapperCRLine type.
			if(obj is ImageCD.PalletData.ColorRowLine)
				obj = new WrapperCRLine((ImageCD.PalletData.ColorRowLine)obj);

			this.mObject = obj;
			this.mPoint = new Point(e.X, e.Y);

			MouseMove += PalletOperater_MouseMove;
			MouseUp += PalletOperater_MouseUp;
		}

		void PalletOperater_MouseMove(object sender, MouseEventArgs e)
		{
			var MV = this.mPoint;
			int X = MV.X - e.X;
			int Y = MV.Y - e.Y;

			// Example: pressed at (50,30), moved to (61,30) gives dX = -11, so the drag starts.
			// Both handlers are removed first, because DoDragDrop runs its own loop until the drop
			// ends.
			if(Math.Abs(X) > 10 || Math.Abs(Y) > 10)
			{
				MouseMove -= this.PalletOperater_MouseMove;
				MouseUp -= this.PalletOperater_MouseUp;

				if(mObject != null)
				{
					VPoint = CPoint;
					DoDragDrop(mObject, DragDropEffects.All);
				}
			}
		}

		void PalletOperater_MouseUp(object sender, MouseEventArgs e)
		{
			// Reached only when the drag threshold was not crossed. A right release shows the
			// context menu for CPoint. Removing handlers that were never attached has no effect,
			// so all three are removed unconditionally.
			if(e.Button == MouseButtons.Right)
			{
				VPoint = CPoint;
				this.ClickMenuShow();
			}

			MouseMove -= this.PalletOperater_MouseMove;
			MouseUp -= this.PalletOperater_MouseUp;
			MouseMove -= Group_MouseMove;
		}

		#endregion
		#region DoubleClick

		/// <summary>
		/// Uses the CPoint stored by the mouse-down that preceded the double click.
		/// </summary>
		void PalletOperater_DoubleClick(object sender, EventArgs e)
		{
			int X = CPoint.X;
			int Y = CPoint.Y;

			if(0 <= X)
			{
				if(Y == -2)
				{
					this.DoubleClick_Group(X);
				}
				else if(Y == -1)
				{
					if(X < MyData.LinesCount())
					{
						this.acNameChange(X);
					}
				}
				else if(0 <= Y)
				{
					var clo = MyData.GetColor(X, Y, true);
					// Opens the parent's colour picker with the colour of the displayed row.
					parentCtrl.ColorPickFormShow(clo, true);
				}
			}
		}

		/// <summary>
		/// A press inside the current selection keeps it, so a menu can act on a multi-column
		/// range. A press outside starts a one-column selection. Example: with (2,3) covering
		/// columns 2..4, a press at 3 keeps it and a press at 5 gives (5,1).
		/// </summary>
		private void MouseDown_Group(MouseEventArgs e)
		{
			int X = CPoint.X;

			if(X <= GSerect.X - 1 || GSerect.X + GSerect.Y <= X)
				GSerect = new Point(X, 1);

			MSerect = GSerect;

			MouseMove += Group_MouseMove;
			MouseUp += PalletOperater_MouseUp;

			VPoint = CPoint;
		}

		/// <summary>
		/// Grows the selection to cover both the anchor range and the cursor column. Past the last
		/// column counts as LinesCount, and left of the grid counts as 0. Example: anchor (3,2)
		/// covers 3..4; cursor at 1 gives f=1, e2=4, so the selection becomes (1,4). It repaints
		/// only when the range changes.
		/// </summary>
		private void Group_MouseMove(object sender, MouseEventArgs e)
		{
			
			int X = GetXYPoint(e.X, e.Y).X;
			if(X == -3)
				X = MyData.LinesCount();
			else if(X < 0)
				X = 0;
			CPoint.X = X;


			int F = MSerect.X;
			int E = MSerect.X + MSerect.Y - 1;

			int f = Math.Min(X, F);
			int e2 = Math.Max(E, X);


			if(GSerect.X != f || GSerect.X + GSerect.Y -1  != e2)
			{
				GSerect.X = f;
				GSerect.Y = e2 - f + 1;

				this.Invalidate();
			}
		}



		void DoubleClick_Group(int x)
		{
			// A double click on a group selects that group's whole range; off a group it only
			// clears activeGroup.
			ImageCD.PalletData.Group.PalletGroup gp = MyData.Groups.GetActive(x);
			if(gp == null)
			{
				this.activeGroup = null;
				//Cancel
			}
			else
			{
				this.activeGroup = gp;
				this.GSerect = new Point(gp.Start, gp.Len);
			}
			this.Invalidate();
		}

		#endregion
		#region Drag

		void PalletOperater_DragEnter(object sender, DragEventArgs e)
		{
			// Accepts lines, colours and strings. Only a line drag enters move-line mode.
			if(e.Data.GetDataPresent(typeof(WrapperCRLine)) ||
				e.Data.GetDataPresent(typeof(Color)) ||
				e.Data.GetDataPresent(typeof(string)))
			{
				
				//ライン移動
				if(e.Data.GetDataPresent(typeof(WrapperCRLine)))
				{
					ImageCD.PalletData.ColorRowLine ln = ((WrapperCRLine)e.Data.GetData(typeof(WrapperCRLine))).Line;
					this.MoveLine = ln;

					// The timer stands in for DragOver: each tick re-reads the cursor with
					// sideCheck and repaints the drop marker. The Interval is not set, so the
					// WinForms default applies. The immediate call draws the marker at once.
					DragTimer = new System.Windows.Forms.Timer();
					DragTimer.Tick += DragTimer_Tick;
					DragTimer.Enabled = true;
					DragTimer_Tick(null, null);
				}

				e.Effect = DragDropEffects.Move;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		void PalletOperater_DragDrop(object sender, DragEventArgs e)
		{
			if(e.Data.GetDataPresent(typeof(WrapperCRLine)))
			{
				//ライン移動

				ImageCD.PalletData.ColorRowLine ln = this.MoveLine;

				if(ln == null)
					return;

				//クライアント座標変換
				var P = PointToClient(MousePosition);
				// This call does not update LeftHelf/RightHelf, so LineCatch uses the halves from
				// the last timer tick.
				int L = this.GetXYPoint(P.X, P.Y).X;

				//MoveView
				if(__DropView(L))
				{
					this.LineCatch(ln, L);
					this.SizeChange();
				}
			}
			else
			{
				//クライアント座標変換
				var P = PointToClient(MousePosition);
				CPoint = this.GetXYPoint(P.X, P.Y);
				int X = CPoint.X;
				int Y = CPoint.Y;

				// A colour dropped on a cell is set through acColorSet_Prepare. A string dropped
				// on a header renames the line, and "" becomes null, matching how an unnamed line
				// is dragged.
				if(e.Data.GetDataPresent(typeof(Color)))
				{
					if(-1 < X && -1 < Y)
					{
						Color dog = (Color)e.Data.GetData(typeof(Color));
						this.acColorSet_Prepare(X, Y, dog);
					}
				}
				else if(e.Data.GetDataPresent(typeof(string)))
				{
					//名前の変更
					if(Y == -1)
					if(-1 < X && X < MyData.Lines.Count)
					{
						string ch = (string)e.Data.GetData(typeof(string));
						if(ch.Length == 0)
							ch = null;
						this.acNameChange(X, ch);
					}
				}
			}

			// Every drop ends move-line mode, which also disposes the timer.
			this.MoveLineMode = false;
			this.Invalidate();
		}


		void PalletOperater_DragLeave(object sender, EventArgs e)
		{
			this.MoveLineMode = false;
			this.Invalidate();
		}


		//タイマーによるアクリョレーター
		void DragTimer_Tick(object sender, EventArgs e)
		{
			if(this.MoveLine == null)
			{
				this.MoveLineMode = false;
				return;
			}

			Point P = this.PointToClient(Control.MousePosition);
			OnPoint = this.GetXYPoint(P.X, P.Y, true);
			this.Invalidate();
		}

		#endregion
		#region MoveLine


		/// <summary>
		/// Only false may be assigned; that clears MoveLine and disposes DragTimer. Assigning true
		/// throws.
		/// </summary>
		bool MoveLineMode
		{
			get { return (MoveLine != null) ? true : false; }
			set
			{
				if(value == true)
				{
					throw new Exception();
				}
				else
				{
					this.MoveLine = null;

					if(DragTimer != null)
						DragTimer.Dispose();
				}
			}	
		}

		/// <summary>
		/// Chooses the group the line joins: none on a left half, otherwise the group active at x.
		/// A right half inserts after the column, and x is clamped to LinesCount. A line already in
		/// this palette is moved; a line from elsewhere is inserted as a ToCopyLine copy.
		/// </summary>
		void LineCatch(ImageCD.PalletData.ColorRowLine ln, int x)
		{
			if(x < 0)
				return;

			ImageCD.PalletData.Group.PalletGroup gp = LeftHelf ? null : MyData.Groups.GetActive(x);

			if(this.RightHelf)
				x++;

			if(MyData.LinesCount() < x)
				x = MyData.LinesCount();

			if(MyData.Lines.Contains(ln))
			{
				int cat = MyData.Lines.IndexOf(ln);
				this.acLineMove(cat, x, gp);
			}
			else
			{
				ln = ln.ToCopyLine();
				this.acLineInsert(x, ln, gp);
			}
		}


		/// <summary>
		/// Rejects drops that would leave the line where it is. Example: a line at Cat=2 dropped on
		/// L=3 gives acLineMove(2,3), which lowers 3 to 2. Its own or the next column is therefore
		/// accepted only where IsGroupSide and the half flags allow a different push group in
		/// LineCatch.
		/// </summary>
		bool __DropView(int L)
		{if(MoveLine == null)
				return false;

			if(L < 0)
				return false;

			int Cat = MyData.Lines.IndexOf(MoveLine);

			if(-1 < Cat)
			{
				if(L == Cat)
					return MyData.Groups.IsGroupSide(L, true, false) && LeftHelf; //LeftならOK

				if(L == Cat + 1)
				{
					if(MyData.Groups.IsGroupSide(L, true, false) && !LeftHelf)
						return true;

					if(MyData.Groups.IsGroupSide(L, false, false) && RightHelf)
						return true;

					return MyData.Groups.IsGroupSide(L, false, true);
				}
			}

			return true;
		}


	
		#endregion
		#region ClickMenu

		void ClickMenuShow()
		{
			var cm = new ContextMenuStrip();

			int X = this.CPoint.X;
			int Y = this.CPoint.Y;

			// Builds the menu from CPoint. Group strip: the groups menu gets the selection and the
			// column. Header: line items. Cell: a delete-colour item that sets Color.Empty.
			if(0 <= X)
			{
				if(Y == -2)
				{
					//Group Maker
					MyData.Groups.Menu(cm, this.GSerect.X, this.GSerect.Y, X, this);
				}
				else if(Y == -1)
				{
					this.__HeadMenu(cm, X);
				}
				else if(0 <= Y)
				{
					var res = new ToolStripMenuItem("色削除");

					//色削除
					res.Click += (s, a) => this.acColorSet_Prepare(X, Y, Color.Empty);



					cm.Items.Add(res);
				}
				// Insert items are offered on header or cell rows for columns 0..LinesCount, so
				// the trailing column appends.
				if(X < MyData.LinesCount() + 1 && -2 < Y)
					this.__AddLine(cm, X);
			}
			else
			{
				// A click left of the columns offers adding a row and choosing the display
				// pattern.
				var res = new ToolStripMenuItem("行を増やす");

				//行を増やす
				res.Click += delegate
				{
					MyData.MaxChange(true);
					this.SizeChange();
				};

				cm.Items.Add(res);

				this.__ViewPtn(cm);

			}

			// The menu always opens at the control's bottom-left corner, not at the cursor.
			cm.Show(this, new Point(0, this.Height));
		}

		void __HeadMenu(ContextMenuStrip cms, int x)
		{
			if(0 <= x)
			if(x < MyData.LinesCount())
			{
				var rt = new ToolStripMenuItem("名前変更");

				//名前変更
				rt.Click += (s, a) => acNameChange(x);

				var ATT = new ToolStripMenuItem("ライン削除");

				//ライン削除
				ATT.Click += (s, a) => acLineDelete(x, MyData.Lines[x]);

				cms.Items.AddRange(new ToolStripItem[]{rt, ATT});

				var line = MyData.Lines[x];
				// Border lines get no alpha or flag items.
				if(!(line is ImageCD.PalletData.BorderCRL))
					this.__FlagMenu(cms, line);
			}
		}

		void __FlagMenu(ContextMenuStrip cms, ImageCD.PalletData.ColorRowLine ln)
		{
			// The label shows the current alpha, or " - " when AlphaActive is false. NumForm is
			// limited to 0..255, so the byte cast keeps the number.
			string F = (ln.AlphaActive) ? ln.Alpha + "" : " - ";
			var At = new ToolStripMenuItem("不透明度(" + F + ")");

			//不透明度
			At.Click += delegate
			{
				var frm = new NumForm("数値入力");
				frm.SetMinMax(0, 255);

				int val;

				if(frm.ShowDialog() == DialogResult.OK)
				if(frm.TryGet_Num(out val))
				{
					ln.Alpha = (byte)val;
				}
			};




			var t = new ToolStripMenuItem("Cheek");
			if(ln.CheekOK)
			{
				t.Checked = true;
			}

			//Cheek
			t.Click += (s, e) => ln.CheekOK = !ln.CheekOK;



			var t2 = new ToolStripMenuItem("Erase");
			if(ln.EraseOK)
			{
				t2.Checked = true;
			}

			//Erase
			t2.Click += (s, e) => ln.EraseOK = !ln.EraseOK;



			var tt = new ToolStripMenuItem("フラグ");
			tt.DropDownItems.AddRange(new ToolStripItem[]{t, t2});

			cms.Items.Add(new ToolStripSeparator());
			cms.Items.AddRange(new ToolStripItem[]{At, tt});
		}

		void __AddLine(ContextMenuStrip cms, int x)
		{
			var TAT = new ToolStripMenuItem("ライン挿入");

			//ライン挿入
			TAT.Click += delegate
			{
				// The new line joins the group active at x.
				ImageCD.PalletData.Group.PalletGroup pg = MyData.Groups.GetActive(x);
				this.acLineInsert(x, new ImageCD.PalletData.ColorRowLine(), pg);
			};

			var TATPtn = new ToolStripMenuItem("ボーダー挿入");

			//ボーダー挿入
			TATPtn.Click += delegate
			{
				ImageCD.PalletData.Group.PalletGroup pg = MyData.Groups.GetActive(x);
				this.acLineInsert(x, new ImageCD.PalletData.BorderCRL(), pg);
			};

			cms.Items.Add(new ToolStripSeparator());
			cms.Items.AddRange(new ToolStripItem[]{TAT, TATPtn});
		}

		void __ViewPtn(ContextMenuStrip cms)
		{
			// The current pattern is checked. Picking one stores it and recomputes the size.
			int ptn = MyData.ViewPtn;

			var tt1 = new ToolStripMenuItem("通常");

			if(ptn == 0)
				tt1.Checked = true;

			//通常
			tt1.Click += delegate
			{
				MyData.ViewPtn = 0;
				this.SizeChange();
			};



			var tt2 = new ToolStripMenuItem("パターン１");

			if(ptn == 1)
				tt2.Checked = true;

			//パターン１
			tt2.Click += delegate
			{
				MyData.ViewPtn = 1;
				this.SizeChange();
			};



			var tt3 = new ToolStripMenuItem("パターン２");

			if(ptn == 2)
				tt3.Checked = true;

			//パターン２
			tt3.Click += delegate
			{
				MyData.ViewPtn = 2;
				this.SizeChange();
			};




			var tt = new ToolStripMenuItem("表示パターン");
			tt.DropDownItems.AddRange(new ToolStripItem[]{tt1, tt2, tt3});
			cms.Items.Add(tt);
		}

		#endregion

		//Draw Functions
		#region Paint

		void PalletOperater_Paint(object sender, PaintEventArgs e)
		{
			var g = e.Graphics;

			int MaxRow = this.MyData.MaxRow();
			int X = this.NameW;

			//1.Pointを先に計算しておく
			var Pd = new Dictionary<int, int>();

			// Caches the top of each band from the group strip (-2) to the last row.
			for(int Y = -2; Y < MaxRow; Y++)
			{
				Pd[Y] = this.GetDrawY(Y);
			}

			//2.Lineと色を書き出す
			#region Line&Color

			string beforeName = null;
			int HY = Pd[-1];

			// Runs to LinesCount inclusive, so the trailing column is drawn with cells but without
			// a header.
			for(int L = 0; L < MyData.LinesCount() + 1; L++)
			{
				int LWidth = this.GetWidth(L);

				if(L < MyData.LinesCount())
				{
					string nn = MyData.Lines[L].Name;
					bool endF = L == MyData.LinesCount() - 1;

					// The left header edge is drawn only when the name changes, so neighbours with
					// the same non-null name share one box. Example: names A, A, B draw edges
					// before the first A, before B and after B.
					bool diffF = (beforeName == null || !(beforeName == nn));

					if(diffF)
					{
						beforeName = nn;
					}

					g.FillRectangle(HeadBrush, X, HY, LWidth, HeadH);


					Point P1 = new Point(X, HY);
					Point P2 = new Point(X, HY + HeadH);
					Point P3 = new Point(X + LWidth, HY);
					Point P4 = new Point(X + LWidth, HY + HeadH);

					g.DrawLine(ThePen, P1, P3);
					g.DrawLine(ThePen, P2, P4);
					if(diffF) g.DrawLine(ThePen, P1, P2);
					if(endF) g.DrawLine(ThePen, P3, P4);
				}

				if(MyData.IsBorder(L) == false)
					for(int R = 0; R < MaxRow; R++)
					{
						Color col = MyData.GetColor(L, R, true);

						// A cell with zero alpha is empty and gets a diagonal slash instead of a
						// fill.
						if(col.A != 0)
						{
							var br = new SolidBrush(col);
							g.FillRectangle(br, X, Pd[R], LWidth, BoxH);
							br.Dispose();
						}
						else
						{
							g.DrawLine(ThePen, X + LWidth, Pd[R], X, Pd[R] + BoxH);
						}

						g.DrawRectangle(ThePen, X, Pd[R], LWidth, BoxH);
					}

				X += LWidth;
			}

			this.Paint_Sub(g);
			this.Paint_Group(g);
			this.Paint_ClickPoint(g, VPoint.X, VPoint.Y);

			#endregion
		}

		void Paint_Sub(Graphics g)
		{
			for(int r = 0; r < MyData.MaxRow(); r++)
			{
				// Row labels come from the converted row, so they follow the display pattern.
				int row = MyData._RowConvert(r, false);

				string nn = this.GetRowName(row);

				int DrawedY = GetDrawY(r) + 3;

				g.DrawString(nn, NameFont, this.BlackBr, 0, DrawedY);
			}

			if(MoveLineMode)
			{
				// Drop marker, 8 px wide, shown only where __DropView accepts. A left half centres
				// it on the column's left edge, a right half puts it at the right edge, and
				// otherwise it sits at the left edge. A 10-px strip on the left marks move-line
				// mode.
				int L = OnPoint.X;

				if(__DropView(L))
				{
					int dx = GetDrawX(L);
					int S = 8;

					if(LeftHelf)
					{
						g.FillRectangle(LineOnBrush, dx - (S / 2), 0, S, this.Height);
					}
					else if(RightHelf)
					{
						g.FillRectangle(LineOnBrush, dx + this.GetWidth(L) - S, 0, S, this.Height);
					}
					else
					{
						g.FillRectangle(LineOnBrush, dx, 0, S, this.Height);
					}
				}

				g.FillRectangle(LineOnBrush, 0, 0, 10, this.Height);
			}
		}

		void Paint_Group(Graphics g)
		{
			foreach(var gp in this.MyData.Groups)
			{
				// Each group is drawn as a bracket from its first column's left edge to the left
				// edge after its last column, with the name at the start.
				int S = GetDrawX(gp.Start);
				int E = GetDrawX(gp.Start + gp.Len);

				g.DrawLine(ThePen, S, 0, S, this.GroupH);
				g.DrawLine(ThePen, E, 0, E, this.GroupH);
				g.DrawLine(ThePen, S, 0, E, 0);

				g.DrawString(gp.Name, GroupFont, BlackBr, S, 0);
			}
		}

		void Paint_ClickPoint(Graphics g, int vX, int vY)
		{
			// No highlight for points left of the columns or below row -2, such as -3 from outside
			// the rows.
			if(vX < 0 || vY < -2)
				return;

			int L = GetDrawX(vX);
			int T = GetDrawY(vY);
			int W = GetWidth(vX);
			int H = (vY == -2) ? GroupH : ((vY == -1) ? HeadH : BoxH);

			Rectangle R = new Rectangle(L, T, W, H);

			if(vY == -2)
			{
				if(GSerect.X < 0)
				{
					return;
					//選択されてない
				}

				int lx = GetDrawX(GSerect.X);
				int sx = GetDrawX(GSerect.X + GSerect.Y);

				R = new Rectangle(lx, T, sx - lx, H);

				g.FillRectangle(GroupActiveBrush, R);
			}
			else if(vY == -1)
			{
				g.FillRectangle(HeadActiveBrush, R);
			}
			else
			{
				// Grows by 1 for the green frame, then shrinks by 2 so the red frame sits just
				// inside the cell.
				R.Inflate(1, 1);

				g.DrawRectangle(ActivePen1, R);

				R.Inflate(-2, -2);
				g.DrawRectangle(ActivePen2, R);
			}
		}


		#endregion
		#region Point

		/// <summary>
		/// X is -2 left of the control, -1 in the name column, a column index 0..LinesCount, or -3
		/// past the trailing column. Y is -3 outside the rows. Example: y=60 drops to 36 after the
		/// strip and header; row 0 takes 23+5, leaving 8; row 1 takes 23, leaving -15, so Y=1.
		/// </summary>
		Point GetXYPoint(int x, int y, bool sideCheck = false)
		{
			
			int X = -3;
			int Y = -3;

			if(x < 0)
			{
				X = -2;
			}
			else if(x < this.NameW)
			{
				X = -1;
			}
			else
			{
				x -= this.NameW;

				int w = 0; //幅計算用置き場
				for(int L = 0; L < MyData.LinesCount() + 1; L++)
				{
					w = GetWidth(L);

					if(x < w)
					{
						X = L;
						break;
					}
					else
					{
						x -= w;
					}
				}

				//カーソルの側面にいるかどうか計算するには、指定ラインの幅(w)が欠かせない
				if(sideCheck)
				{
					this.LeftHelf = MyData.Groups.IsGroupSide(X, true, false) && x < w * 0.30f;
					this.RightHelf = MyData.Groups.IsGroupSide(X, false, false) && w * 0.75f < x;
				}
			}
			

			if(0 <= y)
			{
				if(y < this.GroupH)
				{
					Y = -2;
				}
				else if(y < this.GroupH + this.HeadH)
				{
					Y = -1;
				}
				else
				{
					y -= this.GroupH + this.HeadH;

					// Row 0 also absorbs ReactSpace, so y from 24 to 51 maps to row 0.
					for(int R = 0; R < MyData.MaxRow(); R++)
					{
						y -= BoxH;

						if(R == 0)
						{
							y -= this.ReactSpace;
						}

						if(y < 0)
						{
							Y = R;
							break;
						}
					}
				}
			}
			
			return new Point(X, Y);
		}

		/// <summary>
		/// Sums column widths left of index. Example: normal, border, normal gives GetDrawX(2) =
		/// 60+28+16 = 104.
		/// </summary>
		int GetDrawX(int index)
		{
			int X = NameW;
			for(int L = 0; L < index; L++)
			{
				X += this.GetWidth(L);
			}

			return X;
		}

		/// <summary>
		/// -2 gives 0, -1 gives 13, 0 gives 24, and row r&gt;0 gives 29 + r*23, e.g. row 1 at 52
		/// after the 5-px gap.
		/// </summary>
		int GetDrawY(int row)
		{
			if(row < -1)
				return 0;

			if(row == -1)
				return GroupH;

			if(row == 0)
				return GroupH + HeadH;

			if(0 < row)
				return GroupH + HeadH + ReactSpace + row * BoxH;

			return 0;

		}


		int GetWidth(int index)
		{
			if(MyData.IsBorder(index))
				return this.borderW;
			else
				return this.BoxW;
		}

		#endregion

		//Actions
		#region Action

		#region ColorSet

		public void acColorSet_Prepare(Color dog)
		{
			int X = CPoint.X;
			int Y = CPoint.Y;

			if(X < 0 || Y < 0)
				return;

			this.acColorSet_Prepare(X, Y, dog);
		}

		public void acColorSet_Prepare(int x, int y, Color dog)
		{
			// Border columns hold no colours. The display row is converted with _RowConvert,
			// because acColorSet works with the rows GetColor/SetColor take with false.
			if(MyData.IsBorder(x))
				return;

			y = MyData._RowConvert(y, false);

			this.acColorSet(x, y, dog);
		}

		public void acColorSet(int x, int y, Color dog, bool fromUndo = false)
		{
			// An unchanged colour is neither set nor recorded. Otherwise the undo entry gets the
			// new and old colours. fromUndo stops an undo replay from recording itself.
			bool undoAdd = !fromUndo;

			var cat = MyData.GetColor(x, y, false);

			if(cat == dog)
			{
				undoAdd = false; //変更点なし
			}
			else
			{
				this.MyData.SetColor(dog, x, y, false);
				this.SizeChange(); //サイズ計算
			}

			if(undoAdd)
			{
				parentCtrl.Undo.SetColorSet(parentCtrl, this, x, y, dog, cat);
			}
		}


		#endregion
		#region NameChange

		/// <summary>
		/// Opens the name dialog prefilled with the current name; the result goes through the
		/// undo-recording overload.
		/// </summary>
		void acNameChange(int x)
		{
			var ln = MyData.GetLine(x);
			if(ln == null)
				return;

			var frmName = new PaletteTextForm(ln.Name);

			if(frmName.ShowDialog() == DialogResult.OK)
			{
				string ck = frmName.GetText();
					this.acNameChange(x, ck);
			}
		}

		public void acNameChange(int x, string name, bool fromUndo = false)
		{
			// A same-name change is not recorded; otherwise the new and previous names go to Undo.
			if(x < 0 || MyData.Lines.Count - 1 < x)
				return;



			bool undoAdd = !fromUndo;
			ImageCD.PalletData.ColorRowLine ln = this.MyData.Lines[x];
			var bef = ln.Name;

			if(bef == name)
			{
				undoAdd = false;
			}
			else
			{
				ln.Name = name;
			}


			if(undoAdd)
			{
				parentCtrl.Undo.SetHeadName(parentCtrl, this, x, name, bef);
			}
		}

		#endregion
		#region Line*

		//add
		public void acLineInsert(int x, ImageCD.PalletData.ColorRowLine ln, ImageCD.PalletData.Group.PalletGroup push, bool fromUndo = false)
		{
			// x may equal Count to append. The same line instance cannot be inserted twice, which
			// is why LineCatch copies lines from elsewhere. SpaceIn updates the groups for the new
			// column using push.
			if(x < 0 || MyData.Lines.Count < x)
				return;

			if(this.MyData.Lines.Contains(ln))
				return;



			bool undoAdd = !fromUndo;
			MyData.Lines.Insert(x, ln);
			MyData.Groups.SpaceIn(x, push);

			//計算
			this.SizeChange();


			if(undoAdd)
			{
				parentCtrl.Undo.SetLineInsert(parentCtrl, this, x, ln, push);
			}
		}
		//delete
		public void acLineDelete(int x, ImageCD.PalletData.ColorRowLine ln, bool fromUndo = false)
		{
			// The group at x is captured before removal so the undo entry can put the line back
			// into it.
			if(x < 0 || MyData.Lines.Count - 1 < x)
				return;

			if(!this.MyData.Lines.Contains(ln))
				return;




			bool undoAdd = !fromUndo;
			var pg = MyData.Groups.GetActive(x);
			MyData.Lines.RemoveAt(x);
			MyData.Groups.SpaceOut(x);

			//計算
			this.SizeChange();



			if(undoAdd)
			{
				parentCtrl.Undo.SetLineDelete(parentCtrl, this, x, ln, pg);
			}
		}

		/// <summary>
		/// Before removal, dog is an insert position in the old list, so a forward move drops it by
		/// one. Example: A,B,C,D moving A (0) to 3 gives 2, producing B,C,A,D. The adjusted dog is
		/// recorded, so a replay with fromUndo skips the adjustment.
		/// </summary>
		public void acLineMove(int cat, int dog, ImageCD.PalletData.Group.PalletGroup push, bool fromUndo = false)
		{
			if(cat < 0 || MyData.Lines.Count - 1 < cat)
				return;

			if(dog < 0 || MyData.Lines.Count < dog)
				return;

			bool undoAdd = !fromUndo;
			var ln = MyData.Lines[cat];
			var bef = MyData.Groups.GetActive(cat);

			if(!fromUndo && cat < dog)
				dog--;




			// The inner delete and insert pass fromUndo, so the whole move makes one undo entry,
			// and SizeChange runs once.
			sizechangeStop = true;

			this.acLineDelete(cat, ln, true);
			this.acLineInsert(dog, ln, push, true);

			sizechangeStop = false;

			//計算
			this.SizeChange();


			if(undoAdd)
			{
				parentCtrl.Undo.SetLineMove(parentCtrl, this, cat, dog, push, bef);
			}
		}

		#endregion
		#region Group

		public void acGroupCreate()
		{

		}


		public void acGroupName()
		{

		}



		#endregion

		#endregion

		#region etc

		/// <summary>
		/// Labels a converted row index; anything past 7 shows "NoName".
		/// </summary>
		string GetRowName(int r)
		{
			switch(r)
			{
				case 0:
					return "React";
				case 1:
					return "Normal";
				case 2:
					return "Shadow";
				case 3:
					return "Light";
				case 4:
					return "Deep";
				case 5:
					return "HighLight";
				case 6:
					return "Deep2";
				case 7:
					return "Deep3";
				default:
					return "NoName";
			}
		}

		/// <summary>
		/// The width includes the trailing column plus 1 px for the right border. Example: three
		/// normal lines and a normal trailing column give 60+4*28+1 = 173. Height uses the top of
		/// row MaxRow, the bottom of the last row: MaxRow 5 gives 29+115+1 = 145.
		/// </summary>
		void SizeChange()
		{
			if(sizechangeStop)
				return;

			int x = GetDrawX(MyData.LinesCount() + 1) + 1;
			int y = GetDrawY(MyData.MaxRow()) + 1;

			if(x != this.Width || y != this.Height)
				this.Size = new Size(x, y);

			this.Invalidate();
		}

		void DebugState(string st)
		{
		}

		#endregion
	}
}

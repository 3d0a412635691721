/*
 * Provides table-style joint lines. DualLine holds Joint_Row_ForDual children (DualCube,
 * Tray_ForDual) and SubLinesCreate slices them into one ImageLine per row, so each row can be
 * drawn and cross-searched across all children; rows a child lacks, or items shorter than the
 * child, are padded with PhantomCube fillers. PrimeRow, clamped by PrimeRowLaundering, shifts the
 * rows of children with fewer items, and RowConvert applies that shift. SubJoins starts empty, so
 * drawing and cross-row lookups can index it only after SubLinesCreate has filled it. BoxTable is
 * a table of CubeBox items with bulk state-change menus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

using IceDatas;
using DropTray.Rawser;
using DropTray.Freeze;

using DropTray.Rawser.Analyze;

namespace DropTray.Raws.Joint.Table
{
	internal abstract class JointRaw_Table : JointRaw_Line
	{
		public override bool IsTableLine { get { return true; } }

		public override bool Openable { get { return true; } }

		protected override void DataCollect_Side(int f, int row, List<IceData> Bank, CollectMode mode)
		{
			// A full collection or a request on the compo row gathers the whole table; any other
			// row sets AllGetBlock on the shared mode object before deferring to the base.
			if (mode.AllGet || row == CompoRow)
			{
				__AllGet_Table(f, Bank, mode);
			}
			else
			{
				mode.AllGetBlock = true;
				base.DataCollect_Side(f, row, Bank, mode);
			}
		}

		protected int MaxItemRowCount { get { return RawRowAnalyze.GetMaxRowItem(JoinRaws, true).FullRaws.Count; } }

		/// <summary>
		/// Clamps to the range 0 to MaxRow - 2, where MaxRow counts the tallest child's FullRaws
		/// including its compo row: 4 rows allow at most 2, and fewer than 2 rows force 0.
		/// </summary>
		protected int PrimeRowLaundering(int value)
		{
			int MaxRow = MaxItemRowCount;

			if (MaxRow - 2 < value) value = MaxRow - 2;
			if (value < 0) value = 0;

			return value;
		}
	}

	internal class ImageLine : JointRaw
	{
		public void ImageAddJoin(RawBar rw)
		{
			JoinRaws.Add(rw);
		}
	}

	internal class PhantomCube : CubePrime
	{
		public override bool IsParentLenUse
		{
			get
			{
				if (useLen) return false;
				return true;
			}
		}

		/// <summary>
		/// A positive SetLen value replaces the inherited length; 0 or less falls back to the base
		/// length, and assignments are ignored.
		/// </summary>
		public override int Len { get { if (useLen) return frame; else return base.Len; } set { } }


		private int frame = 0;
		private bool useLen = false;
		public void SetLen(int f)
		{
			if (f > 0) useLen = true; else useLen = false;
			frame = f;
		}

		#region 作成関連

		public PhantomCube(RawBar parent)
		{
			IsEmpty = true;
			Parent = parent;
		}
		#endregion
	}

	internal class DualLine : JointRaw_Table
	{
		private List<RawBar> SubJoins = new List<RawBar>();

		public void SubLinesCreate()
		{
			// Rebuilt from scratch each call; with no children SubJoins stays empty.
			SubJoins = new List<RawBar>();
			if (JoinRaws.Count == 0) return;
			int RowCount = RawRowAnalyze.RowCount(this, true);
			for (int r = 0; r < RowCount; r++)
			{
				ImageLine Line = new ImageLine();
				SubJoins.Add(Line);
				int AddPos = CompoRow;
				// The line at the compo row receives each child's compo row, while the other lines
				// receive the child's item mapped to that row, or a filler.
				bool compo = r == AddPos;
				foreach (RawBar rw in JoinRaws)
				{
					Joint_Row_ForDual d = (Joint_Row_ForDual)rw;
					d.ImageLineSet(r, Line, compo);
				}
			}
		}

		protected override void _Set_ChildConts(PointF draw, Size hole, Size sp, PointF zoom, int start, List<RawBar> raws, bool side)
		{
			List<RawBar> l = SubJoins;

			// Closed, only the line at the compo row is laid out.
			if (!Open)
			{
				int r = CompoRow;
				l = new List<RawBar>() { SubJoins[r] };
			}

			base._Set_ChildConts(draw, hole, sp, zoom, start, l, false);
		}

		public override List<RawBar> GetCrossRaws(int row, RawSearchInfo info)
		{
			if (info.ForCrossLine && !Open)
			{
				// Closed cross-line lookups accept only row 0, which is mapped to the compo row's
				// line; any other row throws.
				if (row != 0) throw new Exception();
				int rr = CompoRow;
				return SubJoins[rr].ViewRaws;
			}

			if (DalnoBex.Extend_Once.IndexContains(SubJoins, row)) return SubJoins[row].ViewRaws;

			// Rows not accepted as indices of SubJoins throw.
			throw new Exception();

		}

		private LineMode lineMode = LineMode.Dual;
		public LineMode LineMode
		{
			get { return lineMode; }
			// Changing the mode also forces the line open and triggers a length and height
			// refresh.
			set { lineMode = value; open = true; LenHeightChange(this); }
		}

		/// <summary>
		/// Stored as a byte, and clamped both when set and when read, since the tallest child can
		/// shrink after it is set.
		/// </summary>
		private byte primeRow = 0;
		public int PrimeRow
		{
			get { return PrimeRowLaundering(primeRow); }
			set { primeRow = (byte)PrimeRowLaundering(value); LenHeightChange(this); }
		}

		public override string HeadName { get { return "LineD"; } }

		protected override bool RawCheck(RawBar rw)
		{
			if (rw is Joint_Row_ForDual) return true;
			return false;
		}

		internal override RawBar GetDefaultRaw()
		{
			return new DualCube();
		}

		#region 作成関連

		public DualLine()
		{
			AddJoinn(new DualCube());
			AddJoinn(new DualCube());
			AddJoinn(new DualCube());
		}

		public DualLine(List<RawBar> raws)
		{
			foreach (RawBar raw in raws)
			{
				AddJoinn(raw);
			}
		}
		#endregion

		protected override void Raw_Save_Each(StreamWriter sw, string path)
		{
			// Only a nonzero PrimeRow is written, so a load without the key leaves it at 0.
			if (PrimeRow != 0)
			{
				sw.WriteLine("PrimeRow");
				sw.WriteLine(PrimeRow.ToString());
			}
		}

		protected override void Raw_Load_Each(string st, StreamReader sr)
		{
			if (st == "PrimeRow")
			{
				try { PrimeRow = int.Parse(sr.ReadLine()); }
				catch { }
			}
		}

		public override void HeadMenusAdd(ContextMenuStrip cms, int row, MenuOption mode)
		{
			MenuRM.Open(cms, this);
			cms.Items.Add(new ToolStripSeparator());

			__AddRaw(cms);
			if (Open)
			{
				cms.Items.Add(new ToolStripSeparator());
				__TargetRowChange(cms);
			}

			cms.Items.Add(new ToolStripSeparator());

			base.HeadMenusAdd(cms, row, mode);
		}

		private void __AddRaw(ContextMenuStrip cms)
		{
			ToolStripMenuItem Cube = new ToolStripMenuItem("キューブ");
			Cube.Click += delegate { Act.ActRigger.AddBottom(this, new DualCube()); };

			ToolStripMenuItem Tray = new ToolStripMenuItem("トレイ");
			Tray.Click += delegate { Act.ActRigger.AddBottom(this, new Tray_ForDual()); };

			ToolStripMenuItem add = new ToolStripMenuItem("アイテム追加");
			add.DropDownItems.AddRange(new ToolStripItem[] { Cube, Tray });

			cms.Items.Add(add);
		}

		private void __TargetRowChange(ContextMenuStrip cms)
		{
			ToolStripMenuItem sstrip = new ToolStripMenuItem("基本ラインの高さ");

			// Up and down items use the raw field and appear only while the move stays inside the
			// clamp range.
			if (0 < primeRow)
			{
				ToolStripMenuItem Up = new ToolStripMenuItem("上げる");
				Up.Click += delegate { PrimeRow--; };
				sstrip.DropDownItems.Add(Up);
			}

			int MaxRowCount = MaxItemRowCount;

			if (primeRow < MaxRowCount - 2)
			{
				ToolStripMenuItem Down = new ToolStripMenuItem("下げる");
				Down.Click += delegate { PrimeRow++; };
				sstrip.DropDownItems.Add(Down);
			}

			if (sstrip.DropDownItems.Count != 0) cms.Items.Add(sstrip);
		}

		private void __LineMode(ContextMenuStrip cms)
		{
			ToolStripMenuItem sstrip = new ToolStripMenuItem("ラインモード");

			LineMode[] modes = new LineMode[] { LineMode.Single, LineMode.Dual };
			string[] names = new string[] { "シングル", "デュアル", "テーブル" };

			for (int r = 0; r < modes.Length; r++)
			{
				// The copy gives each click handler its own index; only the two entries of modes
				// become items.
				int index = r;
				ToolStripMenuItem Strip = new ToolStripMenuItem(names[index]);
				if (LineMode == modes[index]) Strip.Checked = true;
				Strip.Click += delegate
				{
					LineMode = modes[index];
					IceForm.ReFree(DropTray.OnView.ViewReflect.Freeze);
				};
				sstrip.DropDownItems.Add(Strip);
			}

			cms.Items.Add(sstrip);
		}

		protected override void MenuAdd_Selected(ContextMenuStrip cms)
		{
			List<RawBar> rws = GetRaws(RawsMode.Selected);

			List<RawBar> Cubes = new List<RawBar>();
			foreach (RawBar rw in rws) if (rw is CubePrime) Cubes.Add(rw);

			// The bulk-change item is added whenever anything is selected, even if none of it is a
			// CubePrime.
			if (rws.Count != 0)
			{
				cms.Items.Add(new ToolStripSeparator());

				ToolStripMenuItem Change = new ToolStripMenuItem("一括変換");
				MenuRM.StatesChange(Change.DropDownItems, Cubes);
				cms.Items.Add(Change);
			}
		}
	}

	internal class Tray_ForDual : Joint_Row_ForDual
	{
		public override bool IsParentOpenUse { get { return true; } }

		protected override bool RawCheck(RawBar rw) { return true; }

		#region 作成関連

		public Tray_ForDual()
		{
			AddJoinn(new Line_ForDual());
		}

		public Tray_ForDual(List<RawBar> raws)
		{
			foreach (RawBar raw in raws)
			{
				AddJoinn(raw);
			}
		}
		#endregion

		public override void CompoMenusAdd(ContextMenuStrip cms, int f)
		{
			__AddRaws(cms);
			cms.Items.Add(new ToolStripSeparator());
		}

		private void __AddRaws(ContextMenuStrip cms)
		{
			ToolStripMenuItem line = new ToolStripMenuItem("ライン追加");
			line.Click += delegate { Act.ActRigger.AddTop(this, new Line_ForDual()); };
			cms.Items.Add(line);

			ToolStripMenuItem bg = new ToolStripMenuItem("ＢＧ追加");
			bg.Click += delegate { Act.ActRigger.AddBottom(this, new Cube_ForDual()); };
			cms.Items.Add(bg);
		}

	}

	internal class DualCube : Joint_Row_ForDual
	{
		/// <summary>
		/// Length starts at 2; the setter clamps to at least 1 and triggers a refresh.
		/// </summary>
		protected int frame = 2;
		public override int Len
		{
			get
			{
				return frame;
			}
			set
			{
				int ome = Math.Max(1, value);
				frame = ome;
				LenHeightChange(this);
			}
		}

		public override bool IsParentOpenUse { get { return true; } }

		protected override bool ReadReverse { get { return true; } }

		public override bool OneCubePakkage { get { return true; } }


		public override bool ReadFromUnderUnder { get { return false; } }

		protected override bool RawCheck(RawBar rw)
		{
			// Exact type match, so subclasses of Cube_ForDual are refused.
			if (rw.GetType() == typeof(Cube_ForDual)) return true;
			return false;
		}

		#region 作成関連

		public DualCube() : this(1) { }

		public DualCube(int num)
		{
			for (int r = 0; r < num; r++) AddJoinn(new Cube_ForDual());
		}

		#endregion

		public override void CompoMenusAdd(ContextMenuStrip cms, int f)
		{
			// Open, the menu offers adding a cube; closed, it offers changing the length.
			if (Open)
			{
				ToolStripMenuItem add = new ToolStripMenuItem("キューブ追加");
				cms.Items.Add(add);
				add.Click += delegate { Act.ActRigger.AddBottom(this, new Cube_ForDual()); };
			}
			else
			{
				MenuRM.LenChange(cms, this);
			}

			cms.Items.Add(new ToolStripSeparator());

			ToolStripMenuItem change = new ToolStripMenuItem("変換");
			MenuRM.StatesChange(change.DropDownItems, this);
			cms.Items.Add(change);

			cms.Items.Add(new ToolStripSeparator());

		}

		public bool IsOneCube
		{
			get
			{
				if (JoinRaws.Count > 1) return false;
				if (JoinRaws.Count == 1) return true;
				// Throws when there are no children.
				throw new Exception();
			}
		}

		public bool IsOneCubeAndNormal
		{
			get
			{
				if (IsOneCube)
				{
					RawBar rw = JoinRaws[0];
					if (!rw.IsNormal) return false;
					// Also requires the single child's position not to report IsNotD.
					if (rw.Pos.IsNotD) return false;
					return true;
				}

				return false;
			}
		}
	}

	internal abstract class Joint_Row_ForDual : JointRaw_Row
	{
		protected override bool IsCrossGetAddPos { get { return true; } }

		public override CompoLine Compo
		{
			get
			{
				if (compo == null) compo = new Compo_ForDual(this);
				return compo;
			}
		}

		protected DualLine ParentDualLine
		{
			get
			{
				// Throws unless the parent is a DualLine.
				DualLine answer = Parent as DualLine;
				if (answer == null) throw new Exception();
				return answer;
			}
		}

		public LineMode ParentLineMode
		{
			get
			{
				if (Parent == null) return LineMode.Unknown;
				return ParentDualLine.LineMode;
			}
		}

		public virtual void ImageLineSet(int row, ImageLine line, bool isCompo)
		{
			// The compo row's line receives this child's compo row instead of an item.
			if (isCompo)
			{
				line.ImageAddJoin(Compo);
				return;
			}

			bool DidAdd = false;
			List<RawBar> Raws = FullRaws;
			RawSearchInfo info = RSInfo(true);
			// CRow indexes FullRaws, where index 0 is the compo row; -1 and -2 mean this child has
			// no item on that row.
			int CRow = RowConvert(row, info);

			if (-1 < CRow)
			{
				RawBar rw = Raws[CRow];
				line.ImageAddJoin(rw);
				// An item shorter than this child is padded, e.g. Len 5 and an item of 3 add a
				// filler of length 3 - wait, of length 2.
				if (rw.Len < Len) __PhantomCubeSet(line, Len - rw.Len);
				DidAdd = true;
			}

			// Rows with no item get a filler with no own length, which follows the parent's
			// length.
			if (!DidAdd) __PhantomCubeSet(line, 0);

		}

		protected void __PhantomCubeSet(ImageLine line, int len = 0)
		{
			PhantomCube frame = new PhantomCube(this);
			if (len > 0) frame.SetLen(len);
			line.ImageAddJoin(frame);
		}

		protected override MapPoint MapSearch(Point p, RawSearchInfo info)
		{
			int Row = p.Y;
			// The view row is mapped to this child's row before the map point is built.
			int Row2 = RowConvert(Row, info);

			Point P2 = new Point(Row2, 0);

			int Frame = p.X;

			MapPoint mp = new MapPoint(MapName.Content);

			mp.FromContentPoint(SideJoin, P2, Frame);

			return mp;
		}

		private int RowConvert(int row, RawSearchInfo info)
		{
			if (row == CompoRow) return row;

			bool UpPlus = true;

			// The decrement drops the compo row at FullRaws index 0 and the later increment
			// restores it, so shifting applies to item rows only.
			if (UpPlus) row--;

			int pr = PrimeRow;

			// Children with fewer items than PrimeRow + 1 are shifted down: with PrimeRow 2 and
			// one item, row 3 becomes 2, then 0, then 1 again, while row 1 ends at -1.
			if (JoinRaws.Count < pr + 1)
			{
				int AspSub = pr + 1 - JoinRaws.Count;
				row -= AspSub;
			}

			if (row < 0) return -1;
			if (JoinRaws.Count - 1 < row) return -2;

			if (UpPlus) row++;

			return row;

		}

		private int PrimeRow { get { return (Parent as DualLine).PrimeRow; } }
	}

	internal class Line_ForDual : NewLine
	{
		/// <summary>
		/// Always reports open; assignments are ignored.
		/// </summary>
		public override bool Open { get { return true; } set { } }

		#region 作成関連

		public Line_ForDual() : this(3) { }

		public Line_ForDual(int count) : base(0)
		{
			// Built from an empty base, then filled with count MainCubes (3 by default).
			for (int r = 0; r < count; r++) AddJoinn(new MainCube());
		}
		#endregion

		public override void ContMenusAdd(ContextMenuStrip cms, Point p, MenuOption mode)
		{
			base.ContMenusAdd(cms, p, mode);
			MenuRM.Erase(cms, Parent, this, "ライン削除");
		}

		protected override void MenuAdd_Selected(ContextMenuStrip cms)
		{

		}
	}

	internal class Cube_ForDual : CubePrime
	{
		public override bool IsParentLenUse { get { return true; } }

		public override void ContMenusAdd(ContextMenuStrip cms, Point p, MenuOption mode)
		{
			base.ContMenusAdd(cms, p, mode);
			cms.Items.Add(new ToolStripSeparator());

			MenuRM.LenChange(cms, this);
			cms.Items.Add(new ToolStripSeparator());

			MenuRM.Erase(cms, Parent, this);
		}
	}

	internal class Compo_ForDual : CompoLine
	{
		private Joint_Row_ForDual ParentForDual
		{
			get
			{
				Joint_Row_ForDual answer = Parent as Joint_Row_ForDual;
				if (answer == null) throw new Exception();
				return answer;
			}
		}

		protected override int CubeH
		{
			get
			{
				Joint_Row_ForDual dual = ParentForDual;
				// 20 when the parent is open outside Single mode, otherwise 30; the setter hands
				// to CompoLine, whose setter stores nothing.
				if (dual.Open && dual.ParentLineMode != LineMode.Single) return 20;
				return 30;
			}
			set
			{
				base.CubeH = value;
			}
		}

		public Compo_ForDual(RawBar rw) : base(rw) { }

		public override void ContentDraw(Graphics g, Rectangle map, Size sp)
		{
			DualCube parent = Parent as DualCube;

			if (parent != null)
			{
				if (parent.Open)
				{
					// An open DualCube with one cube draws its compo faintly at alpha 50.
					if (parent.IsOneCube) { ContentDraw_Compo(g, map, 50); return; }
				}
				else
				{
					// A closed DualCube holding one normal cube draws in black rather than red.
					if (parent.IsOneCubeAndNormal) { ContentDraw_Compo(g, map, 255, Color.Black); return; }
				}
			}

			ContentDraw_Compo(g, map, 255);
		}
	}

	internal class BoxTable : JointRaw_Table
	{
		public override bool IsParallelRaw { get { return true; } }

		public override string HeadName { get { return "   Box"; } }

		protected override int CubeH { get { return 20; } set { } }

		protected override bool RawCheck(RawBar rw)
		{
			// Exact type match, so only CubeBox itself is accepted.
			if (rw.GetType() == typeof(CubeBox)) return true;
			return false;
		}

		internal override RawBar GetDefaultRaw()
		{
			return new CubeBox();
		}

		#region 作成関連

		public BoxTable()
		{
			for (int r = 0; r < 3; r++)
			{
				AddJoinn(new CubeBox());
			}
		}

		public BoxTable(NewLine ln)
		{
			// Each MainCube of the line becomes a CubeBox; other raws are skipped.
			foreach (RawBar rw in ln.FullRaws)
			{
				MainCube cube = rw as MainCube;
				if (cube != null)
				{
					CubeBox Box = new CubeBox(cube);
					AddJoinn(Box);
				}
			}
		}

		public BoxTable(StreamReader sr, string path)
		{
			Raw_Load(sr, path, true, false);
		}
		#endregion

		public override void HeadMenusAdd(ContextMenuStrip cms, int row, MenuOption mode)
		{
			MenuRM.Open(cms, this);
			cms.Items.Add(new ToolStripSeparator());

			if (Open)
			{
				// Settings come from the first child, which RawCheck guarantees is a CubeBox; with
				// no children no cube-add item appears.
				CubeBox box = JoinRaws.Select(rw => (CubeBox)rw).FirstOrDefault();
				if (box != null) box.MenuAdd_CubeAdd(cms);

				cms.Items.Add(new ToolStripSeparator());
			}

			base.HeadMenusAdd(cms, row, mode);
		}

		protected override void MenuAdd_Selected(ContextMenuStrip cms)
		{
			List<RawBar> Selecteds = GetRaws(RawsMode.Selected);
			if (Selecteds.Count == 0) return;

			cms.Items.Add(new ToolStripSeparator());

			List<RawBar> boxChange = new List<RawBar>();
			// Bulk state change covers selected raws found inside any child's joint raws.
			foreach (RawBar Box in Selecteds)
			{
				foreach (RawBar rw in JoinRaws)
				{
					if (rw.GetRaws(RawsMode.Joint).Contains(Box)) { boxChange.Add(Box); break; }
				}
			}

			if (boxChange.Count != 0)
			{
				ToolStripMenuItem Change = new ToolStripMenuItem("一括変換");
				MenuRM.StatesChange(Change.DropDownItems, boxChange);
				cms.Items.Add(Change);
			}

			List<RawBar> HeadChange = new List<RawBar>();
			// Head change covers selected raws that are direct children of this table.
			foreach (RawBar rw in Selecteds)
			{
				if (JoinRaws.Contains(rw)) HeadChange.Add(rw);
			}

			if (HeadChange.Count != 0)
			{
				ToolStripMenuItem Change = new ToolStripMenuItem("一括ヘッド変換");
				MenuRM.StatesChange(Change.DropDownItems, HeadChange);
				cms.Items.Add(Change);
			}
		}
	}
}

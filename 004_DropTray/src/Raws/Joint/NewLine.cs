/*
 * The standard line. It accepts MainCube, SpritCube and ChildLine parts and starts with three
 * MainCubes by default. When converting an OldLine, each cube becomes a MainCube, and each run
 * that starts at a later cube with a SourcePath becomes a ChildLine. Its part menu offers length,
 * state and split items for a MainCube and passes any other part to that part's own menu.
 */
using System.Drawing;
using System.Windows.Forms;
using DropTray.Raws.OldLines;
using IceDatas;
using DropTray.Rawser;

namespace DropTray.Raws.Joint
{
	/// <summary>最も標準とされるラインだった物</summary>
	class NewLine : JointRaw_Line
	{
		public override string HeadName { get { return "Line"; } }

		

		#region 判定関連


		/// <summary>ライン、立体ＢＧ、クロスラインならば繋げるようにする。</summary>
		protected override bool RawCheck(RawBar rw)
		{
			System.Type ThisType = rw.GetType();
			if (ThisType == typeof(MainCube)) return true;
			if (ThisType == typeof(SpritCube)) return true;

			if (ThisType == typeof(ChildLine)) return true;

			return false;
		}

		#endregion

		
		#region コンストラクタ


		public NewLine() : this(3) { }
		public NewLine(int count)
		{
			for (int i = 0; i < count; i++) AddJoinn(new MainCube());
		}



		public NewLine(OldLine ln)
		{
			for (int i = 0; i < ln.Cubes.Count; i++)
			{
				OldCube iv = ln.Cubes[i];
				if (iv.SourcePath != null)
				{
					if (i == 0)
					{
						// A SourcePath on the first cube belongs to this line itself.
						SourcePath = iv.SourcePath;
					}
					else
					{
						// The ChildLine consumes cubes and leaves i on the next SourcePath cube,
						// or at the end. The i-- cancels the loop's increment so that cube is
						// handled next. With SourcePaths at 2 and 5 of 8 cubes, one ChildLine
						// takes 2–4 and a second takes 5–7.
						ChildLine cl = new ChildLine(ln, ref i);
						AddJoinn(cl);
						i--;
						continue;
					}
				}
				//2.0にて立体CGをここでは返還しない。
				RawBar Add = new MainCube();
				Add.Len = iv.Len;
				Add.Invisible = iv.Invisible;
				Add.IsCross = iv.IsCrossCube;
				Add.Selected = iv.Selected;
				Add.IsEmpty = !iv.ReadCount;
				Add.Pos = iv.Pos;
				AddJoinn(Add);
			}
			Pos = ln.Pos;
			OutData = ln.OutData;
		}



		#endregion

		#region メニュー作成

		protected override void ContMenus_LineChild(ContextMenuStrip cms, RawBar Target, Point p, MenuOption mode)
		{
			// A SpritCube or ChildLine builds its own menu; the CubeOrSprit item is added only
			// when the row itself was hit.
			if (!(Target is MainCube Cub))
			{
				Target.ContMenusAdd(cms, p, mode);
				if (mode.IsLastTarget) MenuEXC.CubeOrSprit(cms, this, Target);
				cms.Items.Add(new ToolStripSeparator());
			}
			else
			{
				MenuRM.LenChange(cms, Cub);
				cms.Items.Add(new ToolStripSeparator());
				Cub.MenuAdd_State(cms);
				MenuRM.Split(cms, this, Cub, p.X);
				cms.Items.Add(new ToolStripSeparator());
			}
		}


		protected override void MenuAdd_Selected(ContextMenuStrip cms)
		{
			base.MenuAdd_Selected(cms);
			//これはML内に入れないと扱えないようです。
			if (GetType() == typeof(NewLine))
			{
				// The exact type check keeps ChildLine and SpritCube from getting this item.
				MenuEXC.SpritFromMulti(cms, this);
			}
		}
		#endregion
	}
}

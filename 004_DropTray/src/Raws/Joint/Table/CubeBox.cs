/*
 * A joint row that holds cubes. Only MainCube and SpritCube children are accepted, checked by
 * exact type so subclasses are refused. A new box starts with one MainCube, and its Len setter
 * forwards to the first child instead of storing the value on the box. Its menu offers a
 * conversion submenu, an entry to remove the last cube when more than one exists, and an entry to
 * append a new cube of the same length.
 */
using DropTray.Act;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DropTray.Raws.Joint.Table
{
	internal class CubeBox : JointRaw_Row
	{
		/// <summary>
		/// Reading returns the base value; writing changes only the first joined raw and does
		/// nothing when there are none.
		/// </summary>
		public override int Len
		{
			get => base.Len;
			set
			{
				RawBar rw = JoinRaws.FirstOrDefault();
				if (rw != null) rw.Len = value;
			}
		}

		/// <summary>
		/// Numbers are drawn only when the box is both open and normal.
		/// </summary>
		protected override bool IsNumberDraw
		{
			get
			{
				if (!Open) return false;
				if (!IsNormal) return false;
				return true;
			}
		}

		public override bool IsParallelRaw => true;
		protected override bool ReadReverse => true;

		public override bool OneCubePakkage => true;
		public override bool ReadFromUnderUnder => false;
		protected override bool IsCrossGetAddPos => true;

		protected override bool RawCheck(RawBar rw)
		{
			if (rw.GetType() == typeof(MainCube)) return true;
			if (rw.GetType() == typeof(SpritCube)) return true;
			return false;
		}

		public CubeBox() : base() => AddJoinn(new MainCube());
		public CubeBox(MainCube cb) : base() => AddJoinn(cb);
		public CubeBox(StreamReader sr, string path) => Raw_Load(sr, path, false, false);

		public override void CompoMenusAdd(ContextMenuStrip cms, int f)
		{
			ToolStripMenuItem menu = new ToolStripMenuItem("変換");
			MenuRM.StatesChange(menu.DropDownItems, this);
			cms.Items.Add(menu);
		}

		public void MenuAdd_CubeAdd(ContextMenuStrip cms)
		{
			// Erase is offered only with two or more cubes, so the last remaining cube cannot be
			// removed from this menu.
			int max = JoinRaws.Count - 1;
			if (max > 0)
				MenuRM.Erase(cms, this, JoinRaws[max], "減らす");
			ToolStripMenuItem tol = new ToolStripMenuItem("増やす");
			cms.Items.Add(tol);
			// The new cube copies the box's Len before it is added at the bottom.
			tol.Click += (object a, EventArgs b) => { var cb = new MainCube(); cb.Len = Len; ActRigger.AddBottom(this, cb); };
		}

	}
}

/*
 * Shows a joint either as one summary row (a CompoLine) when closed, or as that summary row above
 * its children when open; for freeze items the summary row is left out and the joint is not
 * openable. Header and content menu requests are routed to whichever visible row or child was hit,
 * and head rows of children get extra erase and move items. CompoLine draws its parent's summary
 * cube and hands its menus and operations to the parent. WrapBGLine is a background line that can
 * switch to a fixed length of its own, saved and loaded under the "MyLen" key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using DropTray.Rawser;
using DropTray.Freeze;
using DropTray.Rawser.Analyze;

using IceDatas;

namespace DropTray.Raws.Joint
{
	internal abstract class JointRaw_Row : JointRaw_Plus
	{
		public override bool Openable
		{
			get
			{
				if (RawPrime.IsFreezeItem(this)) return false;
				return true;
			}
		}

		public override bool SideJoin { get { return false; } }

		public override bool IsOutPutEachOK { get { return true; } }

		protected bool readTrain = false;
		public override bool TrainReading
		{
			get { return readTrain; }
			set { readTrain = value; }
		}

		protected CompoLine compo = null;
		public override CompoLine Compo
		{
			get
			{
				// Created once and cached in the field, so every read returns the same instance;
				// derived classes reuse the field for their own compo type.
				if (compo == null) compo = new CompoLine(this);
				return compo;
			}
		}

		public override List<RawBar> ViewRaws
		{
			get
			{
				// When closed, only the compo row is visible, so view row indices reduce to that
				// single entry.
				if (Open) return FullRaws;
				return new List<RawBar>() { Compo };
			}
		}

		public override List<RawBar> FullRaws
		{
			get
			{
				List<RawBar> Raws = new List<RawBar>();
				Raws.AddRange(JoinRaws);
				// Inserting at 0 puts the compo row above the children: children A, B give [Compo,
				// A, B], or just [A, B] for a freeze item.
				if (!RawPrime.IsFreezeItem(this)) Raws.Insert(0, Compo);
				return Raws;
			}
		}

		public override void ContentDraw(Graphics g, Rectangle map, Size sp)
		{
			if (IsNormal) base.ContentDraw(g, map, sp);
			else _Draw_ChildConts(g, map, 80);
		}

		public override void HeadMenusAdd(ContextMenuStrip cms, int row, MenuOption mode)
		{
			int Ind;
			// Index selects the ViewRaws entry the row falls in, and Ind is passed on as the row
			// inside that entry.
			int Index = RawSrch.Row(ViewRaws, row, true, out Ind);
			RawBar Target = ViewRaws[Index];

			Target.HeadMenusAdd(cms, Ind, mode);

			// Child management items are added only when the first row of the target was hit.
			if (Ind == 0) HeadMenu_Child(cms, Target);

			MenuEXC.LineChange(cms, this, Target);
		}

		protected void HeadMenu_Child(ContextMenuStrip cms, RawBar Target)
		{
			// With fewer than two children no erase or move items are offered; the compo row is
			// not in JoinRaws, so it gets none either.
			if (JoinRaws.Count < 2) return;
			if (!JoinRaws.Contains(Target)) return;

			cms.Items.Add(new ToolStripSeparator());

			MenuRM.ActiveOn(cms, Target);

			MenuRM.Erase(cms, this, Target);

			// The top child gives -1 and gets no move-up item; a child at index 2 is offered a
			// move to 1.
			int I1 = JoinRaws.IndexOf(Target) - 1;
			if (I1 < 0) return;
			MenuRM.MoveUp(cms, this, Target, I1);
		}

		public override void ContMenusAdd(ContextMenuStrip cms, Point p, MenuOption mode)
		{
			RawSearchInfo Info = RSInfo(false, false, true);
			MapPoint MapP = MapSearch(p, Info);
			// Menus are built only when the point lies inside both the side and the row range.
			if (MapP.SideIn && MapP.RowIn)
			{
				int Index = MapP.GetIndex(SideJoin);
				RawBar Target = ViewRaws[Index];
				// The frame is made relative to the target by subtracting its PreFrame, e.g. frame
				// 10 with PreFrame 4 becomes 6.
				Point P = new Point(MapP.Frame - Target.PreFrame, MapP.Row);

				Target.ContMenusAdd(cms, P, mode);

				if (this is Table.CubeBox) MenuEXC.CubeOrSprit(cms, this, Target);

			}
		}
	}

	internal class CompoLine : RawBar
	{
		public override string HeadName { get { return Parent.TopName; } }

		protected override int CubeH { get { return 20; } set { } }

		public override bool IsParentLenUse { get { return true; } }

		public override bool ReadCount { get { return false; } }

		public CompoLine(RawBar rw) { Parent = rw; }

		public override void ContentDraw(Graphics g, Rectangle map, Size sp)
		{
			ContentDraw_Compo(g, map, 255);
		}

		protected void ContentDraw_Compo(Graphics g, Rectangle map, byte alpha)
		{
			ContentDraw_Compo(g, map, alpha, Color.Red);
		}

		protected void ContentDraw_Compo(Graphics g, Rectangle map, byte alpha, Color color)
		{
			if (ReadSelected) CCDraw.SelectedFill(g, ContRect);
			CCDraw.CubeDraw(g, ContRect, Parent, color, alpha);
		}

		public override void ContMenusAdd(ContextMenuStrip cms, Point p, MenuOption mode)
		{
			Parent.CompoMenusAdd(cms, p.X);
		}

		public override void HeadMenusAdd(ContextMenuStrip cms, int row, MenuOption mode)
		{
			Parent.TopMenusAdd(cms);
		}

		/// <summary>
		/// The parent's selection is used only when the parent exists, is not a ChildTray and is
		/// closed; otherwise the row's own selection is used.
		/// </summary>
		private bool ParentSelectedUse
		{
			get
			{
				if (Parent == null) return false;

				if (Parent is ChildTray) return false;

				if (Parent.Open) return false;

				return true;
			}
		}

		public bool ReadSelected { get { if (ParentSelectedUse) return Parent.Selected; else return Selected; } }

		public override RawBar GetOperateRaw(MapPoint p) { return Parent; }

		public override void DataCollect(int f, int row, List<IceData> Bank, IceImage Data, CollectMode mode)
		{
			// Throws on every call, so data must not be collected through a compo row.
			throw new Exception();
		}
	}

	internal class WrapBGLine : JointRaw_Line
	{
		public override string HeadName
		{
			get
			{
				string Text = "BG";
				// With a fixed length of 12 the header reads "BG(12)".
				if (MyLenUse) Text += string.Format("({0})", Len);
				return Text;
			}
		}

		public override bool IsParentLenUse
		{
			get
			{
				if (MyLenUse) return false;
				return true;
			}
		}

		public override bool OneCubePakkage { get { return true; } }

		public override bool IsNotNumberringOutput { get { return true; } }

		protected override bool RawCheck(RawBar rw)
		{
			// When exactly one child is held, every further raw is refused; otherwise only
			// ChildCube is accepted.
			if (JoinRaws.Count == 1) return false;
			if (rw is ChildCube) return true;
			return false;
		}

		private bool myLenUse = false;
		private bool MyLenUse
		{
			get { return myLenUse; }
			set
			{
				// Turning the fixed length on needs a positive len: if none is stored, the current
				// length (still read through base.Len because the flag is off) is copied, and a
				// value below 1 throws.
				if (value)
				{
					if (len < 1)
					{
						len = Len;
						if (len < 1) throw new Exception();
					}
					myLenUse = true;
				}
				else
				{
					myLenUse = false;
				}
			}
		}

		private int len;
		public override int Len
		{
			get
			{
				if (MyLenUse) return len;
				return base.Len;
			}
			set
			{
				if (MyLenUse)
				{
					len = value;
					// A fixed length is clamped to at least 1, so 0 or a negative value becomes 1.
					if (len < 1) len = 1;
					LenHeightChange(this);
				}
				else
				{
					base.Len = value;
				}
			}
		}

		public override int PreFrame
		{
			get
			{
				// Without a fixed length the line reports no leading frames, while the setter
				// still stores to the base.
				if (!MyLenUse) return 0;
				return base.PreFrame;
			}
			set
			{
				base.PreFrame = value;
			}
		}

		#region 作成関連

		public WrapBGLine()
		{
			AddJoinn(new ChildCube());
		}

		public WrapBGLine(RawBar raw)
		{
			// A null raw leaves the line with no children.
			if (raw == null) return;

			AddJoinn(raw);
			// If the given raw was not taken in, a new ChildCube is added instead.
			if (JoinRaws.Count < 1) AddJoinn(new ChildCube());

		}
		#endregion

		public override void HeadMenusAdd(ContextMenuStrip cms, int row, MenuOption mode)
		{
			ToolStripMenuItem LenU = new ToolStripMenuItem("長さを固定");
			if (MyLenUse) LenU.Checked = true;
			LenU.Click += delegate
			{
				MyLenUse = !MyLenUse;
				LenHeightChange(this);
			};
			cms.Items.Add(LenU);

			cms.Items.Add(new ToolStripSeparator());

			base.HeadMenusAdd(cms, row, mode);

		}

		public override void ContMenusAdd(ContextMenuStrip cms, Point p, MenuOption mode)
		{
			if (MyLenUse) MenuRM.LenChange(cms, this);
		}

		protected override void Raw_Save_Each(StreamWriter sw, string path)
		{
			if (MyLenUse)
			{
				sw.WriteLine("MyLen");
				sw.WriteLine(Len.ToString());
			}
		}

		protected override void Raw_Load_Each(string st, StreamReader sr)
		{
			if (st == "MyLen")
			{
				// The flag field is set directly, bypassing the length check in MyLenUse; an
				// unparsable line is ignored and len keeps its earlier value.
				myLenUse = true;
				try { Len = int.Parse(sr.ReadLine()); }
				catch { }
			}
		}
	}
}

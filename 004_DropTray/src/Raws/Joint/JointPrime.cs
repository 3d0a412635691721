/*
 * Keeps an ordered list of child bars under a parent bar and works out its length, the offsets of
 * its children, its saved text form and its image data from those children. Subclasses choose,
 * through IsLenStraight and IsRowCountStraight, whether children sit end to end along the frame
 * axis or overlap on it; Len, GetRouteXY and GetPreReadRaws all branch on that choice. Children
 * come in through AddJoinn or AddJoinner, which set their Parent. Raw_Load_Joint rebuilds children
 * from a stream by their header text. GetParentBank climbs the parent chain to the first bar that
 * has a MainBank and cuts the child's share out of it.
 */
using System;
using System.Collections.Generic;
using DropTray.Rawser;
using DropTray.Rawser.Analyze;
using DropTray.Files;
using DropTray.Rawser.Remad;
using DropTray.Act;
using System.Drawing;
using System.Windows.Forms;

namespace DropTray.Raws.Joint
{
	abstract class JointPrime : RawBar
	{

		/// <summary>
		/// The live child list, in order. FullRaws and ViewRaws hand out this same list rather than
		/// a copy.
		/// </summary>
		protected List<RawBar> JoinRaws = new List<RawBar>();

		protected DropTray.Datas.SourceData source;
		protected DropTray.Datas.OutPutData outData;
		protected ImageConvert.PalletRuns.PalletInfo palletInfo;

		/// <summary>
		/// When this is set, this bar is the image source for its whole subtree, and GetParentBank
		/// stops climbing here.
		/// </summary>
		public IceDatas.IceImage MainBank;

		/// <summary>
		/// Slots 1, 2 and 3 back HeadRect, CoverRect and MoveRect.
		/// </summary>
		protected Rectangle[] rects = new Rectangle[4];

		/// <summary>
		/// True means children sit end to end, so their lengths add up. False means they overlap,
		/// and the child that ends latest, counting its offset, sets the length.
		/// </summary>
		protected virtual bool IsLenStraight { get { return false; } }
		/// <summary>
		/// The same choice for rows: when true, GetRouteXY adds the row counts of the children that
		/// come before the target.
		/// </summary>
		protected virtual bool IsRowCountStraight { get { return false; } }

		public override int Len
		{

			get
			{
				// In the straight case the length is a sum, so children of Len 3 and 4 give 7.
				// Otherwise each child ends at its Len plus its X offset: a child of Len 10 at
				// PreFrame 2 ends at 12 and beats a child of Len 5, so the result is 12.
				int max = 0;
				if (IsLenStraight)
				{
					foreach (RawBar bar in JoinRaws)
					{
						max += bar.Len;
					}
				}
				else
				{
					foreach(RawBar bar in FullRaws)
					{
						// Children flagged IsParentLenUse do not count toward the maximum.
						if (bar.IsParentLenUse) continue;
						int l = bar.Len + GetXYPoint(bar, Para.X);
						if (l > max) max = l;
					}
				}
				// A result of zero, including the case with no children, is reported as 5.
				if (max < 1) return 5;
				return max;
			}

			set
			{
			}

		}
		/// <summary>
		/// Gives a child's offset inside this bar. Y is always 0. X is the PreFrame of a JointRaw
		/// child and 0 for any other bar. Any other axis asked of a JointRaw throws.
		/// </summary>
		protected virtual int GetXYPoint(RawBar rw, Para para)
		{
			if (para == Para.Y) return 0;
			JointRaw joint = rw as JointRaw;
			if (joint != null)
			{
				if (para == Para.X)
				{
					return joint.PreFrame;
				}
				throw new Exception();
			}
			return 0;
		}
		/// <summary>
		/// Walks ViewRaws depth first and returns the target's offset from this bar along one axis,
		/// or -1 when the target is not under it. Children passed before the target add their Len
		/// or RowCount only when that axis is straight; the child holding the target adds its own
		/// offset only when the axis is not straight. Example on a straight X axis: children of Len
		/// 3 and 4, then the target, give 3 + 4 + 0 = 7.
		/// </summary>
		public int GetRouteXY(RawBar target, Para para)
		{
			if (target == this) return 0;
			int result = 0;
			foreach (RawBar bar in ViewRaws)
			{
				JointPrime js = (bar as JointPrime);
				// A nested joint answers by recursion; a plain bar answers 0 if it is the target
				// and -1 if not.
				int xy = js != null ? js.GetRouteXY(target, para) :
						 target == bar ? 0 : -1;
				if (xy < 0)
				{
					if (para == Para.X)
					{
						if (IsLenStraight) result += bar.Len;
					}
					else if (para == Para.Y)
					{
						if (IsRowCountStraight) result += bar.RowCount;
					}
				}
				else
				{
					if (para == Para.X)
					{
						if (!IsLenStraight) result += GetXYPoint(bar, para);
					}else if (para == Para.Y)
					{
						if (!IsRowCountStraight) result += GetXYPoint(bar, para);
					}
					result += xy;
					return result;
				}
			}
			// When a nested joint returns -1, its caller steps past that joint as an earlier
			// sibling.
			return -1;
		}

		public override DropTray.Datas.SourceData ThisSource { get { return source; } set { source = value; } }

		public override DropTray.Datas.OutPutData OutData { get { return outData; } set { outData = value; } }

		public override ImageConvert.PalletRuns.PalletInfo ThisPalletInfo
		{
			get
			{
				return palletInfo;
			}
			set
			{
				// PalletActive goes false only when both the old and the new info are empty; if
				// either is non-empty it goes true.
				if (palletInfo.IsEmpty && value.IsEmpty) PalletActive = false;
				else PalletActive = true;
				palletInfo = value;
			}
		}

		public override Rectangle HeadRect
		{

			get
			{
				return rects[1];
			}
			set
			{
				rects[1] = value;
			}

		}

		public Rectangle CoverRect
		{

			get
			{
				return rects[2];
			}
			set
			{
				rects[2] = value;
			}

		}
		public Rectangle MoveRect
		{

			get
			{
				return rects[3];
			}
			set
			{
				rects[3] = value;
			}

		}

		/// <summary>
		/// A bar is accepted if either this class's own rule or the Checker's rule allows it.
		/// </summary>
		internal bool RawCheckAll(RawBar rw)
		{
			if (RawCheck(rw)) return true;
			if (Checker.BefoerRawCheck(this, rw)) return true;
			return false;
		}
		protected virtual bool RawCheck(RawBar rw)
		{
			return false;
		}
		internal virtual RawBar GetDefaultRaw()
		{
			return new MainCube();
		}
		internal bool AddJoinn(RawBar rw)
		{
			return AddJoinn(rw, JoinRaws.Count);
		}
		/// <summary>
		/// This lower-level insert consults only RawCheck, throws instead of returning false when
		/// refused, and runs no Checker or Fitter step.
		/// </summary>
		internal bool AddJoinn(RawBar rw, int i)
		{
			if (!RawCheck(rw)) throw new Exception();
			rw.Parent = this;
			JoinRaws.Insert(i, rw);
			return true;
		}



		/// <summary>
		/// Returns false when the index or the bar is refused. Otherwise Fitter may swap the bar
		/// for another one, which must then pass RawCheck or the call throws, so the bar inserted
		/// can differ from the one passed in.
		/// </summary>
		internal bool AddJoinner(RawBar rw, int i)
		{
			if (!Checker.IsCanAddIndex(this, i)) return false;
			if (!RawCheckAll(rw)) return false;

			rw = Fitter.TryChange(this, rw);
			if (!RawCheck(rw)) throw new Exception();

			rw.Parent = this;

			JoinRaws.Insert(i, rw);
			return true;
		}

		internal bool RemoveJoint(RawBar rw)
		{
			int basket = 0;
			return RemoveJoint(rw, ref basket);
		}
		/// <summary>
		/// Returns false and leaves the list as it is when removal is refused or the bar is not a
		/// child. On success, basket holds the index the bar had.
		/// </summary>
		internal bool RemoveJoint(RawBar rw, ref int basket)
		{
			if (!Checker.IsCanRemove(this)) return false;
			if (!JoinRaws.Contains(rw)) return false;
			basket = JoinRaws.IndexOf(rw);
			rw.LenHeightChanged -= LenHeightEvent;
			if (!JoinRaws.Remove(rw)) throw new Exception();
			return true;
		}
		//===============================================================================================

		protected override void Raw_Save_Joint(System.IO.StreamWriter sw, string path)
		{

			// Each value is written as a tag line followed by a number line, and only when it is
			// non-zero. Raw_Load_Joint reads them back in the same pairs.
			if (PreFrame != 0)
			{
				sw.WriteLine("PreFrame");
				sw.WriteLine(PreFrame.ToString());
			}
			if (HFrame != 0)
			{
				sw.WriteLine("HFrame");
				sw.WriteLine(HFrame.ToString());
			}
			if (TrainReading) sw.WriteLine("ReadTrain");

			// Each child is told whether its direct parent is a MainTray.
			bool tray = this is MainTray;
			foreach (RawBar rw in JoinRaws)
			{
				rw.Raw_Save(sw, path, tray);
			}
		}
		//======================================================
		protected override void Raw_Load_Joint(string st, System.IO.StreamReader sr, string path, bool State)
		{
			// This runs once for each tag line, and each branch reads the value line that follows
			// its tag. A value that fails to parse is dropped and the property keeps its old
			// value, but the line is still consumed.
			if (st == "PreFrame")
			{
				try
				{
					PreFrame = int.Parse(sr.ReadLine());
				}
				catch
				{
				}
			}
			if (st == "HFrame")
			{
				try
				{
					HFrame = int.Parse(sr.ReadLine());
				}
				catch
				{
				}
			}
			if (st == "ReadTrain") TrainReading = true;
			LoadCubeLineChild(st, sr, path);
			LoadTrayDualChild(st, sr, path);
		}
		/// <summary>
		/// Each branch matches the header text of one child type, builds that type, lets it read
		/// its own body from the stream, and passes it to ActRigger.AddLoad to attach it to this
		/// bar.
		/// </summary>
		void LoadCubeLineChild(string st, System.IO.StreamReader sr, string path)
		{
			if (st == SaveLoad.SaveText(typeof(MainCube), SaveType.Head))
			{
				MainCube cb = new MainCube();
				cb.Raw_Load(sr, path, false, false);
				ActRigger.AddLoad(this, cb);
			}

			if (st == SaveLoad.SaveText(typeof(ChildCube), SaveType.Head))
			{
				ChildCube cb = new ChildCube();
				cb.Raw_Load(sr, path, false, false);
				ActRigger.AddLoad(this, cb);
			}

			if (st == SaveLoad.SaveText(typeof(NewLine), SaveType.Head))
			{
				NewLine cb = new NewLine(0);
				cb.Raw_Load(sr, path, true, false);
				ActRigger.AddLoad(this, cb);
			}


			if (st == SaveLoad.SaveText(typeof(SpritCube), SaveType.Head))
			{
				// A SpritCube is stored in a NewLine variable, so SpritCube is a NewLine subtype.
				NewLine cb = new SpritCube();
				cb.Raw_Load(sr, path, false, false);
				ActRigger.AddLoad(this, cb);
			}
			if (st == SaveLoad.SaveText(typeof(ChildLine), SaveType.Head))
			{
				ChildLine cb = new ChildLine();
				cb.Raw_Load(sr, path, false, false);
				ActRigger.AddLoad(this, cb);
			}
			if (st == SaveLoad.SaveText(typeof(Table.CubeBox), SaveType.Head))
			{
				Table.CubeBox cb = new Table.CubeBox(sr, path);
				ActRigger.AddLoad(this, cb);
			}
			if (st == SaveLoad.SaveText(typeof(Table.BoxTable), SaveType.Head))
			{
				Table.BoxTable cb = new Table.BoxTable(sr, path);
				ActRigger.AddLoad(this, cb);
			}
		}
		void LoadTrayDualChild(string st, System.IO.StreamReader sr, string path)
		{
			if (st == SaveLoad.SaveText(typeof(ChildTray), SaveType.Head))
			{
				ChildTray cb = new ChildTray(sr, path);
				ActRigger.AddLoad(this, cb);
			}
			if (st == SaveLoad.SaveText(typeof(Table.DualLine), SaveType.Head))
			{
				Table.DualLine cb = new Table.DualLine(new List<RawBar>());
				cb.Raw_Load(sr, path, false, false);
				ActRigger.AddLoad(this, cb);
			}
			if (st == SaveLoad.SaveText(typeof(Table.Tray_ForDual), SaveType.Head))
			{
				Table.Tray_ForDual cb = new Table.Tray_ForDual(new List<RawBar>());
				cb.Raw_Load(sr, path, false, false);
				ActRigger.AddLoad(this, cb);
			}

			if (st == SaveLoad.SaveText(typeof(Table.DualCube), SaveType.Head))
			{
				Table.DualCube cb = new Table.DualCube(0);
				cb.Raw_Load(sr, path, false, false);
				ActRigger.AddLoad(this, cb);
			}
			if (st == SaveLoad.SaveText(typeof(Table.Line_ForDual), SaveType.Head))
			{
				Table.Line_ForDual cb = new Table.Line_ForDual(0);
				cb.Raw_Load(sr, path, false, false);
				ActRigger.AddLoad(this, cb);
			}
			if (st == SaveLoad.SaveText(typeof(Table.Cube_ForDual), SaveType.Head))
			{
				Table.Cube_ForDual cb = new Table.Cube_ForDual();
				cb.Raw_Load(sr, path, false, false);
				ActRigger.AddLoad(this, cb);
			}
			if (st == SaveLoad.SaveText(typeof(WrapBGLine), SaveType.Head))
			{
				WrapBGLine bgl = new WrapBGLine(null);
				bgl.Raw_Load(sr, path, true, false);
				ActRigger.AddLoad(this, bgl);
			}
			if (st == SaveLoad.SaveText(typeof(Test.FreeLine), SaveType.Head))
			{
				Test.FreeLine bgl = new Test.FreeLine();
				bgl.Raw_Load(sr, path, true, false);
				ActRigger.AddLoad(this, bgl);
			}
		}
		public override List<RawBar> ViewRaws
		{

			get
			{
				// Every child counts as visible, and the live JoinRaws list is returned.
				return FullRaws;
			}

		}

		//==============================================
		public override List<RawBar> FullRaws
		{

			get
			{
				return JoinRaws;
			}

		}
		/// <summary>
		/// The Joint and All modes build a fresh list, so reversing it does not reorder the
		/// children. The other modes come from JointGetRaws, and an unknown mode throws.
		/// </summary>
		public override List<RawBar> GetRaws(RawsMode mode, bool Reverse, int? row)
		{
			List<RawBar> ls = new List<RawBar>();
			if (mode == RawsMode.Joint) ls.AddRange(JoinRaws);
			else if (mode == RawsMode.All) ls = GetAllRaws();
			else if (mode == RawsMode.PreRead) ls = GetPreReadRaws();
			else if (mode == RawsMode.Read) ls = JointGetRaws.ReadRaws(this, TrainReading);
			else if (mode == RawsMode.Selected) ls = JointGetRaws.SelectedRaws(this);
			else if (mode == RawsMode.Views) ls = JointGetRaws.ViewsRaws(this);
			else if (mode == RawsMode.OutPutEach) ls = JointGetRaws.OutPut_Each(this, IsLenStraight);
			else throw new Exception();
			if (Reverse) ls.Reverse();
			return ls;
		}
		public override List<RawBar> GetAllRaws()
		{
			List<RawBar> result = new List<RawBar>();
			result.Add(this);
			for (int i = 0; i < JoinRaws.Count; i++)
			{
				result.AddRange(JoinRaws[i].GetAllRaws());
			}
			return result;
		}
		protected virtual List<RawBar> GetPreReadRaws()
		{
			// Because of the XOR, a straight joint keeps child order unless ReadReverse is set,
			// and a non-straight joint reverses the order unless ReadReverse is set.
			bool re = !IsLenStraight ^ ReadReverse;
			return GetRaws(RawsMode.Joint, re, 0);
		}
		/// <summary>
		/// Uses this bar's MainBank, or else the parent joint's answer for this bar, which is
		/// already cut to this bar's share. With a null child the whole bank is returned. Otherwise
		/// the child's slice is extracted from the bank's data list in pre-read order, regrouped
		/// first when TrainReading is set. Returns null when no ancestor has a bank.
		/// </summary>
		protected override IceDatas.IceImage GetParentBank(RawBar child)
		{
			IceDatas.IceImage result = null;
			if (MainBank != null) result = MainBank;
			else
			{
				JointPrime js = Parent as JointPrime;
				if (js != null) result = js.GetParentBank(this);
			}
			if (child == null) return result;
			if (result != null)
			{
				List<RawBar> ls = GetRaws(RawsMode.PreRead);
				List<IceDatas.IceImage> IS = result.InDataList(ReadReverse);
				if (TrainReading) IS = Images.DtCollect.TrainPakkageing(IS, ls);
				IceDatas.IceImage b = Images.DtCollect.DataExtract(ls, child, IS);
				if (child.OneCubePakkage) b = Images.DtCollect.OnePakkageingCheck(child, b);
				return b;
			}
			return null;
		}
	}
}

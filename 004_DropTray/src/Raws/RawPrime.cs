/*
 * Sets up the common base for tray items: two flag bytes hold display and local state, and virtual
 * members give neutral defaults for subclasses to override. A change event tells owners when
 * length or height changes. Naming falls back from an explicit name to the loaded file's name, and
 * the source path goes through the item's SourceData.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ImageConvert.PalletRuns;
using DropTray.Act;
using DropTray.Datas;
using DropTray.Freeze;
using DropTray.Raws.Joint;
using DropTray.Raws.Test;
using IceDatas;
using DropTray.Files;
using DropTray.Rawser;
using DropTray.Raws.OldLines;

namespace DropTray.Raws {
	interface IGridName {
		string GridName { get; }
	}
	interface ISource {
		string SourcePath { get; set; }
	}
	abstract class RawPrime {
		public RawBar Parent = null;
		public Byte Number;
		private String name = null;
		public String LoadFile = null;
		/// <summary>
		/// Bits: 0x01 Invisible, 0x02 IsCross, 0x04 Selected, 0x10 IsEmpty, 0x80 IsLeft.
		/// </summary>
		protected Byte StateFlag;
		/// <summary>
		/// Bits: 0x01 Active, 0x10 PalletActive; StateCopy copies it together with StateFlag.
		/// </summary>
		protected Byte LocalFrag;

		/// <summary> 物理長さ </summary>
		public virtual int Len { set; get; }
		public virtual Boolean Open { set; get; }
		/// <summary>物理長さ</summary>
		public virtual int SecretLen { set { } }
		public virtual int PreFrame { set { } get { return 0; } }
		public virtual int RevFrame { set { } get { return 0; } }
		public virtual int HFrame { set { } get { return 0; } }
		public event EventHandler LenHeightChanged = null;
		/// <summary>
		/// Handler form of LenHeightChange for hooking onto other items' events; the sender must be
		/// a RawBar or the cast throws.
		/// </summary>
		protected void LenHeightEvent(Object sender, EventArgs e) {
			LenHeightChange((RawBar)sender);
		}
		/// <summary>
		/// Raises LenHeightChanged with this item as sender; the rw argument is not used here.
		/// </summary>
		protected virtual void LenHeightChange(RawBar rw) {
			if (LenHeightChanged != null)
				LenHeightChanged(this, EventArgs.Empty);
		}
		/// <summary>
		/// Setting the literal "no name" is ignored so the fallback remains. Reading gives the set
		/// name, else the LoadFile name without extension (dir/line01.dat gives line01), else "no
		/// name".
		/// </summary>
		public String Name {
			set {
				if (value != "no name")
					name = value;
			}
			get {
				if (name != null)
					return name;
				if (LoadFile != null) {
					return Path.GetFileNameWithoutExtension(LoadFile);
				} else {
					return "no name";
				}
			}
		}
		protected IceDatas.Pos pos = Pos.Default;
		public virtual ViewParams ViewSet { set { } get { return null; } }
		public virtual CompoLine Compo { get { return null; } }
		/// <summary>
		/// The base getter throws, so it can be read only on subclasses that override it.
		/// </summary>
		public virtual PalletInfo ThisPalletInfo { set { } get { throw new Exception(); } }
		public virtual OutPutData OutData { set { } get { return null; } }
		public virtual SourceData ThisSource { set { } get { return null; } }
		public String SourcePath {
			get {
				var raw = this as RawBar;
				return raw != null ? GetData.ActiveSourcePath(raw, Para.Active) : null;
			}
			// Creates a SourceData when there is none. The second check returns when ThisSource
			// does not keep the value, as with the base setter, which discards it.
			set {
				if (ThisSource == null)
					ThisSource = new SourceData();
				if (ThisSource == null)
					return;
				ThisSource.ActivePath = value;
			}
		}
		public virtual Pos Pos {
			set { pos = value; }
			get { return pos; }
		}
		public Boolean IsNormal { get { if (Invisible) return false; if (IsCross) return false; if (IsEmpty) return false; if (IsLeft) return false; return true; } }
		public Boolean Visible { get { if (Invisible) return false; if (IsEmpty) return false; return true; } }
		/// <summary>
		/// Invisible and IsCross exclude each other: setting either one true clears the other's
		/// bit.
		/// </summary>
		public Boolean Invisible {
			set {
				if (value == true) {
					StateFlag |= 0x01;
				} else {
					StateFlag = (Byte)(StateFlag & (~((Byte)0x01)));
				}
				if (value == true)
					IsCross = false;
			}
			get { return (StateFlag & 0x01) > 0; }
		}
		public Boolean IsCross {
			set {
				if (value == true) {
					StateFlag |= 0x02;
				} else {
					StateFlag = (Byte)(StateFlag & (~((Byte)0x02)));
				}
				if (value == true)
					Invisible = false;
			}
			get { return (StateFlag & 0x02) > 1; }
		}
		public virtual Boolean Selected {
			set {
				if (value == true) {
					StateFlag |= 0x04;
				} else {
					StateFlag = (Byte)(StateFlag & (~((Byte)0x04)));
				}
			}
			get { return (StateFlag & 0x04) > 0; }
		}
		public Boolean IsEmpty {
			set {
				if (value == true) {
					StateFlag |= 0x10;
				} else {
					StateFlag = (Byte)(StateFlag & (~((Byte)0x10)));
				}
			}
			get { return (StateFlag & 0x10) > 1; }
		}
		public Boolean IsLeft {
			set {
				if (value == true) {
					StateFlag |= 0x80;
				} else {
					StateFlag = (Byte)(StateFlag & (~((Byte)0x80)));
				}
			}
			get { return (StateFlag & 0x80) > 1; }
		}
		public Boolean Active {
			set {
				if (value == true) {
					LocalFrag |= 0x01;
				} else {
					LocalFrag = (Byte)(LocalFrag & (~((Byte)0x01)));
				}
			}
			get { return (LocalFrag & 0x01) > 0; }
		}
		public Boolean PalletActive {
			set {
				if (value == true) {
					LocalFrag |= 0x10;
				} else {
					LocalFrag = (Byte)(LocalFrag & (~((Byte)0x10)));
				}
			}
			get { return (LocalFrag & 0x10) > 0; }
		}
		public void StateCopy(RawPrime cb) {
			StateFlag = cb.StateFlag;
			LocalFrag = cb.LocalFrag;
		}
		/// <summary>
		/// Len and Pos are copied through their setters, so the target's clamps and events apply.
		/// </summary>
		public void StateCopy(RawPrime cb, Boolean LenCopy, Boolean PosCopy) {
			StateFlag = cb.StateFlag;
			LocalFrag = cb.LocalFrag;
			if (LenCopy)
				Len = cb.Len;
			if (PosCopy)
				Pos = cb.Pos;
		}

		/// <summary>
		/// A StateName of 0 means IsNormal; any other value is true only when all of its bits are
		/// set in StateFlag.
		/// </summary>
		public Boolean StateCheck(StateName st) {
			Byte b = (Byte)st;
			if (b == 0)
				return IsNormal;
			return (Byte)(StateFlag & b) == b;
		}
		/// <summary>
		/// Clears 0x93 (Invisible, IsCross, IsEmpty, IsLeft) but keeps Selected, then sets the new
		/// bits: 0x05 changed to a state of 0x02 becomes 0x06.
		/// </summary>
		public void StateChange(StateName st) {
			StateFlag = (Byte)(StateFlag & ~0x93);
			StateFlag |= (Byte)st;
		}
		/// <summary>
		/// True only when the freeze form exists and its Raw equals the item checked.
		/// </summary>
		public static Boolean IsFreezeItem(RawBar check) {
			if (IceForm.Free == null)
				return false;
			if (IceForm.Free.Raw.Equals(check))
				return true;
			return false;
		}
		protected Boolean IsMainsItem {
			get {
				if (Parent == null)
					return false;
				if (Parent is MainTray)
					return true;
				return false;
			}
		}
		protected Boolean IsParentFreeLine {
			get {
				if (Parent == null)
					return false;
				if (Parent is FreeLine)
					return true;
				return false;
			}
		}
		public virtual Boolean ReadCount { get { if (IsEmpty) return false; return true; } }
		public virtual Boolean Openable { get { return false; } }
		protected virtual Boolean IsBankInCrossing { get { return false; } }
		public virtual Boolean IsParallelRaw { get { return false; } }
		public virtual Boolean TrainReading {
			set { }
			get { return false; }
		}
		protected virtual Boolean ReadReverse { get { return false; } }
		public virtual Boolean ReadFromUnderUnder { get { return true; } }
		public virtual Boolean OneCubePakkage { get { return false; } }
		public virtual Boolean IsNotNumberringOutput { get { return false; } }
		public virtual Boolean IsTableLine {
			get { return false; }
		}
		/// <summary>
		/// Table lines always pass, openable items pass only while open, and all others pass.
		/// </summary>
		protected Boolean IsChildOperate {
			get {
				if (IsTableLine)
					return true;
				if (Openable && !Open)
					return false;
				return true;
			}
		}
		protected virtual Boolean IsCrossGetAddPos { get { return false; } }
		public virtual Boolean IsParentLenUse {
			get { return false; }
		}
		public virtual Boolean IsParentOpenUse {
			get { return false; }
		}
		public virtual Boolean IsOutPutEachOK {
			get { return false; }
		}
		public virtual Boolean ViewSettable {
			get { return false; }
		}
	}
}

/*
 * Holds one old-format cube inside an OldLine. It packs its flags into bytes, keeps its length and
 * block count at 1 or more, reads itself from a keyed text stream and draws its cell. Changing Len
 * or Block raises the length/height change event, and the owning OldLine re-raises that event as
 * its own so the layout above it can refresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DropTray.Datas;
using DropTray.Freeze;
using DropTray.Rawser;

namespace DropTray.Raws.OldLines {
	class OldCube : OldRaw {
		/// <summary>
		/// Stored in bit 0x20 of CubeState, apart from the StateFlag bits.
		/// </summary>
		public bool IsRefCube {
			set {
				if (value == true) {
					CubeState |= 0x20;
				} else {
					CubeState = (byte)(CubeState & ~0x20);
				}
			}
			get { return (CubeState & 0x20) > 0; }
		}
		/// <summary>
		/// Stored as value minus one in the low two bits of StateFlag, so it always reads back as 1
		/// to 4. Setting 3 stores 2 and reads 3, setting 6 stores 5 &amp; 3 = 1 and reads 2, and 0
		/// or less reads 1.
		/// </summary>
		public Int32 ViewState {
			set {
				var save = Math.Max(value - 1, 0);
				StateFlag = (Byte)((StateFlag & (~0x03)) | (save & 3));
			}
			get { return (StateFlag & 3) + 1; }
		}
		public Boolean IsCrossCube {
			set {
				if (value) {
					StateFlag |= 0x02;
				} else {
					StateFlag = (Byte)(StateFlag & ~0x02);
				}
			}
			get { return (StateFlag & 0x02) > 1; }
		}
		/// <summary>
		/// Another name for Len, so it gets the same clamp and change event.
		/// </summary>
		public Int32 Frame { set { Len = value; } get { return Len; } }
		private Int32 block = 1;
		public Int32 Block {
			set {
				if (value < 1)
					block = 1;
				else
					block = value;
				LenHeightChange(this);
			}
			get { return block; }
		}
		protected Byte CubeState = 0;
		private Int32 len = 2;
		public override Int32 Len {
			set {
				if (value < 1)
					value = 1;
				len = value;
				LenHeightChange(this);
			}
			get { return len; }
		}
		protected DropTray.Datas.SourceData source = null;
		public override SourceData ThisSource {
			get { return source; }
			set { source = value; }
		}
		public OldCube(OldLine ln) {
			oParent = ln;
		}
		public OldCube(bool empty, OldLine ln) {
			oParent = ln;
		}
		public void StateMenusAdd(ContextMenuStrip cms) {
			var on = new ToolStripMenuItem("アクティブ");
			if (Active)
				on.Text = "非アクティブ";
			on.Click += (s, e) => {
				Active = !Active;
				IceForm.Free.Invalidate();
			};
			var read = new ToolStripMenuItem("状態");
			read.DropDownItems.AddRange(new ToolStripItem[] { on });
			cms.Items.Add(read);
		}
		public override void ContentDraw(Graphics g, Rectangle map, Size sp) {
			if (map.IntersectsWith(ContRect)) {
				OldCCDraw.CloneCube(g, ContRect, ViewState, "other");
				Content_SubDraw(g);
			}
		}
		public void TopOnDraw(Graphics g, Rectangle map) {
			if (map.IntersectsWith(ContRect)) {
				OldCCDraw.TopCube(g, ContRect, ViewState, ReadCount);
				Content_SubDraw(g);
			}
		}
		/// <summary>
		/// Draws in layers: the active fill, then the selection tint, then the source image if one
		/// is set.
		/// </summary>
		protected void Content_SubDraw(Graphics g) {
			if (Active)
				CCDraw.ActiveFill(g, ContRect);
			if (Selected) {
				var brush = new SolidBrush(CCDraw.SelectedColor);
				g.FillRectangle(brush, ContRect);
			}
			if (ThisSource != null)
				ThisSource.CubeDraw(g, ContRect);
		}
		/// <summary>
		/// Reads key lines until CubeEnd------ or the end of the stream, with each key's value on
		/// the next line; int.Parse throws on a non-number. Len is written to its backing field
		/// here, so the clamp and change event of the Len setter do not run while loading.
		/// </summary>
		public OldCube(StreamReader sr, string path, OldLine ln) {
			oParent = ln;
			for (var work = sr.ReadLine(); work != null; work = sr.ReadLine()) {
				if (work == "Block") {
					work = sr.ReadLine();
					Block = int.Parse(work);
				}
				if (work == "Len") {
					work = sr.ReadLine();
					len = int.Parse(work);
				}
				if (work == "CubeEnd------") {
					break;
				}
			}
		}
	}
}

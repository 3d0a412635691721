/*
 * Defines the liner used in the right-hand arrangement. It carries flags for selection and moving
 * plus a grid point, and it creates BrCubeRecter cubes. When it has no cubes it draws one shared
 * ghost cube, shown only as a gray outline, so that an empty liner still shows a slot.
 * BrCubeRecter keeps a number and a block count of at least one, and draws the number only when
 * the draw option asks for it.
 */
using System.Collections.Generic;
using System.Drawing;
using WinForms = System.Windows.Forms;

namespace Cooperate.BR {
	class CubeLinerBR : MyRoot.CubeLiner {
		internal bool Selected;
		internal bool Moving;
		internal int PointX;
		internal int PointY;
		internal override MyRoot.CubeRecter CubeCreate() {
			var re = new BrCubeRecter();
			Cubes.Add(re);
			return re;
		}
		internal void AllPaintSelect(
			Graphics g,
			MyRoot.DcOption dcHead,
			MyRoot.DcOption dcCube) {
			// These assignments change the caller's option objects, so the flags stay on them
			// after the call.
			dcHead.IsBlueBord   = true;
			dcHead.IsSelected   = Selected;
			dcHead.IsMovePale   = Moving;
			dcCube.IsNumDraw    = true;
			Head.ContDraw(g, dcHead);
			// Because IsNumDraw was set above, every real cube draws its number; the ghost cube
			// draws no content at all.
			foreach (var cu in CubesOrGhost()) {
				cu.ContDraw(g, dcCube);
			}
		}
		internal void SetPoint(int x, int y) {
			PointX = x;
			PointY = y;
		}
		internal List<MyRoot.RootRecterV> CubesOrGhost() {
			// When the liner has cubes, this returns the liner's own Cubes list rather than a
			// copy. When it has none, it returns a new one-item list that holds the shared ghost.
			if (Cubes.Count == 0) {
				return new List<MyRoot.RootRecterV>() {ghost};
			}
			else {
				return Cubes;
			}
		}
		GhostCube ghost   = new GhostCube();
		/// <summary>
		/// The content drawing is left empty and the border is a gray rectangle, so the ghost shows
		/// only an outline.
		/// </summary>
		class GhostCube : BrCubeRecter {
			internal override void ContDraw_Core(
				Graphics g,
				MyRoot.DcOption dc,
				Rectangle rect) {}
			internal override void ContDraw_Bord(
				Graphics g,
				MyRoot.DcOption dc,
				Rectangle rect) {
				g.DrawRectangle(
					DalnoBex.DrawTool.PreGrayPen,
					rect);
			}
		}
	}
	/// <summary>
	/// キューブそのもののデータ
	/// </summary>
	class BrCubeRecter : MyRoot.CubeRecter {
		internal int MyNumber   {get; set;}
		private int block  = 1;
		internal int MyBlock {
			get {return block;}
			// Values below 1 are stored as 1: setting 0 or -3 leaves MyBlock at 1.
			set {
				block = value;
				if (block < 1) {block = 1;}
			}
		}
		
		internal override void ContDraw_Core(
			Graphics g,
			MyRoot.DcOption dc,
			Rectangle rect) {
			// Without IsNumDraw the cube draws no content of its own here.
			if (dc.IsNumDraw) {
				g.DrawString(
					MyNumber.ToString()  ,
					DalnoBex.DrawTool.Font10,
					DalnoBex.DrawTool.BlackBrush ,
					rect
					);
			}
		}
	}
}

/*
 * Holds the eight sections of one control and wires them to a core in two passes.
 */
namespace Cooperate.SSR {
	internal class SsUnit {

		internal ReloadSection Rel { get; } = new ReloadSection();
		internal LayoutSection Lay { get; } = new LayoutSection();
		internal PaintSection Pnt { get; } = new PaintSection();
		internal ClickSection Clc { get; } = new ClickSection();
		internal PointSection Poi { get; } = new PointSection();
		internal RightSection Rit { get; } = new RightSection();
		internal ViewSection Viw { get; } =new ViewSection();
		internal CipeSection Cip { get; } = new CipeSection();

		internal void SetPrepare(SsCore C) {
			SsSection[] tt = new SsSection[] { Lay, Pnt, Rel, Clc, Poi, Rit, Viw,Cip };
			foreach(var s in tt) {
				s.DataSet(C.Data, C.Local, C.Unit);
			}
			// This pass starts only after every section holds its references, so each Prepare can
			// reach the other sections through the unit already wired. Prepare runs in array
			// order, from Lay to Cip.
			foreach(var s in tt) {
				s.Prepare();
			}
		}



	}
}

/*
 * Extends CompoLine with a cube height of 20; its reference line is the parent LineTray's top
 * line, and it throws for any other parent.
 */
using System;
using System.Windows.Forms;
using DropTray.Datas;
using DropTray.Raws.Joint;
using DropTray.Raws.Test;

namespace DropTray.Raws.Test {
	class CompoLine_Cubes : CompoLine {
		private NewLine RefLine { get { var rt = Parent as LineTray; if (rt != null) return rt.TopLine; throw new Exception(); } }
		public CompoLine_Cubes(RawBar rw)
			: base(rw) {
			CubeH = 20;
		}
	}
}

/*
 * Works as a row-style joint that accepts only NewLine children and starts with one; its first
 * child is TopLine and sets the tray's Len. Its compo is a CompoLine_Cubes made on first use. Its
 * top menu toggles the open state, appends a NewLine at the bottom and adds the source items.
 */
using System.Windows.Forms;
using ImageConvert.PalletRuns;
using DropTray.Act;
using IceDatas;
using DropTray.Raws.Joint;
using DropTray.Datas;
using DropTray.Files;
using DropTray.Rawser;
using DropTray.Freeze;

namespace DropTray.Raws.Test {
	class LineTray : JointRaw_Row {
		public DropTray.Raws.Joint.NewLine TopLine { get { return JoinRaws[0] as DropTray.Raws.Joint.NewLine; } }
		public override bool IsParallelRaw { get { return true; } }
		public override int Len { get { return TopLine.Len; } set { } }
		public override string TopName { get { return "   Lines"; } }
		protected override bool RawCheck(RawBar rw) {
			// Requires an exact type match, so subclasses of NewLine are refused.
			if (rw.GetType() == typeof(NewLine))
				return true;
			return false;
		}
		public LineTray() {
			AddJoinn(new NewLine());
		}
		public override CompoLine Compo {
			get {
				if (compo == null)
					compo = new CompoLine_Cubes(this);
				return compo;
			}
		}
		public override void TopMenusAdd(ContextMenuStrip cms) {
			var oan = new ToolStripMenuItem("オープン");
			if (Open)
				oan.Text = "クローズ";
			cms.Items.Add(oan);
			oan.Click += (a, b) => { Open = !Open; };
			cms.Items.Add(new ToolStripSeparator());
			var search = new ToolStripMenuItem("ライン追加");
			cms.Items.Add(search);
			search.Click += (s, e) => {
				ActRigger.AddBottom(this, new NewLine());
			};
			cms.Items.Add(new ToolStripSeparator());
			MenuRS.Source(cms, this, false);
		}
	}
}

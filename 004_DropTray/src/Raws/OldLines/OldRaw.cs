/*
 * Serves as the base for the old-format items: it keeps a parent link and a view setting that
 * starts as ViewParams.Default, and its data collection adds nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DropTray.Freeze;
using DropTray.Rawser;
using IceDatas;
using DropTray.Datas;

namespace DropTray.Raws.OldLines {
	abstract class OldRaw : RawBar {
		public OldRaw oParent = null;
		private ViewParams view = ViewParams.Default;
		public virtual Boolean IsParallel { get { return false; } }
		public virtual void SetData(IceImage ly) { }
		public override void DataCollect(int i, int row, List<IceData> Bank, IceImage Data, CollectMode mode) { }
		public override ViewParams ViewSet {
			get { return view; }
			set { view = value; }
		}
	}
}

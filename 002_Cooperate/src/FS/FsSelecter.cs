/*
 * Tracks the clicked tile, marks it as the only active one, and opens its file on double click.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Cooperate.FS {
	internal class FsSelecter {
		private OneFile ActiveFile;
		private FileStockControl Fs;
		private FsData Data;

		internal FsSelecter(FileStockControl fs) {
			Fs = fs;
			Data = fs.Data;
		}

		internal void Click(OneFile target) {
			ActiveFile = target;
			ActiveOn(target);
			Fs.State(target.Path);
		}

		internal void ActiveOn(OneFile target) {
			foreach(var o in Data.List) {
				o.On = o == target;
				o.Refresh();
			}
		}

		internal void DoubleClick() {
			// Uses the tile from the preceding Click. GetAruPath returns a path only if the file
			// existed when that tile's Path was set.
			var k = ActiveFile;
			if(k == null) return;
			var str = k.GetAruPath();
			if(str != null) {
				SourcePageForm.ThisShow( str);
			}
			else {
				Fs.State("起動エラー");
			}
		}
	}
}

/*
 * Creates tiles and places them in a grid of fixed 80 by 100 tiles inside the control's area above
 * its status label, inset by margin. Tiles fill each row from left to right, and each new row
 * starts one tile height plus space lower.
 */
using System.Collections.Generic;

using static DalnoBex.DrawTool;

using System.Drawing;

using Point = System.Drawing.Point;

using DalnoBex;
using System.Windows.Forms;

namespace Cooperate.FS {
	internal class FsSetter {
		private static readonly int margin = 12;
		private static readonly int space = 8;
		private static Size oneSize = new Size(80, 100);

		private FileStockControl Fs;
		private FsData Data;

		internal FsSetter(FileStockControl fs) {
			Fs = fs;
			Data = fs.Data;
		}

		internal void AddFileData(string path) {
			var dat = new OneFile(path);
			Data.List.Add(dat);

			dat.Parent = Fs;
			dat.Click += Fs.Data_Click;
			dat.DoubleClick += Fs.Data_DoubleClick;
		}

		internal void LayoutList() {

			GetParams(out int X, out int Y, out int W, out int H, margin);

			var xPoints = GetXPoints(X, W);
			var sx = oneSize.Height + space;

			int xId = 0;
			for(int i = 0; i < Data.List.Count; i++) {
				var ee = Data.List[i];
				ee.Size = oneSize;
				ee.Left = xPoints[xId];
				ee.Top = Y;

				xId++;
				if(xPoints.Count - 1 < xId) {
					xId = 0;
					Y += sx;
				}
			}
		}
		private void GetParams(out int X, out int Y, out int W, out int H, int margin) {
			var contSize = Fs.GetContSize();
			int x = 0;
			int y = 0;
			int wid = contSize.Width;
			int hgt = contSize.Height;
			x += margin;
			y += margin;
			wid -= margin * 2;
			hgt -= margin * 2;
			X = x;
			Y = y;
			W = wid;
			H = hgt;
		}
		private List<int> GetXPoints(int start, int W) {
			var re = new List<int>(){ start };
			// A column is added only while its slot plus trailing space ends at or before max. At
			// width 371, W is 347 and max is 365, giving columns at 12, 100, 188 and 276. The next
			// slot would end at 452. The first column is always kept.
			int max = start + W + (margin / 2);
			var da = oneSize.Width + space;
			if(0 < da) {
				while(true) {
					start += da;
					var end = start + da;
					if(max < end) break;
					re.Add(start);
				}
			}
			return re;
		}

		internal int GetFirstParentSize() {
			// This gives 371, for which max is 365, just above the 364 where the fourth slot ends,
			// so four columns fit.
			return (margin * 2) + (oneSize.Width * 4) + (space * 3) + 3;
		}


	}
}

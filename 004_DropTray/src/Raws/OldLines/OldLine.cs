/*
 * Represents an old-format line that owns an ordered list of OldCube items, sums their lengths
 * into its own Len and lays them out one after another along the frame axis. Each added cube's
 * change event is re-raised as the line's own. The stream constructor builds cubes from the same
 * text format and shows load progress in the form's state label.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ImageConvert.PalletRuns;
using DropTray.Act;
using DropTray.Datas;
using DropTray.Files;
using DropTray.Rawser;

namespace DropTray.Raws.OldLines {
	class OldLine : OldRaw {
		private List<OldCube> cubes = new List<OldCube>();
		public OldLine() {
			for (var i = 0; i < 5; i++)
				CubeAdd(new OldCube(this));
		}
		/// <summary>
		/// Appends the cube, links its change event to the line's event, then raises the line's
		/// event once so the new length is seen.
		/// </summary>
		public void CubeAdd(OldCube cb) {
			Cubes.Insert(Cubes.Count, cb);
			cb.LenHeightChanged += (a, b) => { LenHeightChange(this); };
			LenHeightChange(this);
		}
		public OldLine(StreamReader sr, string path) {
			IceForm.State.Text = "ラインロード";
			IceForm.State.Refresh();
			for (var work = sr.ReadLine(); work != null; work = sr.ReadLine()) {
				if (work == "Name") {
					work = sr.ReadLine();
					Name = work;
				}
				if (work == "Cube------") {
					IceForm.State.Text += "■";
					IceForm.State.Refresh();
					var cube = new OldCube(sr, path, this);
					CubeAdd(cube);
				}
				if (work == "Position---") {
					Pos = SaveLoad.Position_Read(sr);
				}
				if (work == "OutPut---") {
					OutData = new OutPutData(sr, path);
				}
				if (work == "LineEnd------") {
					break;
				}
			}
		}
		public List<OldCube> Cubes { get { return cubes; } }
		/// <summary>
		/// Sum of the cube lengths; assigning a value does nothing. Five default cubes of length 2
		/// give 10.
		/// </summary>
		public override int Len {
			set { }
			get {
				var work = 0;
				foreach (var cb in Cubes) {
					work += cb.Len;
				}
				return work;

			}
		}
		/// <summary>
		/// Each cube starts where the previous one ends: starting from frame 0 with lengths 2 and
		/// 3, the cubes begin at 0 and 2.
		/// </summary>
		public override void ContenterSet(PointF draw, Size hole, Size sp, PointF zoom, int frame) {
			base.ContenterSet(draw, hole, sp, zoom, frame);
			var wk = frame;
			foreach (var cb in Cubes) {
				cb.ContenterSet(draw, hole, sp, zoom, wk);
				wk += cb.Len;
			}
		}
		public override void ContentDraw(Graphics g, Rectangle map, Size sp) {
			ContentDraw(g, map, sp, true, false);
		}
		/// <summary>
		/// The red border and the cubes are drawn only when the visible map meets the line; top
		/// picks TopOnDraw over ContentDraw for every cube.
		/// </summary>
		public void ContentDraw(Graphics g, Rectangle map, Size sp, Boolean border, Boolean top) {
			if (map.IntersectsWith(ContRect)) {
				var work = ContRect;
				work.Inflate(sp);
				g.DrawRectangle(new Pen(Color.FromArgb(160, Color.Red)), work);
				foreach (var cb in Cubes) {
					if (top) {
						cb.TopOnDraw(g, map);
					} else {
						cb.ContentDraw(g, map, sp);
					}
				}
			}
		}
		public override List<RawBar> GetAllRaws() {
			var answer = new List<RawBar>();
			foreach (var cb in Cubes) {
				answer.Add(cb);
			}
			return answer;
		}
	}
}

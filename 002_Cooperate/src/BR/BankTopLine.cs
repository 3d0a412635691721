/*
 * Defines the top row of the bank arrangement: a CubeLiner whose cubes are BrCubeRecter and whose
 * header is a fixed "Main" header with no core. The header fills its rectangle with a mark brush
 * before the base header drawing.
 */
using System.Drawing;

namespace Cooperate.BR {
	/// <summary>
	/// Bank並べの一番上のCubeの列
	/// </summary>
	class BrTopLine : MyRoot.CubeLiner {
		protected override void HeadCreate() {
			Head = new BrTopHead();
		}
		internal override MyRoot.CubeRecter CubeCreate() {
			var re = new BrCubeRecter();
			Cubes.Add(re);
			return re;
		}
	}
	/// <summary>
	/// 最初の列のヘッダー
	/// </summary>
	class BrTopHead : MyRoot.RootHeader {
		/// <summary>
		/// The getter always gives null and the setter discards the value, so this header never
		/// carries a core or a bank.
		/// </summary>
		internal override MyRoot.HeadCore ThisCore {
			get {return null;}
			set {}
		}
		internal override string ThisText {get {return "Main";}}
		internal override void ContDraw_Core(
			Graphics g, MyRoot.DcOption dc, Rectangle rect) {
			// The fill comes before the base drawing, so the base header content is painted over
			// the mark colour.
			g.FillRectangle(
				DalnoBex.DrawToolS.FMarkB, rect);
			base.ContDraw_Core(g, dc, rect);
		}
	}
}

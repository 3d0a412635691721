/*
 * Keeps one header rectangle and a list of cube rectangles, and hit-tests points against them.
 */
using System;
using System.Linq;
using Root = Cooperate.MyRoot.RootRecterV;

using IceDatas;

using System.Drawing;

namespace Cooperate.MyRoot {
	//	バンクブレッターのリスト
	internal class CubeLiner : RootLiner {

		internal CubeLiner() {
			HeadCreate();
		}

		protected override void HeadCreate() {

			Head = new HeadRecter();
		}

		internal override CubeRecter CubeCreate() {

			var cu = new CubeRecter();
			Cubes.Add(cu);
			return cu;
		}

		/// <summary>
		/// The header is checked first, then the cubes in the order they were added. Returns null
		/// when none contains the point.
		/// </summary>
		internal Root ContainRect(Point mouse) {
			if(Head.Rect.Contains(mouse)) {
				return Head;
			}
			foreach(var bl in Cubes) {
				if(bl.Rect.Contains(mouse)) {
					return bl;
				}
			}
			return null;
		}


	}
}

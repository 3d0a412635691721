/*
 * Rectangle that carries one IceImage, set and read through SetImage and GetImage.
 */
using Root = Cooperate.MyRoot.RootRecterV;

using IceDatas;

namespace Cooperate.MyRoot {
	internal class CubeRecter : RootRecterV {

		internal void SetImage(IceImage ib) {
			myImage = ib;
		}

		internal IceImage GetImage() {
			return myImage;
		}
		private IceImage myImage;
	}
}

/*
 * Header rectangle with fixed text, whose core starts as a new BankHeadCore and can be replaced.
 */
using Root = Cooperate.MyRoot.RootRecterV;

namespace Cooperate.MyRoot {
	internal class HeadRecter : RootHeader {

		internal override HeadCore ThisCore {
			get {
				return core;
			}
			set {
				core = value;
			}
		}

		internal override string ThisText {
			get {
				return "Head";
			}
		}

		private HeadCore core = new BankHeadCore();

	}
}

/*
 * Owns one control's data, working state and sections; CorePrepare wires every section to them and
 * runs each section's Prepare.
 */
using System.Windows.Forms;

using DalnoBex;
using BankLoad = ImageConvert.BankLoad.BankLoader;
using ImageCD;

namespace Cooperate.SSR {
	internal class SsCore {

		internal SsData Data { get; set; } = new SsData();
		internal SsLocal Local { get; } = new SsLocal();
		internal SsUnit Unit { get; } = new SsUnit();

		internal void CorePrepare(UserControl c) {
			Unit.SetPrepare(this);
			TestSampleLoad();
		}


		private void TestSampleLoad() {
		}




	}
}

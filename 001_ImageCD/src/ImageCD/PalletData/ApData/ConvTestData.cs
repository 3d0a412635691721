/*
 * Reads nothing: EachRead ignores every entry, so instances carry no state.
 */
using System.IO;

namespace ImageCD.PalletData.ApData {
	public class ConvTestData:ApDataPrime {
		protected override void EachRead( string st,TextReader sr ) {
			
		}
	}
}

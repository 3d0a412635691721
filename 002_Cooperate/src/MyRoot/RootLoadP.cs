/*
 * Parses a file with PsdTryLoader.Start and builds either an IceBank from its layers or a
 * CipeBankPS. A failed parse returns null, and the header out value is then null as well.
 */
using System;
using System.Text;

using IceDatas;

using BankLoad = ImageConvert.BankLoad.BankLoader;

namespace Cooperate.MyRoot {
	internal static class RootLoadP {
		internal static IceBank CreateBank(string path) {
			return CreateBank(path, out var hd);
		}
		internal static IceBank CreateBank(string path, out PsdConvert.PsdHeader header) {
			var pd = PsdConvert.PsdTryLoader.Start(path);
			if(pd == null) {
				header = null;
				return null;
			}
			var bank = BankLoad.MirrorLoad(pd.Layers);
			header = pd.Header;
			return bank;
		}

		internal static ImageCD.CipeBankPS CreateCipe(string path) {
			var pd = PsdConvert.PsdTryLoader.Start(path);
			if(pd == null) {
				return null;
			}
			var cip = ImageCD.Psd_O_Cipe.Convert(pd);
			return cip;
		}
	}
}

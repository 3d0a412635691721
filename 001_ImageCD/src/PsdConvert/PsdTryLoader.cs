/*
 * Loads a PSD from a path, returning null for a missing file, for an extension other than .psd in
 * any letter case, or for a load that reports an error. CatchError decides whether loading
 * continues after a problem: in ErrorSkip mode it returns false at once, and otherwise an
 * OK/Cancel box asks the user and OK returns true.
 */
using System.IO;
using System.Windows.Forms;

namespace PsdConvert {
    public static class PsdTryLoader {
        public static PsdData Start(string path) {
            if (!File.Exists(path)) {
                return null;
            }

            if (Path.GetExtension(path).ToLowerInvariant()!=".psd") {
                return null;
            }

            var psd = new PsdData(path, PsdLoadMode.ErrorSkip);

            if (psd.IsError){
                return null;
            }

            return psd;
        }
        
        internal static bool CatchError(string mes,PsdLoadMode mode) {
            if (mode==PsdLoadMode.ErrorSkip) { return false; }
            return CatchError_Show(mes);
        }
        private static bool CatchError_Show(string mes) {
            var tx = "PSD読み込み";
            if (MessageBox.Show(mes, tx, MessageBoxButtons.OKCancel) == DialogResult.OK) {
                return true;
            }
            return false;
        }
    }
}

/*
 * Removes from a bank tree every entry named "omit" or flagged as clipping, and descends into the
 * banks that are kept.
 */
using System;
using System.Collections.Generic;

namespace ImageCD {
    public static class CipeVanish {
        public static void OmitAndClip(CipeBank bank) {
            Func<CipeData, bool> cond = data => {
                if (data.Name == "omit") { return true; }
                if (data.Flag.GetClip()) { return true; }
                return false;
            };
            CondVanish(bank, cond);
        }
        private static void CondVanish(CipeBank bank,Func<CipeData,bool>cond) {

            var dts = bank.Datas;
            // Walks backwards so that removing an entry does not shift the ones still to be
            // checked. A removed bank is dropped with all its children, which are never visited.
            for (int c = dts.Count - 1; c >= 0; c--) {
                var data = dts[c];
                if (cond.Invoke(data)) {
                    dts.Remove(data);
                }else if(data is CipeBank) {
                    CondVanish(data as CipeBank, cond);
                }
            }
        }



        private static void TryConversion(CipeBank bank,List<CipeData>ds) {
            if (ds.Count== bank.Datas.Count) {
                bank.Datas = ds;
            }
        }
    }
}

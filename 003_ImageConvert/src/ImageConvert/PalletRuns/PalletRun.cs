/*
 * Entry point that turns an IceImage into an IceKeeping under a PalletInfo and pallet. Images that
 * are not banks, and calls with neither a pallet nor an add code, get a plain composite. An add
 * code takes precedence and goes to FilterRun. Otherwise the final pattern's "o" flag chooses the
 * old or the new core conversion.
 */
using System;
using System.Linq;
using DalnoBex;
using GeneralR;
using ImageCD;
using ImageCD.PalletData;
using IceDatas;

namespace ImageConvert.PalletRuns
{
    public static class PalletRun
    {

        public static IceKeeping Run(IceImage data, PalletInfo info, PalletPrime pallet)
        {
            string addCode = info.AddCode;
            var pattern = info.FinalPattern(pallet);
            var bank = data as IceBank;
            // && binds tighter than ||, so this reads as "no bank, or no pallet and no add code".
            if(bank == null || pallet == null && addCode == null)
            {
                return Run_TrueComposit(data);
            }
            return Assign(bank, addCode, pattern, pallet);
        }

        private static IceKeeping Assign(IceBank bank, string addCode, string pattern, PalletPrime pd)
        {
            if (addCode != null)
            {
                return FilterRun.Throw(bank, addCode);
            }
            if (bank != null && pd != null)
            {
                return Run_Normal(pd, bank, pattern);
            }
            // Reached only with no add code and no pallet, a case Run already sends to the true
            // composite.
            throw new Exception();
        }

        private static IceKeeping Run_Normal (PalletPrime pd, IceBank bank, 
            string pattern)
        {
            IceKeeping ret;
            // Substring test, so any pattern containing "o", such as "xo", selects the old core.
            if (FlagCheck(pattern, "o"))
            {
                ret = Run_Core_Old.GetChange(pd, bank, pattern);
            }
            else
            {
                ret = Run_Core_New.GetChange(pd, bank, pattern);
            }
            return ret;
        }

        internal static IceKeeping Run_TrueComposit(IceImage data)
        {
            // The composite flag is set on the image before it is converted to a keeping.
            data.SetComposit(true);
            return data.ToKeep();
        }

        /// <summary>
        /// A null string counts as not containing the flag.
        /// </summary>
        internal static bool FlagCheck(string st, string flag)
        {
            if (st == null)
            {
                return false;
            }
            else if (st.Contains(flag))
            {
                return true;
            }
            return false;
        }
    }
}

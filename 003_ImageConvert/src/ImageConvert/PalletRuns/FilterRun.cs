/*
 * Turns a filter code into a composite of an IceBank. Throw sends the five codes of ModernGroup to
 * Run_Filter and every other code to a plain true composite. Run_Filter picks a set of packed
 * colour ints, made of black, the base border colours and/or the extra border colours, together
 * with a flag, and passes both to BankComposit.FilterComposit2. Run_Filter_Assign_Old builds the
 * same choices as Color lists from Old_Data for FilterComposit, and falls back to the true
 * composite for unknown codes instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using IceDatas;
using DalnoBex;

namespace ImageConvert.PalletRuns
{
    internal static class FilterRun
    {

        /// <summary>
        /// Codes such as HairTest, TopComposit or PaletteReverse are not in ModernGroup, so they
        /// get the unfiltered true composite.
        /// </summary>
        internal static IceKeeping Throw(IceBank bank, string code)
        {
            if (ModernGroup.Contains(code))
            {
                return Run_Filter(bank, code);
            }
            return PalletRun.Run_TrueComposit(bank);
        }

        internal static IceKeeping Run_Filter(IceBank bank, string code)
        {
            List<int> colors = new List<int>();
            // The flag is false only for the two "Not" codes, which are also the only ones that
            // leave black out of the set.
            bool flag = true;
            if (code == PalletFilterCode.BlackOnly)
            {
                colors.Add(ColorBit.ToColorInt(0, 0, 0));
            }
            else if (code == PalletFilterCode.BlackAndBorders)
            {
                colors.Add(ColorBit.ToColorInt(0, 0, 0));
                colors.AddRange(Run_Data.Border_Base());
            }
            else if (code == PalletFilterCode.NotBorders)
            {
                flag = false;
                colors.AddRange(Run_Data.Border_Base());
            }
            else if (code == PalletFilterCode.BlackAndBordersPlus)
            {
                colors.Add(ColorBit.ToColorInt(0, 0, 0));
                colors.AddRange(Run_Data.Border_Base());
                colors.AddRange(Run_Data.Border_Plus());
            }
            else if (code == PalletFilterCode.NotBordersPlus)
            {
                flag = false;
                colors.AddRange(Run_Data.Border_Base());
                colors.AddRange(Run_Data.Border_Plus());
            }
            else
            {
                // Through Throw this branch is not reached, since only the five ModernGroup codes
                // get here; a direct call with any other code throws.
                throw new Exception();
            }
            // For the Plus variants the set holds black plus 4 base and 6 extra colours, 11 in
            // all.
            return BankComposit.FilterComposit2(new HashSet<int>(colors), bank, flag);
        }

        /// <summary>
        /// A new set is built on every access.
        /// </summary>
        private static HashSet<string> ModernGroup
        {
            get
            {
                return new HashSet<string>
                {
                    PalletFilterCode.BlackOnly,
                    PalletFilterCode.BlackAndBorders,
                    PalletFilterCode.NotBorders,
                    PalletFilterCode.BlackAndBordersPlus,
                    PalletFilterCode.NotBordersPlus
                };
            }
        }
        /// <summary>
        /// Holds only HairTest; Throw does not consult it, so HairTest takes the true-composite
        /// path.
        /// </summary>
        private static HashSet<string> NextGroup
        {
            get
            {
                return new HashSet<string>
                {
                    PalletFilterCode.HairTest
                };
            }
        }

        /// <summary>
        /// Mirrors Run_Filter with Color values and Old_Data lists, but any unmatched code,
        /// including null, returns the true composite.
        /// </summary>
        internal static IceKeeping Run_Filter_Assign_Old(IceBank bank, string code)
        {
            List<Color> colors = new List<Color>();
            bool flag = true;
            if (code == PalletFilterCode.BlackOnly)
            {
                colors.Add(Color.FromArgb(0, 0, 0));
            }
            else if (code == PalletFilterCode.BlackAndBorders)
            {
                colors.Add(Color.FromArgb(0, 0, 0));
                colors.AddRange(Old_Data.BorderCheckList());
            }
            else if (code == PalletFilterCode.NotBorders)
            {
                flag = false;
                colors.AddRange(Old_Data.BorderCheckList());
            }
            else if (code == PalletFilterCode.BlackAndBordersPlus)
            {
                colors.Add(Color.FromArgb(0, 0, 0));
                colors.AddRange(Old_Data.BorderCheckList());
                colors.AddRange(Old_Data.BorderCheckList_Plus());
            }
            else if (code == PalletFilterCode.NotBordersPlus)
            {
                flag = false;
                colors.AddRange(Old_Data.BorderCheckList());
                colors.AddRange(Old_Data.BorderCheckList_Plus());
            }
            else
            {
                return PalletRun.Run_TrueComposit(bank);
            }
            return BankComposit.FilterComposit(colors, bank, flag);
        }

    }
}

/*
 * Holds the three optional pallet settings, with null meaning unset, and PalletFilterCode provides
 * the filter code strings and two cached lists of them. Override layers one PalletInfo over
 * another: a non-null field replaces the current one, and the NothingWord sentinel clears it to
 * null. FinalPattern merges the pattern with the default flag of a PalletName's Apnd, where slash
 * and plus markers decide whether the default is dropped, prepended or replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalnoBex;
using ImageCD.PalletData;
using Utility.Forms;

namespace ImageConvert.PalletRuns
{
    public struct PalletInfo
    {
        public string PalletName;
        public string AddCode;
        public string Pattern;

        /// <summary>
        /// Falls back step by step: it returns the own pattern when data is not a PalletName or has
        /// no default flag, the default when the own pattern is null, and otherwise the merge of
        /// the two.
        /// </summary>
        public string FinalPattern(PalletPrime data)
        {
            string out_ptn = Pattern;
            var name = (data as PalletName);
            if (name == null) return out_ptn;
            string def = name.Apnd.DefaultFlag;
            if (def == null) return out_ptn;
            if (out_ptn == null) return def;
            return PatternCompo(def, out_ptn);
        }

        /// <summary>
        /// Rules in order: a "/" in the own pattern drops the default and strips only the slashes
        /// ("/ab" gives "ab"). Otherwise a "+" in either string joins default and own and strips
        /// the pluses ("x+" and "o" give "xo"). Otherwise the own pattern replaces the default.
        /// </summary>
        private static string PatternCompo(string defo, string myptn)
        {
            if (defo == null || myptn == null)
            {
                throw new Exception();
            }
            if (myptn.Contains("/"))
            {
                myptn = myptn.Replace("/", "");
                return myptn;
            }
            else if (defo.Contains("+") || myptn.Contains("+"))
            {
                string str = defo + myptn;
                str = str.Replace("+", "");
                return str;
            }
            else
            {
                return myptn;
            }
        }

        /// <summary>
        /// PalletInfo is a struct, so the changes land in the variable Override is called on, not
        /// in any copy made earlier.
        /// </summary>
        public void Override(PalletInfo dog)
        {
            if (dog.PalletName != null)
            {
                // NothingWord is how an overriding value clears a field, since null already means
                // "leave unchanged".
                if (dog.PalletName == PalletSettingForm.NothingWord)
                {
                    this.PalletName = null;
                }
                else
                {
                    this.PalletName = dog.PalletName;
                }
            }
            if (dog.AddCode != null)
            {
                if (dog.AddCode == PalletSettingForm.NothingWord)
                {
                    this.AddCode = null;
                }
                else
                {
                    this.AddCode = dog.AddCode;
                }
            }
            if (dog.Pattern != null)
            {
                if (dog.Pattern == PalletSettingForm.NothingWord)
                {
                    this.Pattern = null;
                }
                else
                {
                    this.Pattern = dog.Pattern;
                }
            }
        }

        /// <summary>
        /// Uses ordinal string equality, with two nulls counting as a match.
        /// </summary>
        public bool IsDataMatch(PalletInfo cat)
        {
            if (this.PalletName != cat.PalletName) return false;
            if (this.AddCode != cat.AddCode) return false;
            if (this.Pattern != cat.Pattern) return false;
            return true;
        }
        /// <summary>
        /// True only when all three fields are null.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (this.PalletName != null) return false;
                if (this.AddCode != null) return false;
                if (this.Pattern != null) return false;
                return true;
            }
        }
    }

    public static class PalletFilterCode
    {
        private static List<string> _codeList_Full;
        private static List<string> _codeList_Compact;
        /// <summary>
        /// Built on first access, and after that the same List instance is returned, so any change
        /// a caller makes to it is seen by every later caller.
        /// </summary>
        public static List<string> CodeList_Full
        {
            get
            {
                if (_codeList_Full == null)
                {
                    var ret = new List<string>
                { BlackOnly, BlackAndBorders, NotBorders, BlackAndBordersPlus, NotBordersPlus };
                    _codeList_Full = ret;
                    return ret;
                }
                else
                {
                    return _codeList_Full;
                }
            }
        }
        /// <summary>
        /// Same as the full list without the two Plus codes.
        /// </summary>
        public static List<string> CodeList_Compact
        {
            get
            {
                if (_codeList_Compact == null)
                {
                    var ret = new List<string>
                { BlackOnly, BlackAndBorders, NotBorders };
                    _codeList_Compact = ret;
                    return ret;
                }
                else
                {
                    return _codeList_Compact;
                }
            }
        }
        public static string BlackOnly { get { return "BlackOnly"; } }
        public static string BlackAndBorders { get { return "BlackAndBorders"; } }
        public static string NotBorders { get { return "NotBorders"; } }
        public static string BlackAndBordersPlus { get { return "BlackAndBordersPlus"; } }
        public static string NotBordersPlus { get { return "NotBordersPlus"; } }
        /// <summary>
        /// HairTest, TopCompo and PaletteReverse are in neither list; TopCompo's string value is
        /// "TopComposit".
        /// </summary>
        public static string HairTest { get { return "HairTest"; } }
        public static string TopCompo { get { return "TopComposit"; } }
        public static string PaletteReverse { get { return "PaletteReverse"; } }
    }
}

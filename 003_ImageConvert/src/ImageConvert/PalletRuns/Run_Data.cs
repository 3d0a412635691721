/*
 * Fixed colour tables stored as packed ints from ColorBit.ToColorInt, and helpers that translate
 * colours into indices through a colour-to-index "reacts" table. Every method builds and returns a
 * new collection, so callers may change the results freely. The border and change tables feed the
 * boost, rewrite and filter steps of the pallet runs.
 */
using DalnoBex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;


namespace ImageConvert.PalletRuns
{
    internal static class Run_Data
    {

        /// <summary>
        /// The four base border colours used by the filter codes.
        /// </summary>
        internal static List<int> Border_Base()
        {
            return new List<int>
            {
                ColorBit.ToColorInt(0, 255, 255),
                ColorBit.ToColorInt(0, 0, 255),
                ColorBit.ToColorInt(255, 0, 0),
                ColorBit.ToColorInt(255, 0, 255)
            };
        }

        /// <summary>
        /// Six extra colours added by the Plus filter codes; none repeats a base colour.
        /// </summary>
        internal static List<int> Border_Plus()
        {
            return new List<int>
            {
                ColorBit.ToColorInt(0, 255, 0),
                ColorBit.ToColorInt(0, 200, 0),
                ColorBit.ToColorInt(200, 0, 0),
                ColorBit.ToColorInt(80, 255, 150),
                ColorBit.ToColorInt(255, 150, 80),
                ColorBit.ToColorInt(255, 255, 255)
            };
        }

        /// <summary>
        /// Maps the four base border colours to 1 through 4, plus (255, 255, 0), which appears only
        /// here, to 5; used to build boost border maps.
        /// </summary>
        internal static Dictionary<int, int> GetDic_Border()
        {
            return new Dictionary<int, int>
            {
                {ColorBit.ToColorInt(0, 255, 255), 1 },
                {ColorBit.ToColorInt(0, 0, 255), 2 },
                {ColorBit.ToColorInt(255, 0, 0), 3 },
                {ColorBit.ToColorInt(255, 0, 255), 4 },
                {ColorBit.ToColorInt(255, 255, 0), 5 },
            };
        }

        /// <summary>
        /// Three colours mapped to 1 through 3, used for rewrite maps whose row is outside the
        /// change range.
        /// </summary>
        internal static Dictionary<int, int> GetDic_Chng_Abs()
        {
            Dictionary<int, int> dict = new Dictionary<int, int>
            {
                {ColorBit.ToColorInt(0, 255, 0), 1 },
                {ColorBit.ToColorInt(255, 0, 0), 2 },
                {ColorBit.ToColorInt(0, 0, 255), 3 }
            };
            return dict;
        }

        internal static Dictionary<int, int> CreateDic_ColorInt_Index(ImageCD.PalletData.ColorRowLine[] lines)
        {
            var ret = new Dictionary<int, int>();
            for (int i = 0; i < lines.Length; i++)
            {
                Color tc = lines[i].GetColor(0);
                if (tc.A != 0)
                {
                    int key = ColorBit.ToColorInt(tc);
                    ret[key] = i;
                }
            }
            return ret;
        }

        /// <summary>
        /// Translates colours to indices, dropping any colour not in reacts; several colours
        /// sharing one index yield that index once.
        /// </summary>
        internal static HashSet<int> CreateList_Index(HashSet<int> list, Dictionary<int, int> reacts)
        {
            HashSet<int> ret = new HashSet<int>();
            foreach (var o in list)
            {
                int oNum;
                if (reacts.TryGetValue(o, out oNum))
                {
                    if (!ret.Contains(oNum))
                    {
                        ret.Add(oNum);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Keeps a pair only when both its colours are in reacts: {red to blue} with reacts {red 2,
        /// blue 5} gives {2 to 5}. Two keys that share an index overwrite each other, and the later
        /// one wins.
        /// </summary>
        internal static Dictionary<int, int> CreateDic_IndexChanger(Dictionary<int, int> cDic, 
            Dictionary<int, int> reacts)
        {
            var ret = new Dictionary<int, int>();
            foreach (var key in cDic.Keys)
            {
                var value = cDic[key];
                int oNum, aNum;
                if (reacts.TryGetValue(key, out oNum) && reacts.TryGetValue(value, out aNum))
                {
                    ret[oNum] = aNum;
                }
            }
            return ret;
        }



    }
}

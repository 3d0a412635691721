/*
 * Splits and joins text: comma splitting that treats null as empty, joining collection items or
 * dictionary pairs, and substring tests that return false for null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalnoBex
{
    public static class MyText
    {
        public static string[] SplitJoin(string st) => SplitJoin(st, ',');

        public static string[] SplitJoin(string st, char c)
        {
            if (st == null) st = "";
            return st.Split(c);
        }

        // 即戦力

        public static string CommonJoin<T>(T tank) where T : System.Collections.ICollection => CommonJoin(tank, ",");

        public static string CommonJoin<T>(this T tank, string interval) where T : System.Collections.ICollection
        {
            List<string> alls = new List<string>();
            foreach (var v in tank)
            {
                // A null element throws here, because ToString is called on it.
                alls.Add(v.ToString());
            }
            return string.Join(interval, alls);
        }

        public static string DicJoin<T>(T dic) where T : System.Collections.IDictionary
        {
            List<string> alls = new List<string>();
            foreach (var v in dic.Keys)
            {
                // Each pair is written as [ key>value ], so {a:1, b:2} gives [ a>1 ],[ b>2 ] in
                // the dictionary's key order.
                alls.Add($"[ {v}>{dic[v]} ]");
            }
            return string.Join(",", alls);
        }

        public static bool FlagCheck(string st, char flag)
        {
            if (st == null) return false;

            if (st.Contains(flag)) return true;
            return false;
        }

        public static bool CodeCheck(string st, string flag)
        {
            if (st == null) return false;

            // An empty flag is contained in every non-null string, so it returns true.
            if (st.Contains(flag)) return true;
            return false;
        }

    }
}

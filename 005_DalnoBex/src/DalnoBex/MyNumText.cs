/*
 * Converts between numbers and text: digit filtering, two-digit padding, comma joining and
 * splitting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;


namespace DalnoBex
{
    public static class MyNumText
    {
        /// <summary>
        /// Keeps only ASCII digits, so a1-2b3 becomes 123 and any minus sign is lost.
        /// </summary>
        public static string StringNumOnly(string st) => Regex.Replace(st, "[^0-9]", "");

        public static string ZeroNum(int num) => string.Format("{0:D2}", num);

        public static string NumberJoin(List<int> ints) => NumberJoin(ints, ",");

        public static string NumberJoin(List<int> ints, string c)
        {
            var list = from i in ints select i.ToString();
            return string.Join(c, list);
        }

        public static List<int> SplitNumeric(string st)
        {
            var list = MyText.SplitJoin(st);
            var process = new Func<string, int>(s =>
            {
                // A part that fails to parse becomes 0, so 1,x,3 gives 1, 0, 3. A null or empty
                // string gives a single 0.
                int.TryParse(s, out int result);
                return result;
            });

            return list.Select(process).ToList();
        }

    }
}

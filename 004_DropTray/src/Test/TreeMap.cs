/*
 * Flattens a JointRaw tree into rows of integers and formats such rows as text. A side-joined item
 * gives one row per row index, holding the Len of each raw from GetCrossRaws. Otherwise each child
 * in ViewRaws is visited: a JointRaw child is flattened recursively and its rows appended, and any
 * other child adds the row {1}. JagToString joins a row's values with commas and the rows with
 * slashes.
 */
using DropTray.Raws;
using DropTray.Raws.Joint;
using System.Collections.Generic;
using System.Linq;

namespace DropTray.Test
{
    static class TreeMap
    {
        public static List<List<int>> TrayToIntJag(JointRaw item)
        {
            List<List<int>> rows = new List<List<int>>();
            // RSInfo(false) decides the branch and is passed on to GetCrossRaws.
            var info = item.RSInfo(false);
            if (info.IsSideJoin)
            {
                var count_row = item.RowCount;
                for (int i = 0; i < count_row; i++)
                {
                    var rows_i = item.GetCrossRaws(i, info);

                    var r = new List<int>();
                    foreach (var raw in rows_i) r.Add(raw.Len);
                    rows.Add(r);
                }
            }
            else
            {

                foreach (RawBar raw in item.ViewRaws)
                {
                    var jraw = raw as JointRaw;

                    if (jraw != null)
                    {
                        var ints = TrayToIntJag(jraw);
                        rows.AddRange(ints);
                    }
                    else
                    {
                        // A non-joint child counts as a single row holding 1.
                        rows.Add(new List<int> { 1 });
                    }
                }
            }
            return rows;
        }

        public static string JagToString(List<int> list)
        {
            // Wraps a single row so it formats without slashes, e.g. {3, 4} gives "3,4".
            return JagToString(new List<List<int>> { list });
        }
        public static string JagToString(List<List<int>> list)
        {
            var parts = new string[list.Count];
            // Rows {2, 1} and {1} give "2,1/1"; an empty list gives an empty string.
            for (int i = 0; i < list.Count; i++) parts[i] = string.Join(",", list[i]);
            return string.Join("/", parts);
        }
    }
}

/*
 * Locates a position within a sequence of RawBars, and finds the bars that a row crosses inside
 * nested joints. VectorSearch walks the list, subtracting each bar's RowCount (or its Len when
 * side is set), and reports the bar index together with the remainder. Row and Index wrap it for
 * those two measures. RawSrch2.GetCrossCubes uses Row to descend through vertical joints until it
 * reaches a side-joined joint or a leaf.
 */
using DropTray.Raws.Joint;
using DropTray.Raws;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DropTray.Rawser.Analyze
{
    internal static class RawSrch
    {
        //位置から段 ゼロベース
        public static int Row(List<RawBar> Raws, int Any, bool inSet, out int amari)
        {
            var p = VectorSearch(Raws, Any, inSet, false);
            amari = p.Y;
            return p.X;
        }
        //位置から行 ゼロベース
        public static int Index(List<RawBar> Raws, int Any, bool inSet, out int amari)
        {
            var p = VectorSearch(Raws, Any, inSet, true);
            amari = p.Y;
            return p.X;
        }


        //Vectorの先の位置を検索する
        //x段 y余り
        public static Point VectorSearch(List<RawBar> Raws, int Any, bool inSet, bool side)
        {
            // Before the start, inSet clamps to (0,0). Otherwise the result is index -1, with the
            // distance before the start as the remainder: Any=-3 gives (-1,3).
            if (Any < 0)
            {
                return inSet
                      ? new Point(0, 0)
                      : new Point(-1, -Any);
            }

            int c = 0;
            int len = 0;

            foreach (var n in Raws)
            {
                if (side) len = n.Len;
                else len = n.RowCount;

                // The strict comparison puts a position equal to a bar's length into the next bar:
                // lengths [3,4] with Any=3 give (1,0).
                if (Any < len)//等号つかない
                {
                    return new Point(c, Any);
                }

                Any -= len;
                c++;
            }
            // Past the end, inSet clamps to the last bar and its last unit, and an empty list
            // gives (-1,-1). Otherwise the result is -2 with the overshoot plus one: lengths [3,4]
            // with Any=9 give (-2,3).
            return inSet
                ? new Point(Raws.Count - 1, len - 1)
                : new Point(-2, Any + 1);
        }
    }

    internal static class RawSrch2
    {
        public static List<int> CubeLength(JointRaw jr, int y, ref int pre)
        {
            return GetCrossCubes(jr, y, ref pre).Select(rw => rw.Len).ToList();
        }

        public static List<RawBar> GetCrossCubes(
            JointRaw jr, 
            int y, 
            ref int pre, 
            bool isTop = true)
        {
            //プレフレームの加算
            if (!isTop) pre += jr.PreFrame;

            // A side-joined joint answers directly through its own GetCrossRaws, using
            // RSInfo(false).
            if (jr.SideJoin)
            {
                var ls = new List<RawBar>();
                var rawsInfo = jr.RSInfo(false);
                var map = jr.GetCrossRaws(y, rawsInfo);

                ls.AddRange(map);

                return ls;//同次元は直接答え
            }

            //Top上でない場合
            var lens = jr.ViewRaws;
            int amari;
            // inSet keeps i inside ViewRaws when it is not empty. The remainder becomes the row
            // inside that child, and recursing with isTop false adds each nested joint's PreFrame
            // to pre.
            var i = RawSrch.Row(lens, y, true, out amari);
            if (lens[i] is JointRaw jx)
            {
                return GetCrossCubes(jx, amari, ref pre, false);
            }
            return new List<RawBar> { lens[i] };
        }
    }
}

/*
 * Measures the row structure of a RawBar tree. RowLengths flattens a bar into a list of row
 * heights. A plain bar is one row of its ThisHeight, and a vertical JointRaw joins its children's
 * lists in order. A side-joined JointRaw uses the list of the child with the most rows. GetHeight
 * and DrawHeightPoint add FreezeSize.SpaceH between rows to turn that list into a total height or
 * a row's top offset.
 */
using DropTray.Freeze;
using DropTray.Raws.Joint;
using DropTray.Raws;
using System;
using System.Collections.Generic;

namespace DropTray.Rawser.Analyze
{
    /*rawsの行、区別Analyze*/
    internal static class RawRowAnalyze
    {
        public static int GetHeight(RawBar rw)
        {
            var ints = RowLengths(rw);
            if (ints.Count == 0) throw new Exception();

            int l = 0;
            for (int i = 0; i < ints.Count; i++)
            {
                l += ints[i];
            }

            // Gaps sit only between rows, so n rows get n-1 gaps: heights [20, 30] with gap 5 give
            // 55.
            int sp = FreezeSize.SpaceH * (ints.Count - 1);
            l += sp;
            return l;
        }

        //整数値と数量からその整数値の座標を返す
        public static int DrawHeightPoint(RawBar rw, int r)
        {
            var ints = RowLengths(rw);
            var ver = FreezeSize.SpaceH;//次段距離

            // The row index is clamped into 0..Count-1, so a negative or too-large r snaps to the
            // first or last row.
            r = Revision(r, ints.Count, true, true);

            var n = 0;
            // The offset is the sum of height plus gap for each row before r: heights [20, 30, 40]
            // with gap 5 and r=2 give 25+35=60, and r=0 gives 0.
            for (int i = 0; i < r; i++)
            {
                n += ints[i] + ver;//次段距離が飛び飛びに打ち込まれる
            }

            return n;
        }

        //数量最大のものを返す
        //基本横に長いものが多いが関数名と挙動が乖離した
        public static RawBar GetMaxRowItem(List<RawBar> raws, bool vFull = false)
        {
            RawBar max = null;
            int vc = 0;
            foreach (var n in raws)
            {
                var count = RowCount(n, vFull);
                // The strict comparison keeps the earliest bar on a tie, and an empty list returns
                // null.
                if (count > vc)
                {
                    vc = count;
                    max = n;
                }
            }
            return max;
        }
        public static int RowCount(RawBar rw, bool vFull = false)
        {
            return RowLengths(rw, vFull).Count;
        }

        //EachではparseできないJointパレットを
        //常に抽出する

        public static List<int> RowLengths(RawBar rw, bool vFull = false)
        {
            if (rw is JointRaw jr)
            {
                var ls = RowLengths_Core(jr, vFull);
                // A JointRaw that yields no rows, such as one whose children are all hidden, falls
                // back to a single row of height 50.
                return ls ?? new List<int> { 50 };
            }

            return new List<int> { rw.ThisHeight };
        }
        private static List<int> RowLengths_Core(JointRaw jr, bool vFull)
        {
            // vFull selects FullRaws instead of ViewRaws, and the same flag is passed down every
            // level of the recursion.
            var raws = vFull ? jr.FullRaws : jr.ViewRaws;
            RawBar rw;

            //横のもの　かつ　複数
            if (jr.SideJoin)
            {
                // For a side-joined JointRaw only the child with the most rows is measured, and
                // its own row list stands for the whole joint.
                rw = GetMaxRowItem(raws, vFull);
                if (rw == null)
                    return null;
                return RowLengths(rw, vFull);
            }

            //縦のもの
            if (raws.Count < 1)
            {
                return null;//全部可視Falseとかをはじく場合
            }

            var ints = new List<int>();

            foreach (var n in raws)
            {
                ints.AddRange(RowLengths(n, vFull));
            }

            if (ints.Count == 0)
            {
                return null;
            }

            return ints;

        }
        //cutはMemoryの返りを変えるMemo
        private static int Revision(int index, int len, bool inCut, bool outCut)
        {
            // An empty length gives 0 whatever the flags are. inCut raises a negative index to 0,
            // and outCut lowers an index past the end to len-1.
            if (len == 0) return 0;
            if (inCut && index < 0) { index = 0; }
            if (outCut && len - 1 < index) { index = len - 1; }
            return index;
        }
    }
}

/*
 * Maps a vertical position onto a row index of a RawBar's stacked rows. GetRow takes the row
 * heights from RawRowAnalyze.RowLengths and the gap FreezeSize.SpaceH. DarumaDrop then subtracts
 * height plus gap for each row until the position goes negative.
 */
using DropTray.Freeze;
using DropTray.Raws.Joint;
using DropTray.Raws;
using System.Collections.Generic;

using DalnoBex;

namespace DropTray.Rawser.Analyze
{
    /*座標を切る、そしてMemoryの場所を探るMethod*/
    internal static class FramePointAnalyze
    {
        public static int GetRow(RawBar rw, int Y)
        {
            var ints = RawRowAnalyze.RowLengths(rw);
            var ver = FreezeSize.SpaceH;

            //inc, out :pointは基本カットなしで、Frameの外を認める
            return DarumaDrop(ints, Y, ver);
        }

        /// <summary>
        /// A position above the first row gives -1, and a position past every row gives the row
        /// count. With heights [20, 30] and gap 5: Y=10 gives 0, and Y=25 gives 1, because a
        /// remainder of exactly 0 keeps subtracting. Y=100 leaves 40 after both rows, so it returns
        /// 2.
        /// </summary>
        private static int DarumaDrop(List<int> ints, int Any, int space)
        {
            int cen = -1;
            foreach (var n in ints)
            {
                if (Any < 0) break;
                Any -= n + space;
                cen++;
            }

            if (0 < Any) cen++;

            return cen;
        }

        public static MapPoint GetRow_Complete(RawBar rw
            , int any)
        {
            var mp = new MapPoint();
            // A negative position returns RowIndex -1 at once, without visiting any child.
            if (any < 0)
            {
                mp.RowIndex = -1;
                return mp;
            }

            var raws = rw.ViewRaws;
            var verm = FreezeSize.SpaceH;
            for (int i = 0; i < raws.Count; i++)
            {
                var jr = raws[i];
                var ct = jr.ThisHeight + verm;
                var rc = jr.RowCount;

                if (any < ct)
                {
                }

                mp.RowIndex += rc;
            }

            //対象が見つからなかった場合
            mp.RowIndex++;

            return mp;
        }


        private static void DarumaDrop_Plus()
        {

        }

    }
}

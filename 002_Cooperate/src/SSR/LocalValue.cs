/*
 * Models the rows of the view as a tree: RowOne is a single row with a free flag, and RowBand is a
 * row that also holds child rows, which may be bands themselves. An open band lists itself and
 * then its children recursively; a closed band lists only itself. GetLines, RowLens and GetFloors
 * walk the tree the same way, so their results line up index by index. GetHitCipe and GetHitCipe2
 * find an ICipe by column and row, the first in Cipe, the second in the CipeMap built by
 * CipeSection; DragModeData holds the current drag mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using G = DalnoBex;
using GeneralR;

namespace Cooperate.SSR
{
    class DragModeData
    {
        internal PreDragMode Mode { get; set; }
        /// <summary>
        /// Any mode other than None blocks hover updates in ClickSection.
        /// </summary>
        internal bool IsNormal { get { return Mode == PreDragMode.None; } }
        internal void Reset() { Mode = PreDragMode.None; }
    }

    class RowOne
    {
        internal bool IsFree { get; set; }
    }

    class RowBand : RowOne
    {
        internal List<RowOne> List { get; } = new List<RowOne>();

        //行数Bと
        //列数Wと
        //xによって計算される数が変わります
        internal int BlockLen { get; set; } = 1;
        internal ICipe Cipe { get; set; }
        internal List<ICipe> CipeMap { get; set; }
        internal bool Open { get; set; } = true;

        internal RowBand() { }
        internal RowBand(bool freeOn) : this()
        {
            // The optional free row is added first, so rows added later follow it.
            if (freeOn)
            {
                var free = new RowOne();
                free.IsFree = true;
                List.Add(free);
            }
        }

        //内部はBlock
        internal int BlockCount()
        {
            return BlockLen;
        }

        internal int RowCount()
        {
            return GetLines().Count;
        }

        internal List<int> RowLens()
        {
            if (Open)
            {
                // Heights run parallel to GetLines: 35 for an open band's own line and 60 for a
                // plain row or a closed band. A TopBand gives [35, 35, 60, 60, 35, 60, 60].
                var list = new List<int>() { 35 };

                foreach (var r in List)
                {
                    if (r is RowBand b)
                    {
                        var ds = b.RowLens();
                        list.AddRange(ds);
                    }
                    else list.Add(60);
                }
                return list;
            }
            else
            {
                return new List<int>() { 60 };
            }
        }

        internal List<RowOne> GetLines()
        {
            if (Open)
            {
                var list = new List<RowOne>() { this };

                foreach (var r in List)
                {
                    if (r is RowBand b)
                    {
                        var ds = b.GetLines();
                        list.AddRange(ds);
                    }
                    else list.Add(r);
                }
                return list;
            }
            return new List<RowOne>() { this };
        }

        internal List<int> GetFloors()
        {
            return GetLines()
                .Select(one => GetFloorOne(one))
                .ToList();
        }

        int GetFloorOne(RowOne target)
        {
            // Depth is 0 for the band itself, 1 for a direct child and one more for each open band
            // on the way down; rows not found give 0. A TopBand gives [0, 1, 2, 2, 1, 2, 2].
            if (target == this) return 0;

            foreach (var r in List)
            {
                if (r == target) return 1;

                if (r is RowBand b)
                {
                    if (b.Open)
                    {
                        var f = b.GetFloorOne(target);
                        if (0 < f)
                        {
                            return f + 1;
                        }
                    }
                }
            }

            return 0;
        }

        internal ICipe GetHitCipe2(int x, int y)
        {
            var datas = CipeMap;
            if (datas != null)
            {
                var hit = G.Extend_Once.IndexTryGet(datas, x);
                // Row 0 is the column entry itself and row y above 0 is its child y - 1; negative
                // rows give null.
                if (y == 0) return hit;
                if (0 < y)
                {
                    var kids = hit?.InCdatas();
                    if (kids == null) return null;
                    return G.Extend_Once.IndexTryGet(kids, y - 1);
                }
            }
            return null;
        }

        internal ICipe GetHitCipe(int x, int y)
        {
            var top = Cipe;
            if (top != null)
            {
                var topX = G.Extend_Once.IndexTryGet(top.InCdatas(), x);
                if (y == 0) return topX;
                if (0 < y)
                {
                    // Children are taken in reversed order, so row 1 is the last child, unlike
                    // GetHitCipe2, which keeps their order.
                    var topY = topX?.InCdatas();
                    topY?.Reverse();
                    if (topY == null) return null;
                    return G.Extend_Once.IndexTryGet(topY, y - 1);
                }
            }
            return null;
        }

        internal string GetName(int x, int y)
        {
            var cb = GetHitCipe2(x, y);
            return cb?.Name;
        }
        internal bool TypeFree(int y)
        {
            var one = G.Extend_Once.IndexTryGet(GetLines(), y);
            // Rows past the end of GetLines count as not free.
            if (one != null && one.IsFree) return true;
            return false;
        }
    }

    class TopBand : RowBand
    {
        //最初の設定
        internal TopBand() : base()
        {
            // Builds two open bands of two plain rows each, with no free row and no Cipe.
            for (int y = 0; y < 2; y++)
            {
                var band = new RowBand();
                for (int y2 = 0; y2 < 2; y2++)
                {
                    band.List.Add(new RowOne());
                }
                List.Add(band);
            }
        }
    }
}

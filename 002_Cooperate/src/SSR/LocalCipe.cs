/*
 * Derives the drawing's cell counts from TopBand. GetCountWH pads the band's counts by one and
 * applies MinW and MinH. GetFrameWH uses the raw counts and falls back to the minimums only when
 * there is no band.
 */
using System.Linq;
using System;

using DalnoBex;
using GeneralR;

namespace Cooperate.SSR;

internal class LocalCipe
{
    internal RowBand? TopBand { get; set; } = new TopBand();
    internal readonly int MinW = 6;
    internal readonly int MinH = 3;
    internal readonly int RevW = 1;
    internal readonly int RevH = 1;

    /// <summary> 図面外枠のセル数 </summary>
    internal (int w, int h) GetCountWH()
    {
        // The ?. makes the sum null when TopBand is null, which then falls back to 1. Example: 4
        // blocks give 5, and Max raises that to 6.
        int w = TopBand?.BlockCount() + RevW ?? 1;
        int h = TopBand?.RowCount() + RevH ?? 1;
        w = Math.Max(w, MinW); h = Math.Max(h, MinH);

        return (w, h);
    }
    internal (int w, int h) GetFrameWH()
    {
        RowBand? r = TopBand;
        // There is no Rev padding here, and a band that exists is only kept at least 1.
        int w = r == null ? MinW : r.BlockCount();
        int h = TopBand?.RowCount() ?? MinH;
        w = Math.Max(w, 1); h = Math.Max(h, 1);

        return (w, h);
    }
}

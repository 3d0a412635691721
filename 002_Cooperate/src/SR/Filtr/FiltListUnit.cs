/*
 * Manages the filter entries in data.FiltList, each covering a span of full rows from Row for
 * Count rows. View rows are first converted to full rows through unit.FL.Base.RowChangeFull. A
 * negative result means there is no full row, and the call then does nothing. Add creates a
 * one-row entry flagged Hide and Secret. GetFilt_FromFull finds the entry whose span covers a full
 * row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cooperate.SR.Filtr
{
    class FiltListUnit :SrUnderUnit
    {
        internal FiltData GetFilt_FromFull(int r)
        {
            if (-1 < r)
            {
                // Row - 1 < r means r >= Row, so an entry with Row 5 and Count 3 matches r = 5, 6
                // and 7.
                var rems = data.FiltList.Where(f => f.Row -1 < r && r < f.Row + f.Count);
                if (rems.Count() > 0) return rems.First();
            }
            return null;
        }

        internal void Add(int viewRow)
        {
            int r = unit.FL.Base.RowChangeFull(viewRow);
            if (r < 0) return;
            // DoubleCheck compares only start rows, so an entry that covers r but starts earlier
            // does not stop a new entry at r.
            if (!DoubleCheck(r)) return;
            FiltData p = new FiltData();
            p.Row = r;
            p.Count = 1;
            p.SetFlag(FiltBit.Hide, FiltBit.Secret);
            data.FiltList.Add(p);
        }

        internal void Remove(int viewRow)
        {
            int r = unit.FL.Base.RowChangeFull(viewRow);
            if (r < 0) return;
            var rems = data.FiltList.Where(f => f.Row == r);
            // Only the first entry that starts exactly at r is removed; entries that merely cover
            // r are kept.
            if (rems.Count() > 0) data.FiltList.Remove(rems.First());
        }

        internal void Remove(FiltData fl)
        {
            // A null entry throws; an entry not in the list is ignored.
            if (fl == null) throw new Exception();
            if (data.FiltList.Contains(fl)) data.FiltList.Remove(fl);
        }

        private bool DoubleCheck(int r) 
        {
            var rems = data.FiltList.Where(f => f.Row == r);
            if (rems.Count() > 0) return false;
            return true;
        }

    }
}

/*
 * Gives other managers derived views over the shared SrData: copies of the cube and filter lists,
 * combined region lists, and send entries ordered by position. Position order sorts on the X of
 * GetPointRect and then on Y, so entries run left to right, and top to bottom within one column.
 */
using System.Collections.Generic;
using System.Linq;

namespace Cooperate.SR
{
    internal class SrDataManegeUnit
    {
        private SrData data;
        private SrLocal lcl;
        private SrUnit unit;

        internal SrDataManegeUnit(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
            lcl = local;
            unit = uni;
        }

        #region CoverData

        internal List<SrCube> GetFloorCubes()
        {
            // Returns a new list, so callers can add or remove entries without changing
            // data.Cubes; the cube objects themselves are still shared.
            var cps = new List<SrCube>();
            cps.AddRange(data.Cubes);

            return cps;
        }

        internal List<RegionData> GetAllRegion()
        {
            var rgs = new List<RegionData>();
            rgs.AddRange(data.Groups.Select(gp => gp.Region));
            rgs.AddRange(data.SendList);
            // Group regions come first, then send regions, and the current selection region is
            // always the last entry.
            rgs.Add(lcl.SelectRegion);;
            return rgs;
        }

        internal List<RegionData> GetGroupRegions()
        {
            return data.Groups.Select(gp => gp.Region).ToList();
        }

        internal List<FiltData> GetAllFilt()
        {
            var fts = new List<FiltData>();
            fts.AddRange(data.FiltList);
            return fts;
        }
        #endregion

        internal RegionDataS GetActiveSend()
        {
            // Yields the send with HighActive set that is furthest left, taking the topmost one on
            // a tie, or null when no send is active.
            var ss =
                data.SendList.Where(s => s.HighActive)
                .OrderBy(s => s.GetPointRect().X)
                .ThenBy(s => s.GetPointRect().Y);
            if (ss.Count() > 0)
            {
                return ss.First();
            }
            else
            {
                return null;
            }
        }

        internal List<SendInOption> GetSendOptions()
        {
            // data.OutSend is always at index 0, followed by each Sends entry's Option in position
            // order, so the result has one more item than Sends.
            var OptionList = new List<SendInOption> { data.OutSend };
            OptionList.AddRange(
                data.Sends
                .OrderBy(s => s.Region.GetPointRect().X)
                .ThenBy(s => s.Region.GetPointRect().Y)
                .Select(s=>s.Option)
                );
            return OptionList;
        }

        internal List<SendOptionData> GetSendCores()
        {
            // Works like GetSendOptions but reads from SendList and adds no leading output option.
            var SendCoreList = new List<SendOptionData>();
            SendCoreList.AddRange(
                data.SendList
                .OrderBy(s => s.GetPointRect().X)
                .ThenBy(s => s.GetPointRect().Y)
                .Select(s => s.Option)
                );
            return SendCoreList;
        }

        

        

    }
}

/*
 * Finds the ChangeColorData attached to each ICipe name and splits the entries into rewrite
 * entries and cloud entries using IsRewirte. For each rewrite entry, one change map is built and
 * applied to every base map through ChangeLayerAttack. For each cloud entry, an index-to-index
 * change table is built, every base map that is not already a PMap_CCloud is offered a new cloud,
 * and the clouds that get a Parent are appended to Bases. Rewrites run first, so the cloud pass
 * sees bases that have already been rewritten.
 */
using System.Collections.Generic;
using ImageCD.PalletData;
using ImageCD.PalletData.ApData;
using DalnoBex;
using GeneralR;
using ImageConvert.ByteImages;

namespace ImageConvert.PalletRuns
{
    internal static class ChangeOperate
    {
        internal static void ChangeStart(List<ICipe> Cs, List<PalletMap> Bases, NameMemory nm)
        {
            var apnd = nm.NData.Apnd;
            var reWrite = new Dictionary<ICipe, ChangeColorData>();
            var cloud = new Dictionary<ICipe, ChangeColorData>();
            foreach (var c in Cs)
            {
                var bd = apnd.TryGetOne(c.Name, typeof(ChangeColorData)) as ChangeColorData;
                if (bd != null)
                {
                    // IsRewirte picks the group; any entry without that flag is handled as a
                    // cloud.
                    var di = bd.IsRewirte ? reWrite : cloud;
                    di[c] = bd;
                }
            }
            ReWrite(reWrite, Bases);
            Cloud(cloud, Bases, nm);
        }

        private static void ReWrite(Dictionary<ICipe, ChangeColorData> dic, List<PalletMap> Bases)
        {
            foreach (var key in dic.Keys)
            {
                int row = dic[key].Row;
                var rMody = GetRewriteMap2(key, row);
                foreach (var map in Bases)
                {
                    map.ChangeLayerAttack(rMody);
                }
            }
        }

        /// <summary>
        /// A row inside CheckChangeRange gives a single-row map with no colour table; any other row
        /// falls back to a full map keyed by the three fixed change colours.
        /// </summary>
        private static PalletMap GetRewriteMap2(ICipe chng, int row)
        {
            if (PalletRow.CheckChangeRange(row))
            {
                return new PMap_OneBorder(chng, null, row);
            }
            var coDic = Run_Data.GetDic_Chng_Abs();
            return new PalletMap(chng, coDic);
        }

        private static void Cloud(Dictionary<ICipe, ChangeColorData> dic, List<PalletMap> Bases, NameMemory nm)
        {
            foreach (var key in dic.Keys)
            {
                var cd = dic[key];
                var chCode = GetChangeDic(cd, nm);
                if (chCode != null)
                {
                    // New clouds are gathered and added only after the loop, because adding them
                    // to Bases inside the foreach would break the enumeration.
                    var cClouds = new List<PMap_CCloud>();
                    foreach (var map in Bases)
                    {
                        // Skipping existing clouds also keeps clouds added for an earlier entry
                        // from being offered a cloud again.
                        if (!(map is PMap_CCloud))
                        {
                            var cld = new PMap_CCloud(key, null);
                            map.ChangeCloudTry(cld, chCode, cd.GetConv());
                            // A null Parent means ChangeCloudTry did not attach the cloud, so it
                            // is dropped.
                            if (cld.Parent != null)
                            {
                                cClouds.Add(cld);
                            }
                        }
                    }
                    Bases.AddRange(cClouds);
                }
            }
        }

        /// <summary>
        /// Returns null when RowUse is set and the row is out of range, and Cloud then skips that
        /// entry.
        /// </summary>
        private static Dictionary<int, int> GetChangeDic(ChangeColorData cd, NameMemory nm)
        {
            if (cd.RowUse)
            {
                int row = cd.Row;
                if (PalletRow.CheckChangeRange(row))
                {
                    return nm.MyTable.GetChangeDic(row, nm.Reacter);
                }
            }
            else
            {
                // Turns the entry's colour-to-colour pairs into index-to-index pairs through
                // nm.Reacter.
                return Run_Data.CreateDic_IndexChanger(cd.GetDic(), nm.Reacter);
            }
            return null;
        }

    }
}

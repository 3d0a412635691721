/*
 * Turns an ICipe into a RowBand kept in L.Cipe.TopBand and derives data from that band. AddCipe
 * and SetSample replace the band and then ask U.Rel to refresh. CipeMapCreate regroups the
 * children of each top-level entry against the band's rows, folding the children that fall on the
 * free row into one nested bank. CreateCipe reads entries back through GetHitCipe and writes them
 * out as a PSD file.
 */
using ImageCD;
using PsdConvert;
using System;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using G = DalnoBex;
using GeneralR;

namespace Cooperate.SSR
{
    class CipeSection : SsSection
    {
        internal void AddCipe(ICipe bank)
        {
            var band = BandFromCipe(bank);

            L.Cipe.TopBand = band;
            U.Rel.MainReMap();
            U.Rel.MainRePoint();
        }

        internal RowBand BandFromCipe(ICipe bank)
        {
            var band = new RowBand();
            band.Cipe = bank;
            // BlockLen is the child count of bank, or 0 when bank is null, overriding the RowBand
            // default of 1.
            band.BlockLen = bank?.InCdatas().Count ?? 0;
            for (int y = 0; y < 3; y++)
            {
                var one = new RowOne();
                // Only the third row is free, and GetCipeListFreeIn folds the trailing children
                // into it.
                if (y == 2) one.IsFree = true;
                band.List.Add(one);
            }
            return band;
        }

        internal ICipe GetCipeForView()
        {
            var alt = L.Cipe.TopBand;
            var cross = Lcl.Points.ClickSelect.Cross;
            // Returns null until a cell has been clicked; x and y are the grid indices stored by
            // SelectData.SetRegion.
            if (alt != null && !cross.IsEmpty)
            {
                var (x, y) = cross.GetXY();
                return alt.GetHitCipe(x, y);
            }
            return null;
        }

        internal void SetSample()
        {
            L.Cipe.TopBand = new TopBand();
            U.Rel.MainRePoint();
        }

        internal void CreateCipe()
        {
            var alt = L.Cipe.TopBand;
            if (alt == null) return;


            var top = new CipeBankPS();
            var wX = alt.BlockLen;
            // At least one entry is written even when BlockLen is 0.
            if (wX < 1) wX = 1;
            for (int i = 0; i < wX; i++)
            {
                // Row 0 gives direct children of the band's Cipe; a missing entry, or one that is
                // not a CipeData, becomes an empty CipeBank, so exactly wX entries are added.
                var cipe = alt.GetHitCipe(i, 0) as CipeData;
                if (cipe == null)
                {
                    cipe = new CipeBank();
                }

                top.Datas.Add(cipe);
            }

            var psd = Cipe_O_Psd.Convert(top, new Size(640, 480));
            var psdPath = G.SysPath2.TestOutPsd;
            PsdFileCreate.FileWrite(psd, psdPath);
        }

        internal void CipeMapCreate()
        {
            //レイヤー分だけ作成
            var alt = L.Cipe.TopBand;
            if (alt == null) return;

            var cipe = alt.Cipe;
            var wC = alt.BlockLen;
            if (cipe == null)
            {
                // With no ICipe the map becomes an empty list rather than staying null.
                alt.CipeMap = new List<ICipe>();
                return;
            }

            CipeMapCreate(alt, cipe, wC);
        }

        void CipeMapCreate(RowBand band, ICipe cipe, int wC)
        {
            //グリッド番号分だけCipeBankを取り出していく作業をする
            var wX = band.List.Count;

            var datas = cipe.InCdatas();
            var cipes = new List<ICipe>();
            for (int x = 0; x < wC; x++)
            {
                var one1 = G.Extend_Once.IndexTryGet(datas, x);
                // Stops at the first missing entry, so the map can be shorter than BlockLen.
                if (one1 == null) break;

                var one2 = GetCipeListFreeIn(band, one1);
                cipes.Add(one2);
            }

            //マップにぶち込む
            band.CipeMap = cipes;
        }
        internal ICipe GetCipeListFreeIn(RowBand band, ICipe cipe)
        {
            var rs = band.List;

            var ds = cipe.InCdatas();
            var cs = new List<ICipe>();
            // Pairs rows and children by index and stops when either runs out, so with fewer
            // children than rows the free row may never be reached.
            for (int x = 0; x < rs.Count && x < ds.Count; x++)
            {
                var r = rs[x];
                if (r.IsFree)
                {
                    // Example: rows [A, B, free] and children c0..c4 give c0, c1 and then one bank
                    // holding c2..c4.
                    var bank = GetFreeCipe(rs, ds, x);
                    cs.AddRange(bank);
                    break;
                }
                else
                {
                    cs.Add(ds[x]);
                }
            }

            var bank2 = new CipeBank();
            bank2.Datas.AddRange(
                cs.Select(c => c as CipeData)
                .Where(c => c != null)
                );
            bank2.Name = cipe.Name;
            return bank2;
        }

        List<ICipe> GetFreeCipe(List<RowOne> rs, List<ICipe> ds, int freerow)
        {
            var bank = new List<ICipe>();
            // Walks rows and children from their ends together, so rows after the free row take
            // the last children one to one. Example: rows [A, free, C] and children c0..c4: C
            // takes c4, then c1..c3 become one bank named by its item count, (3), giving [bank,
            // c4].
            for (int x = rs.Count - 1, y = ds.Count - 1;
                -1 < x && -1 < y;
                x--, y--)
            {
                if (x == freerow)
                {
                    var cpb = new CipeBank();

                    cpb.Datas.AddRange(
                        ds.GetRange(freerow, y - freerow + 1)
                        .Select(c => c as CipeData)
                        .Where(c => c != null)
                        );
                    cpb.Name = $"({cpb.Datas.Count})";
                    bank.Insert(0, cpb);
                    break;
                }

                bank.Insert(0, ds[y]);
                // When the children run out exactly at the free row, that child is kept as it is
                // instead of being wrapped in a bank.
                if (y == freerow) break;
            }

            return bank;
        }
    }
}

/*
 * Collects every ICipe whose name has BoostData attached in the pallet's Apnd, sorts them into a
 * normal group and a cloud group, and turns each entry into a new border map. Each new map is
 * applied as a boost to every map already in Borders before it is added itself. Normal maps are
 * then inserted at the front of Borders and cloud maps appended at the end. The normal group is
 * processed first, so its new maps are already in Borders and also receive the cloud group's
 * boosts.
 */
using System;
using System.Collections.Generic;
using ImageCD.PalletData;
using ImageCD.PalletData.ApData;
using DalnoBex;
using GeneralR;
using ImageConvert.ByteImages;

namespace ImageConvert.PalletRuns
{
    internal static class BoostOperate
    {
        /// <summary>
        /// Fills the two groups and runs both passes; Borders is changed in place, and a null Cs
        /// throws before anything is read.
        /// </summary>
        internal static void Start(List<ICipe> Cs, List<PalletMap> Borders, PalletName pn)
        {
            if (Cs == null)
            {
                throw new Exception();
            }
            var bstock = new Dictionary<ICipe, byte>();
            var cld_bstock = new Dictionary<ICipe, byte>();
            foreach (var c in Cs)
            {
                var bd = pn.Apnd.TryGetOne(c.Name, typeof(BoostData)) as BoostData;
                if (bd != null)
                {
                    // IsDual is checked after IsLight, so it wins: 0 means neither flag is set, 1
                    // means light only, and 2 means dual whatever IsLight says.
                    byte use = 0;
                    if (bd.IsLight) use = 1;
                    if (bd.IsDual) use = 2;
                    var di = bd.IsCloud ? cld_bstock : bstock;
                    di[c] = use;
                }
            }
            // The normal pass must come first: its maps are inserted with bottom set, and the
            // cloud pass that follows then boosts them as well.
            Second2(Borders, bstock, true);
            Second2(Borders, cld_bstock, false);
        }

        private static void Second2(List<PalletMap> Borders, Dictionary<ICipe, byte> tank, bool bottom)
        {
            var baseCrip = BordersChange(tank);
            // Boosts are applied before the new maps join Borders, so none of them boosts itself
            // or another map from the same group.
            BoostAttacks(Borders, baseCrip, bottom);
            foreach (var br in baseCrip.Keys)
            {
                if (bottom)
                {
                    // Each map goes to index 0 in turn, so the group ends up in reverse
                    // enumeration order, with the last key first.
                    Borders.Insert(0, br);
                }
                else
                {
                    Borders.Add(br);
                }
            }
        }

        /// <summary>
        /// Builds one map per entry: code 0 gives a PMap_OneBorder with 2, code 1 gives one with 3,
        /// and any other code gives a full PalletMap over the border table; each map keeps its code
        /// as its value.
        /// </summary>
        private static Dictionary<PalletMap, byte> BordersChange(Dictionary<ICipe, byte> tank)
        {
            // A fresh border table is built on each call and shared by every map created in that
            // call.
            Dictionary<int, int> brDic = Run_Data.GetDic_Border();
            var ret = new Dictionary<PalletMap, byte>();
            foreach (var key in tank.Keys)
            {
                byte num = tank[key];
                PalletMap border;
                switch (num)
                {
                    case 0:
                        border = new PMap_OneBorder(key, brDic, 2);
                        break;
                    case 1:
                        border = new PMap_OneBorder(key, brDic, 3);
                        break;
                    default:
                        border = new PalletMap(key, brDic);
                        break;
                }
                ret[border] = num;
            }
            return ret;
        }

        /// <summary>
        /// Codes 0 and 1 both call BoostAttack and differ only in its last argument; code 2 calls
        /// BoostAttack_Dual instead.
        /// </summary>
        private static void BoostAttacks(List<PalletMap> Borders, Dictionary<PalletMap, byte> bstock, bool bottom)
        {
            foreach (var key in bstock.Keys)
            {
                var num = bstock[key];
                foreach (var br in Borders)
                {
                    if (num == 0)
                    {
                        br.BoostAttack(key, bottom, true);
                    }
                    else if (num == 1)
                    {
                        br.BoostAttack(key, bottom, false);
                    }
                    else if (num == 2)
                    {
                        br.BoostAttack_Dual(key, bottom);
                    }
                }
            }
        }

    }

}

/*
 * Sorts scanned layers into pallet maps and into the extra layer slots that later stages read.
 * BaseMapsCreate turns slot 0 into base maps and stores the reacter dictionary and colour table in
 * the NameMemory. BorderMapsCreate turns slot 2 into border maps, and LinesAssign filters slot 3
 * or 4 into a line list. Along the way, LayerAssign moves any layer whose name carries a listed
 * append type into the slot given by AssDicB or AssDicLM, and that layer is then left out of the
 * maps or lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneralR;
using ImageConvert.ByteImages;
using DalnoBex;
using ImageCD.PalletData;
using ImageCD.PalletData.ApData;

namespace ImageConvert.PalletRuns
{
    static class CreateAssign
    {
        internal static List<PalletMap> BaseMapsCreate(List<ICipe>[] Layers, NameMemory nm)
        {
            ColorRowLine[] pl = ((PalletPrime)nm.NData).Get_UsingLineArray();
            var RDic = Run_Data.CreateDic_ColorInt_Index(pl);
            var ct = new ColorTable(pl);
            // The reacter and table are stored before the null check, so the NameMemory gets them
            // even when there are no base layers; the erase stage later reads both.
            nm.Reacter = RDic;
            nm.MyTable = ct;
            var Maps = new List<PalletMap>();
            var Bases = Layers[0];
            if (Bases == null) return Maps;
            foreach (ICipe b in Bases)
            {
                // A one-colour append wins over the straight-name check; only layers matching
                // neither become a plain PalletMap.
                if (nm.NData.Apnd.TryGetOneColor(b.Name,false,out int i))
                {
                    var pmap = new PMap_OneReact(b, RDic);
                    pmap.OneColorScan(i);
                    Maps.Add(pmap);
                    continue;
                }
                else if (AppendDefault.CheckStraight(b.Name))
                {
                    var pmap = new PMap_Straight(b, RDic);
                    Maps.Add(pmap);
                    continue;
                }
                PalletMap map = new PalletMap(b, RDic);
                Maps.Add(map);
            }
            // Every map, whatever its subclass, gets the same ColorTable instance.
            foreach (PalletMap m in Maps)
                m.MyTable = ct;
            return Maps;
        }
        internal static List<PalletMap> BorderMapsCreate(List<ICipe>[] Layers, List<PalletMap> Bases, PalletName pn)
        {
            List<PalletMap> Borders = new List<PalletMap>();
            var Bordes = Layers[2];
            if (Bordes == null) return Borders;
            var BDic = Run_Data.GetDic_Border();
            
            foreach (ICipe l in Bordes)
            {
                // Border layers that carry boost or change-colour data go to slots 6 or 7 and are
                // not made into borders.
                if (LayerAssign(Layers,l,pn,AssDicB))continue;
                if (AppendDefault.OneBorderRgx(l.Name,out int border_n))
                {
                    // A name that parses as a border number outside the normal range is dropped
                    // entirely; it does not fall through to a plain border map.
                    if (PalletRow.CheckNormalRange(border_n))
                    {
                        PMap_OneBorder pmap = new PMap_OneBorder(l, BDic, border_n);
                        Borders.Add(pmap);
                    }
                    continue;
                }
                var border = new PalletMap(l, BDic);
                Borders.Add(border);
            }
            return Borders;
        }

        internal static List<ICipe> LinesAssign(List<ICipe>[] Layers, List<PalletMap> Bases, PalletName pn,bool map)
        {
            var lines = new List<ICipe>();
            // When map is true, slot 4 is read instead of slot 3 and nothing is added to the
            // returned list. Layers with a one-colour append or ConvertLineData go to command slot
            // 10 and the rest are dropped, so the result is empty.
            var ly_array = map ? Layers[4] : Layers[3];
            if (ly_array == null) return lines;
            foreach(ICipe l in ly_array)
            {
                if (LayerAssign(Layers, l, pn, AssDicLM)) continue;
                if (map)
                {
                    if (pn.Apnd.TryGetOneColor(l.Name,true,out int _)
                        ||pn.Apnd.CheckGetOne(l.Name,typeof(ConvertLineData)))
                    {
                        LayerAdd(Layers, l, 10);
                    }
                }
                else lines.Add(l);
            }
            return lines;
        }
        private static Dictionary<Type, int> AssDicB = new Dictionary<Type, int>()
        {
            { typeof(BoostData), 6 },
            { typeof(ChangeColorData), 7 },
        };
        private static Dictionary<Type,int> AssDicLM = new Dictionary<Type, int>()
        {
            { typeof(BoostData), 6 },
            { typeof(ChangeColorData), 7 },
            { typeof(EraseLineData), 9 },
            { typeof(EraseColorData), 8 },
            { typeof(ChangeLineData), 9 },
            { typeof(CheekData), 5 }
        };
        /// <summary>
        /// Checks every append item on the layer's name, so one layer can land in several slots;
        /// for example, BoostData plus EraseColorData puts it in slots 6 and 8. Returns true if any
        /// item matched.
        /// </summary>
        private static bool LayerAssign(List<ICipe>[] Layers, ICipe ly, PalletName pn,Dictionary<Type,int> dic)
        {
            bool Flag = false;
            foreach (var d in pn.Apnd.Multi(ly.Name))
            {
                if (dic.TryGetValue(d.GetType(), out int i))
                {
                    LayerAdd(Layers, ly, i);
                    Flag = true;
                }
            }
            return Flag;
        }
        /// <summary>
        /// Creates the slot list on first use and skips a layer already present. EraseLineData and
        /// ChangeLineData both target slot 9, so a layer carrying both is added there once.
        /// </summary>
        private static void LayerAdd(List<ICipe>[] Layers, ICipe ly, int i)
        {
            if (Layers[i] == null) Layers[i] = new List<ICipe>();
            if (Layers[i].Contains(ly)) return;
            Layers[i].Add(ly);
        }
    }
}

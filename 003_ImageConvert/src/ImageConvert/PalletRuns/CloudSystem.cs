/*
 * Runs the cloud stages of a pallet conversion over layer slots that CreateAssign fills: slot 5
 * holds cheek layers, 6 boost, 7 colour change, 8 colour erase, 9 masks and 10 command lines.
 * BoostAndChange applies boost to the border maps and colour change to the base maps. CloudOperate
 * then draws cheeks, erases colours and folds cloud maps into their parents. CompoPrepare stores
 * the masks in the NameMemory and puts the command layers at the front of the line list. A stage
 * skips any slot that is still null.
 */
using System;
using System.Collections.Generic;
using GeneralR;
using DalnoBex;
using ImageConvert.ByteImages;
using ImageCD.PalletData;
using ImageCD.PalletData.ApData;

namespace ImageConvert.PalletRuns
{
    static class CloudSystem
    {
        internal static void BoostAndChange(List<ICipe>[] Layers,
            List<PalletMap> Bords,List<PalletMap> Bases,PalletName pn,NameMemory nm)
        {
            //底周りBOOST
            var lyB = Layers[6];
            if (lyB != null) BoostOperate.Start(lyB, Bords, pn);
            //変更対象プレート
            var chB = Layers[7];
            if (chB != null) ChangeOperate.ChangeStart(chB, Bases, nm);
        }
        internal static void CloudOperate(List<ICipe>[] Layers,List<PalletMap> Bases,NameMemory nm)
        {
            CheekOperate(Layers, Bases, nm.NData);
            EraseBaseOperate(Layers, Bases, nm);//対象線+色消去
            // Runs after cheek drawing and erasure, which loop over every map in Bases including
            // the cloud maps, so those edits are already in the clouds when they are merged.
            CloudiaComposit(Bases);//雲転写→base削除
        }
        //線、空白、コマンド線を雲以外で加える
        internal static void CompoPrepare(List<ICipe>[] Layers,List<ICipe> Lines , NameMemory nm) 
        {
            nm.Masks = Layers[9];
            var comands = Layers[10];
            if (comands != null)
            {
                // Reverse changes Layers[10] in place, and it stays reversed. With the Insert(0)
                // below, the commands still land at the front of Lines in their original order:
                // [A,B,C] is reversed to C,B,A, and inserting each at 0 gives A,B,C followed by
                // the old lines.
                comands.Reverse();
                foreach (ICipe c in comands)
                    Lines.Insert(0, c);
            }
        }
        private static void CheekOperate(List<ICipe>[] Layers,List<PalletMap> Bases,PalletName pn)
        {
            List<ICipe> ch = Layers[5];
            if (ch != null)
                foreach (ICipe c in ch)
                {
                    // Only layers whose name carries CheekData are drawn. The call below is fully
                    // qualified because this method has the same name as the CheekOperate class.
                    CheekData adt = pn.Apnd.TryGetOne(c.Name, typeof(CheekData)) as CheekData;
                    if (adt != null)
                        ImageConvert.PalletRuns.CheekOperate.PalletBaseDraw(c, Bases, pn, adt);
                }
        }
        private static void EraseBaseOperate(List<ICipe>[] Layers, List<PalletMap> Bases, NameMemory nm)
        {
            List<ICipe> er = Layers[8];
            if (er != null)
                foreach (ICipe e in er)
                {
                    var cdt = nm.NData.Apnd.TryGetOne(e.Name, typeof(EraseColorData)) as EraseColorData;
                    if (cdt != null)
                    {
                        // With PalletTarget set, the colour table's erase list is used. Otherwise
                        // the data's own dictionary is turned into indexes through the reacter
                        // that BaseMapsCreate stored, so that method must have run first.
                        var reacts = cdt.PalletTarget ? nm.MyTable.EraseList : Run_Data.CreateList_Index(cdt.GetDic(), nm.Reacter);
                        var pt = CipeStatic.LT(e).ToPoint();
                        foreach (PalletMap b in Bases)
                            b.EraseCloud(e.Data, e.Size, pt, reacts, ((ApDataPrime)cdt).GetConv());
                    }
                }
        }
        private static void CloudiaComposit(List<PalletMap> Bases)
        {
            // FindAll copies the cloud maps into a separate list, so the loop can remove them from
            // Bases without changing the list it walks.
            var Clouds = Bases.FindAll((m) => m is PMap_CCloud);
            if (Clouds.Count == 0) return;
            foreach(PMap_CCloud c in Clouds)
            {
                c.Parent.CloudComposit(c);
                Bases.Remove(c);
            }
        }
    }
}

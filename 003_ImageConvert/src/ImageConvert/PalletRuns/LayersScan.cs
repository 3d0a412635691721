/*
 * Pulls layer groups out of a bank and returns them in an array of eleven slots, of which only
 * slots 0 to 4 are written here. Flag 'e' selects the old nested layout and its absence the direct
 * one. Both first record one container per slot in targets; SetLayers then copies each container's
 * layers into that slot. With flag 'a', OthersSet adds every bank layer not claimed by any slot to
 * the line slot.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using GeneralR;
using DalnoBex;
using ImageCD.PalletData.ApData;

namespace ImageConvert.PalletRuns
{
    static class LayersScan
    {
        internal static List<ICipe>[] Scan(ICipe bank, string pattern)
        {
            // Slots above 4 stay null here; CreateAssign creates them on demand when it routes
            // layers.
            ICipe[] targets = new ICipe[11];
            List<ICipe>[] Layers = new List<ICipe>[11];
            bool oldver = PalletRun.FlagCheck(pattern, "e");
            bool others = PalletRun.FlagCheck(pattern, "a");
            if (oldver)
                Scan_OldVer(bank, targets);
            else Scan_Direct(bank, targets);
            SetLayers(bank, targets, Layers, oldver);
            if (others) OthersSet(bank, Layers);
            return Layers;
        }
        /// <summary>
        /// 指定画像の各領域を抽出
        /// </summary>
        private static void Scan_Direct(ICipe bank, ICipe[] targets)
        {
            // Slots are filled as far as the child count allows. With four children, slot 0 gets
            // the first, slot 2 the second, slot 4 the third and slot 3 the last. A single child
            // goes to slot 3 only.
            List<ICipe> Pics = bank.InCdatas();
            int count = Pics.Count;
            if (count < 1) return;
            targets[3] = Pics[count - 1];//2(枠線)
            if (count < 2) return;
            targets[0] = Pics[0];//0
            if (count < 3) return;
            targets[2] = Pics[1];//1(パレット枠)
            if (count < 4) return;
            targets[4] = Pics[count - 2];//3(マスク)
        }
        /// <summary>
        /// 指定画像の各領域を抽出
        /// </summary>
        private static void Scan_OldVer(ICipe bank, ICipe[] targets)
        {
            // The last child is read as the line group and the first as the base group; with a
            // single child only the line group is read.
            List<ICipe> Pics = bank.InCdatas();
            int count = Pics.Count;
            if (count < 1) return;
            _LineBorder(targets, Pics[count - 1]);//枠線系スキャン
            if (count < 2) return;
            _MaskBase(targets, Pics[0]);//最背面(マスク&ベース)系スキャン
        }
        private static void _LineBorder(ICipe[] targets, ICipe dog)
        {
            List<ICipe> Pics = dog.InCdatas();
            int count = Pics.Count;
            if (count < 1) return;
            // The line slot takes the whole group, not one child, while the border slot takes its
            // first child. Layers shared by both are later removed from the line slot by
            // BordersRemove.
            targets[3] = dog;//2(枠線)
            if (count < 2) return;
            targets[2] = Pics[0];//1(パレット枠)
        }
        private static void _MaskBase(ICipe[] targets, ICipe dog)
        {//最背面
            List<ICipe> Pics = dog.InCdatas();
            int count = Pics.Count;
            if (count < 1) return;
            targets[0] = Pics[0];//0
            if (count < 2) return;
            // Unlike the direct layout, the mask goes to slot 1 here, and only when the group has
            // at least two children.
            targets[1] = Pics[count - 1];//3(マスク)
        }
        private static void SetLayers(ICipe bank, ICipe[] targets, List<ICipe>[] Layers, bool e)
        {
            // A null target leaves its slot null; later stages check for that.
            Action<int> L = i =>
            {
                if (targets[i] != null)
                    Layers[i] = new List<ICipe>(targets[i].InClayers());
            };
            L(0);
            L(2);
            L(3);//←線スキャン層(OldVerの途中)
            L(1);
            L(4);
            if (e) BordersRemove(Layers);
        }
        private static void BordersRemove(List<ICipe>[] Layers)
        {
            // Used only for the old layout: any layer found in both the line and border slots is
            // removed from the line slot, using a hash set for the lookups.
            var m = Layers[3];
            var b = Layers[2];
            if (m != null && b != null)
            {
                var hs = new HashSet<ICipe>(b);
                m.RemoveAll(hs.Contains);
            }
        }
        private static void OthersSet(ICipe bank, List<ICipe>[] Layers)
        {
            var a = Layers[3];
            // Needs an existing line slot, otherwise nothing is added. Bank layers already in
            // slots 0 to 4 are removed, and the original line layers are appended after the rest,
            // so slot 3 ends as unclaimed layers followed by the lines.
            if (a == null) return;
            HashSet<ICipe> memo = new HashSet<ICipe>();
            Action<int> Set = (i) =>
            {
                if (Layers[i] != null)
                    foreach (var e in Layers[i])
                        memo.Add(e);
            };
            Set(0);
            Set(1);
            Set(4);
            Set(2);
            Set(3);
            var list = new List<ICipe>(bank.InClayers());
            list.RemoveAll(memo.Contains);
            list.AddRange(a);
            Layers[3] = list;
        }
    }
}

/*
 * Converts an image bank into a flattened result using the older pallet rules. GetChange finds the
 * base, mask and border groups through PalletCommand paths and builds a PalletMapOld for each base
 * and border. It renders each base with the colour rows and applies every mask and border to every
 * base map. It then copies over the bank's remaining images and cheek groups. Pattern flags steer
 * the run: 'd' picks the direct paths, 'b' forces one colour and the alternate mask cover, and 'h'
 * adds a black entry at key 6.
 */
using System;
using System.Collections.Generic;
using IceDatas;
using ImageConvert.ByteImages;
using ImageCD.PalletData;
using DalnoBex;
using System.Drawing;

namespace ImageConvert.PalletRuns
{
    static class Run_Core_Old
    {
        public static IceKeeping GetChange(PalletPrime pd, IceBank bank, string pattern)
        {
            List<IceImage>[] Layers = RayerBankSetUp(bank, pattern);//辞書の読み取り
            // Two colours by default. An empty mask slot or flag 'b' gives one, so a bank with no
            // mask images renders with 1 even without 'b'.
            var colorNum = 2;
            if (Layers[1].Count == 0) colorNum = 1;
            if (PalletRun.FlagCheck(pattern, "b")) colorNum = 1;//mode:bは暗部色のedit
            var dicColorRow = pd.GetColorsDic();
            var dicReactColor = pd.GetReactDic();
            if (PalletRun.FlagCheck(pattern, "h"))
                HighDeepBlack(dicColorRow);//強制的にdeepを黒に
            List<PalletMapOld> Bases = BaseMapsCreate(Layers, dicReactColor, false);//辞書でカラーを色番号に分ける
            // Border maps for layers named chng may create extra base maps. These are appended to
            // Bases before any base is rendered.
            List<PalletMapOld> Borders = BorderMapsCreate(Layers, dicColorRow, dicReactColor, ref Bases);//辞書で枠線を色番号に分ける
            IceBank res = new IceBank();
            // Each base is rendered into the result here, before the mask and border passes below
            // run on the same maps.
            foreach (var map in Bases)
            {
                //第一段取り=>ベースカラーを配列に
                IceByte source = new IceByte(map.BaseCreate(dicColorRow, colorNum), map.Size, new Pos(map.Point));
                res.Datas.Add(source);
            }
            // Every mask is applied to every base map at the mask's top-left; flag 'b' switches to
            // MaskCover_B.
            foreach (var mask in Layers[1])//マスクを削除
            {
                foreach (var map in Bases)
                {
                    Point pt = mask.LT.ToPoint();
                    if (PalletRun.FlagCheck(pattern, "b"))
                        map.MaskCover_B(mask.Data, mask.Size, pt);//暗部 反射
                    else
                        map.MaskCover(mask.Data, mask.Size, pt);
                }
            }
            foreach (var border in Borders)
            {
                foreach (var map in Bases)
                    map.BoderCover(border);
            }
            // Every image already placed in a slot is excluded when the rest of the bank is
            // copied.
            List<IceImage> Others = __TrainData(Layers);//除外対象
            OtherLayersAdd(res, bank, Others, Bases, pd);
            res.SetComposit(true);
            return res.ToKeep();
        }
        /// <summary>
        /// Commands run in order, and each sees the images claimed by earlier ones, so an image
        /// reached by two paths stays in the first command's slot. The role's integer value picks
        /// the slot in the eleven-slot array.
        /// </summary>
        private static List<IceImage>[] RayerBankSetUp(IceBank bank, string pattern)
        {
            List<IceImage>[] Layers = new List<IceImage>[11];
            var array = PalletRun.FlagCheck(pattern, "d") ? PalletCommand.DirectStack : PalletCommand.Default;
            foreach (PalletCommand c in array)
            {
                IceImage active = __CurrentSetting(bank, c);
                // Besides collecting claimed images, this turns every null slot into an empty
                // list; the Add below depends on that.
                var others = __TrainData(Layers);
                var proper = active.InObjects();
                int role = (int)c.Role;
                foreach (IceImage ise in proper)
                {
                    if (!others.Contains(ise))
                    {
                        Layers[role].Add(ise);
                    }
                }
            }
            return Layers;
        }
        /// <summary>
        /// Walks down from the bank one step per locate entry: Under takes the first child,
        /// SecondUndes the second, Top the last. If a child is missing, the current image is kept
        /// and the next step starts from it. For example, the default base path Under, Under
        /// reaches the first child of the bank's first child.
        /// </summary>
        private static IceImage __CurrentSetting(IceBank bank, PalletCommand c)
        {
            IceImage active = bank;
            var locate = c.GetLocate;
            for (int ix = 0; ix < locate.Count; ix++)
            {
                var lo = locate[ix];
                IceImage[] ice = active.InDatas();
                if (lo == LocatC.Under)
                {
                    int n = 0;
                    if (n < ice.Length)
                        active = ice[n];
                }
                else if (lo == LocatC.SecondUndes)
                {
                    int n = 1;
                    if (n < ice.Length)
                        active = ice[n];
                }
                else if (lo == LocatC.Top)
                {
                    int n = ice.Length - 1;
                    if (n > -1)
                        active = ice[n];
                }
            }
            return active;
        }
        /// <summary>
        /// Also turns null slots into empty lists, so later code can read any slot without a null
        /// check.
        /// </summary>
        private static List<IceImage> __TrainData(List<IceImage>[] Layers)
        {
            List<IceImage> Others = new List<IceImage>();
            for (int i = 0; i < Layers.Length; i++)
            {
                if (Layers[i] == null)
                    Layers[i] = new List<IceImage>();
                Others.AddRange(Layers[i]);
            }
            return Others;
        }
        private static List<PalletMapOld> BaseMapsCreate(List<IceImage>[] Layers, Dictionary<Color, int> reacts, bool Reverse)
        {
            List<PalletMapOld> maps = new List<PalletMapOld>();
            List<IceImage> bases = Layers[0];
            foreach (IceImage b in bases)
            {
                var pm = new PalletMapOld(b, reacts, Reverse);
                maps.Add(pm);
            }
            return maps;
        }
        /// <summary>
        /// A border named chng uses the change dictionary, others the normal one. For a
        /// colour-changing map, GetChangeNewMap may return a new base map. These are collected and
        /// added after the loop, so every call sees only the original bases.
        /// </summary>
        private static List<PalletMapOld> BorderMapsCreate(List<IceImage>[] Layers, Dictionary<int, ColorRowLine> dic, Dictionary<Color, int> reacts, ref List<PalletMapOld> Bases)
        {
            List<PalletMapOld> Maps = new List<PalletMapOld>();
            Dictionary<Color, int> bd = Old_Data.BorderDictionary();
            Dictionary<Color, int> bdc = Old_Data.BorderDictionary_Chng();
            List<PalletMapOld> BasePlus = new List<PalletMapOld>();
            foreach (IceImage border in Layers[2])
            {
                PalletMapOld pm = __ChangeNameCheck(border) ? new PalletMapOld(border, bdc) : new PalletMapOld(border, bd);
                Maps.Add(pm);
                if (pm.IsColorChange)
                {
                    var bmap = pm.GetChangeNewMap(Bases, dic, reacts);
                    if (bmap != null)
                        BasePlus.Add(bmap);
                }
            }
            if (BasePlus.Count != 0)
                Bases.AddRange(BasePlus);
            return Maps;
        }
        private static void OtherLayersAdd(IceBank res, IceBank bank, List<IceImage> Used, List<PalletMapOld> Bases, PalletPrime pp)
        {
            foreach (IceImage ice in bank.InDatas())
            {
                // The name test comes first, so a group named cheek, chk or ck is handled as cheek
                // data even if it is a bank. Other banks are walked recursively, and each
                // unclaimed plain image is copied as bytes.
                if (ice.Name == "cheek" || ice.Name == "chk" || ice.Name == "ck")
                    __InCheak(res, ice, Used, Bases, pp);
                else if (ice is IceBank)
                    OtherLayersAdd(res, (IceBank)ice, Used, Bases, pp);
                else if (!Used.Contains(ice))
                {
                    IceByte proper = ice.ToByte();
                    res.Datas.Add(proper);
                }
            }
        }
        private static void __InCheak(IceBank res, IceImage target, List<IceImage> Used, List<PalletMapOld> Bases, PalletPrime pp)
        {
            // Only a PalletName is used for cheeks; for other pallets the group adds nothing. Each
            // unclaimed image is converted with the default cheek data and drawn onto every base
            // map at its top-left.
            PalletName pn = pp as PalletName;
            if (pn != null)
            {
                foreach (IceImage ice in target.InObjects())
                {
                    if (!Used.Contains(ice))
                    {
                        byte[] dt = ice.Data;
                        Size sz = ice.Size;
                        Point pt = ice.LT.ToPoint();
                        //-----------------変更--------------
                        byte[] pdt = CheekOperate.ToCheekByte(dt, sz, pn, pn.Apnd.CheekDefaultData);
                        foreach (PalletMapOld map in Bases)
                            map.CheekOn(pdt, sz, pt);
                    }
                }
            }
        }
        /// <summary>
        /// Sets key 6 to black only in rows that lack it; rows that already have key 6 keep their
        /// colour.
        /// </summary>
        private static void HighDeepBlack(Dictionary<int, ColorRowLine> dic)
        {
            foreach (int i in dic.Keys)
            {
                var ln = dic[i];
                if (!ln.ContainsKey(6))
                {
                    ln.Set(6, Color.FromArgb(0, 0, 0));
                }
            }
        }
        private static bool __ChangeNameCheck(IceImage ly)
        {
            if (ly.Name == "chng") return true;
            return false;
        }
        //----------------------以下RG反転用---------------
        private static IceKeeping Special_PalletReverse(PalletName pd, IceBank bank)
        {//RGを赤緑ft1で透明化する
            List<IceImage>[] Layers = RayerBankSetUp(bank, null);
            List<PalletMapOld> Bases = BaseMapsCreate(Layers, pd.GetReactDic(), true);//辞書でカラーを色番号に分ける
            ColorRowLine cirowL = new ColorRowLine();
            cirowL.Set(1, Color.FromArgb(255, 0, 0));
            var dic = new Dictionary<int, ColorRowLine>() { { 0, cirowL } };
            IceBank res = new IceBank();
            foreach (IceImage ice in bank.InObjects())
            {
                if (Layers[0].Contains(ice))
                {
                    // Bases[ix] lines up with Layers[0][ix] because BaseMapsCreate adds one map
                    // per base image in order. Each base is rendered with a one-row table whose
                    // entry 1 is red, using one colour.
                    int ix = Layers[0].IndexOf(ice);
                    IceView view = new IceView(Bases[ix].BaseCreate(dic, 1), ice.Size, ice.Pos);
                    res.Datas.Add(view);
                }
                if (!Layers[0].Contains(ice) && !Layers[1].Contains(ice)) Layers[2].Contains(ice);
            }
            res.SetComposit(true);
            return res.ToKeep();
        }
    }
    /// <summary>
    /// A navigation path plus the role whose slot receives its images; the step list is filled only
    /// by the static builders below.
    /// </summary>
    class PalletCommand
    {
        public RoleC Role;
        private List<LocatC> Place = new List<LocatC>();
        public PalletCommand() { }
        private void AddLocat(LocatC c)
        {
            Place.Add(c);
        }
        public List<LocatC> GetLocate
        {
            get { return Place; }
        }
        private static List<PalletCommand> commands;
        private static List<PalletCommand> _bComands;
        public static List<PalletCommand> Default
        {
            get
            {
                // Built once under lockObj and then shared: every call returns the same list and
                // command instances. Default paths are base Under, Under; cover Under, Top; border
                // Top, Under.
                lock (lockObj)
                {
                    if (commands == null)
                    {
                        commands = new List<PalletCommand>();
                        PalletCommand base_ = new PalletCommand();
                        base_.AddLocat(LocatC.Under);
                        base_.AddLocat(LocatC.Under);
                        base_.Role = RoleC.Base;
                        PalletCommand cover = new PalletCommand();
                        cover.AddLocat(LocatC.Under);
                        cover.AddLocat(LocatC.Top);
                        cover.Role = RoleC.Cover;
                        PalletCommand border = new PalletCommand();
                        border.AddLocat(LocatC.Top);
                        border.AddLocat(LocatC.Under);
                        border.Role = RoleC.Border;
                        commands.AddRange(new PalletCommand[] { base_, cover, border });
                    }
                }
                return commands;
            }
        }
        public static List<PalletCommand> DirectStack
        {
            get
            {
                // The direct layout has no cover command: base is the bank's first child and
                // border its second.
                lock (lockObj)
                {
                    if (_bComands == null)
                    {
                        _bComands = new List<PalletCommand>();
                        PalletCommand base_ = new PalletCommand();
                        base_.AddLocat(LocatC.Under);
                        base_.Role = RoleC.Base;
                        PalletCommand border = new PalletCommand();
                        border.AddLocat(LocatC.SecondUndes);
                        border.Role = RoleC.Border;
                        _bComands.AddRange(new PalletCommand[] { base_, border });
                    }
                }
                return _bComands;
            }
        }
        /// <summary>
        /// Static field initialisers run before the class's statics are first used, so the lock
        /// object exists before either property locks on it.
        /// </summary>
        static object lockObj = new object();
    }
}

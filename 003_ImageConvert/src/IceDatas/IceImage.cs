/*
 * Holds layer images as raw 4-byte-per-pixel data positioned by their centre point, along with
 * banks that group child layers. IceBank composites lazily: assigning VerID marks it dirty.
 * SetComposit then sizes the canvas from the children's bounds through BankSub.Composit_CanvasSize
 * and copies each child in at its offset. ViewBank walks its children into a display list,
 * applying clip and position modifiers and collapsing nested view banks by blending two views.
 * BankSub.OverRide merges one bank tree into another and assigns a fresh VerID, which forces
 * recomposition.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ImageCD;
using ImageConvert;
using ImageConvert.ByteImages;
using PsdConvert;
using IceDatas;
using GeneralR;

namespace IceDatas
{
    public abstract class IceImage : IceData,ICipe
    {

        protected string name;
        public override string Name { get => name; set => name = value; }
        public override bool Clip { get => false; set { } }
        /// <summary>
        /// Stored as PointF, but the Point getter truncates to int. InfoSet(LayerData) writes the
        /// float centre directly.
        /// </summary>
        protected PointF point = Point.Empty;
        public override Point Point { get => new Point((int)point.X, (int)point.Y); set => point = value; }
        protected Size size =Size.Empty;
        public override Size Size { get => size; set => size = value; }
        /// <summary>
        /// Gives the top-left corner from the centre. For example, Point (100,50) and Size 30x20
        /// give (85,40). Integer halving drops odd remainders, so width 31 subtracts 15.
        /// </summary>
        public (int,int) LT
        {
            get
            {
                int l=Point.X-(Size.Width/2);
                int t=Point.Y-(Size.Height/2);
                return (l,t);
            }
        }
        /// <summary>
        /// The getter carries only the point, with default zoom and alpha. The setter adds value's
        /// point to the current Point instead of replacing it and ignores zoom and alpha. For
        /// example, (10,10) plus (5,-2) gives (15,8). Constructors start from an empty point, so
        /// there it acts as a plain assignment.
        /// </summary>
        public override Pos Pos { get => new Pos(Point);
            set=>  Point = new Point(Point.X + value.Point.X, Point.Y + value.Point.Y);
        }
        protected byte[] data;
        public override byte[] Data { get => data;  }
        /// <summary>
        /// Only IceView and its subclasses hold a bitmap. Here Img reads null and writing it
        /// throws.
        /// </summary>
        public override Bitmap Img { get =>null; set => throw new Exception();}

        /// <summary>
        /// When sizeset is false, size stays Size.Empty, as it does for SetTop and ZeroSizeData.
        /// </summary>
        public void InfoSet(LayerData ly,bool sizeset)
        {
            //必ず外部でopacを入れる。psdopacをexecute

            name = ly.Name;
            point = ly.CenterPoint;
            if (sizeset)Size = ly.Size;
            Clip = ly.Clipping;
        }
        public void InfoSet(IceData data,bool sizeset)
        {
            //必ず外部でopacを入れる。psdopacをexecute
            name = data.Name;
            Point = data.Point;
            if (sizeset) Size = data.Size;
            Clip = data.Clip;
        }
        /// <summary>
        /// An IceView passes its existing bitmap along. Other images have their bytes decoded into
        /// a new bitmap.
        /// </summary>
        public IceView ToView()
        {
            if (this is IceView) return new IceView(Img, Size, this.Pos);
            return new IceView(Data, Size, this.Pos);
        }
        /// <summary>
        /// Passes Point rather than Pos, so IceKeeping rebuilds zoom from its own ReadZoom.
        /// </summary>
        public IceKeeping ToKeep()
        {
            return new IceKeeping(Data, Size, Point);
        }
        public IceByte ToByte()
        {
            return new IceByte(Data, Size,this.Pos);
        }
        public virtual bool NeedComposit { get => false; }

        public void SetComposit() { SetComposit(false); }
        public virtual void SetComposit(bool straight) { }
        public IceImage[] InDatas() { return InDataList().ToArray(); }
        /// <summary>
        /// For a bank, this returns a new list of its direct children and throws if any entry is
        /// not an IceImage, including null, SetUnder or PosData. Reversing affects only the new
        /// list. A non-bank returns a list holding only itself.
        /// </summary>
        public List<IceImage> InDataList(bool reverse=false)
        {
            if (this is IceBank)
            {
                List<IceData> l = ((IceBank)this).Datas;
                List<IceImage> ans = new List<IceImage>();
                foreach (IceData d in l)
                {
                    if(d is IceImage img)ans.Add(img);
                    else throw new Exception();
                }
                if (reverse) ans.Reverse();
                return ans;
            }
            else return new List<IceImage>() { this };
        }
        /// <summary>
        /// Flattens depth first. Nested banks are replaced by their leaf images and never appear
        /// themselves. For a plain image, the result holds only that image.
        /// </summary>
        public List<IceImage> InObjects()
        {
            List<IceImage>  ans = new List<IceImage>();
            foreach (IceData d in InDatas())
            {
                if (d is IceBank) 
                {
                    List<IceImage> list = ((IceBank)d).InObjects();
                    ans.AddRange(list);
                    continue;
                }
                else if (d is IceImage)
                {
                    ans.Add((IceImage)d);
                    continue;
                }
                else throw new Exception();
            }
            return ans;
        }
        public List<ICipe> InCdatas() { return InDataList().Select(d => (ICipe)d).ToList(); }
        public List<ICipe> InClayers() { return InObjects().Select(d => (ICipe)d).ToList(); }

        /// <summary>
        /// Returns a new CipeFlag on each read, and assigned values are discarded.
        /// </summary>
        public CipeFlag FlagData { get => new CipeFlag();  set { } }
        public virtual string VerID { get => null; set { } }
    }

    public class IceByte:IceImage
    {
        public IceByte()
        {
        }
        public IceByte(LayerData ly)
        {
            InfoSet(ly, true);
            data = ly.FullData;
        }
        public IceByte(IceBank bank)
        {
            // Copies the bank's Data reference as it stood after its last composite. ToOneByte
            // does not composite first.
            InfoSet(bank, true);
            data = bank.Data;
        }
        public IceByte(Bitmap im,Point p)
        {
            // A null bitmap leaves data null and Size empty.
            if (im == null)
            {
                Size = Size.Empty;
                return;
            }
 
            Size = new Size(im.Width, im.Height);//サイズを記録しておく
            im = BitmapConvert.ZoomChange(im, Size);
            data = BitmapConvert.ToByteData(im);
            Pos = new Pos(p);
        }
        
        /// <summary>
        /// With null bytes, size, point and data all stay at their empty defaults.
        /// </summary>
        public IceByte(byte[] bt,Size s,Pos p)
        {
            //s:ビットマップサイズ 
            //bt:byte
            if (bt == null) return;

            data = bt;
            Pos = p;
            size = s;
        }
    }

    /// <summary>
    /// The composited flag makes NeedComposit true until SetComposit runs, and true again whenever
    /// VerID is assigned.
    /// </summary>
    public class IceBank : IceByte,ICbank,ICipe
    {
        public bool Open;
        protected List<IceData> datas = new List<IceData>();
        public List<IceData> Datas { get { return datas; } }
        string verID;
        public override string VerID { get => verID; set { verID = value;composited = false; } }
        bool composited;
        public override bool NeedComposit { get => !composited; }
        /// <summary>
        /// The flag is set before any work, so a repeated or nested call returns at once. When
        /// straight is true, nested banks are flattened into leaves. Otherwise direct children are
        /// used, and Composit_CanvasSize first composites child banks into their own Data. Offsets
        /// are centre differences: bank (50,50) and child (60,40) give p=(10,-10).
        /// </summary>
        public override void SetComposit(bool straight)
        {
            if (!NeedComposit) return;

            composited = true;
            List<IceImage> objects = null;
            if (straight) objects = InObjects();
            else objects = InDataList();

            BankSub.Composit_CanvasSize(objects, this);//親から全ての範囲ObjsのもとにもとめたSize/Pointで出力用キャンバスが作られる

            // When no child has positive width and height, the bank ends with no data and an empty
            // size.
            if (size.IsUnUse())
            {
                data = null;
                size = Size.Empty;
                return;
            }
            data = new byte[size.Width * size.Height * 4];
            foreach (IceImage d in objects)
            {
                Point p = new Point(d.Point.X - Point.X, d.Point.Y - Point.Y);
                ByteComposite.ByteCanvas(data, size, p, d.Data, d.Size);
            }
        }
        public IceImage ToOneByte()
        {
            return new IceByte(this);
        }

        public IceBank()
        {

        }
        /// <summary>
        /// Stores the given image references themselves; they are not copied.
        /// </summary>
        public IceBank(List<IceImage> ins)
        {
            foreach (IceImage d in ins)
            {
                datas.Add(d);
            }
        }


    }
    public class ViewBank:IceBank
    {
        /// <summary>
        /// Keeps a stack of group start indexes in underCount. SetUnder records the current arrange
        /// count and goes one level deeper. SetViewTop goes one level up (never below 0) and flags
        /// that the next clip item applies to the whole group. For example, [SetUnder, A, B,
        /// SetViewTop, clip PosData]: underCount[1]=0, A and B are added, and the clip then moves
        /// both A and B. ClipOperate changes the child objects themselves, so calling this again
        /// applies the modifiers again. Nesting must stay under 254 levels.
        /// </summary>
        public List<IceData> GetArrangeDatas()//表示用ictサイズ計算　画像構築
        {
            List<IceData> arrange = new List<IceData>();
            bool lastUnvs = false;
            int batCount = 1;
            int firstnaka = 0;

            int[] underCount = new int[255];
            foreach (IceData data in datas)
            {

                // lastUnvs is not reset here, so consecutive clip items after a SetViewTop all
                // apply to the same group.
                if (data.Clip)
                {
                    if (lastUnvs)
                    {
                        for (int i = underCount[batCount]; i < arrange.Count; i++)
                        {
                            IceData target = arrange[i];
                            data.ClipOperate(target);
                        }
                    }
                    else 
                    {
                        if(arrange.Count>0)
                        data.ClipOperate(arrange[arrange.Count-1]);
                    }
                    continue;//結果クリップを抜けた後の設定
                }
                if (data.GetType() == typeof(SetUnder))
                {
                    underCount[batCount] = firstnaka;
                    batCount++;
                    lastUnvs = false; continue;
                }
                if (data.GetType() == typeof(SetViewTop)) { batCount = Math.Max(0, batCount - 1); lastUnvs = true; continue; }

                if (data.AllClip)
                {
                    // An AllClip item applies to everything from the start recorded for the
                    // enclosing level onward.
                    for (int i = underCount[Math.Max(0,batCount - 1)]; i < arrange.Count; i++)
                    {
                        data.ClipOperate(arrange[i]);
                    }
                    continue;
                }
                if (data is ViewBank)
                {
                    IceView view = ((ViewBank)data).CrossCompo();
                    lastUnvs = false;
                    arrange.Add(view);
                    firstnaka++;
                    continue;
                }
                lastUnvs = false;
                // Any remaining child must be an IceView, or this cast throws.
                arrange.Add((IceView)data);
                firstnaka++;
            }

            return arrange;
        }

        /// <summary>
        /// With 0 items this returns an empty view, with 1 item it returns that view, and with more
        /// than 2 it returns an empty view. Exactly two non-empty views are blended after their
        /// zooms are matched. The result is placed at the bank centre scaled by the larger zoom.
        /// </summary>
        IceView CrossCompo()
        {
            //0000000000000000000000000000000000000000000000000000000000000
            //同じポジションに全景を合成したIceViewを生成と正常な風景キャンバスを残す。
            //0000000000000000000000000000000000000000000000000000000000000

            List<IceData> datas = GetArrangeDatas();
            if (datas.Count == 0) return new ZeroSizeData();
            if (datas.Count == 1) return (IceView)(datas)[0];

            if (datas.Count != 2) return new ZeroSizeData();

            //☆-ここまで

            IceView dataA = (datas[0] is IceView ? (IceView)datas[0] : new ZeroSizeData());
            IceView dataB = (datas[1] is IceView ? (IceView)datas[1] : new ZeroSizeData());

            if (dataA is ZeroSizeData) return dataB;
            if (dataB is ZeroSizeData) return dataA;


            float difZoom, maxZoom;
        
            //ポジションを正規化
            PosCompere(dataA, dataB, out maxZoom, out difZoom);

            //zoom合せ
            ZoomNomalize(dataA, dataB, difZoom);

            //キャンバスサイズ
            List<IceImage> objects = new List<IceImage>() { dataA, dataB };
            byte[] target = SetComposit_Cross(objects);
            if (Size == Size.Empty) return new ZeroSizeData();
           
            // For example, bank Point (40,20) with maxZoom 2 gives point (80,40) and PrimeZoom 2.
            Pos p = new Pos(Point) * maxZoom;

            return new IceView(target, Size, p);
        }

        /// <summary>
        /// Each Pos is divided by its own zoom, so both end at zoom 1. For example, zoomA=2 and
        /// zoomB=1 give max=2 and dif=2. A's coordinates are halved, and B is unchanged.
        /// </summary>
        private static void PosCompere(IceView dataA, IceView dataB, out float max, out float dif)
        {
            Pos Apos = dataA.Pos;
            Pos Bpos = dataB.Pos;

            float zoomA = Apos.PrimeZoom;
            float zoomB = Bpos.PrimeZoom;


            max = zoomA > zoomB ? zoomA : zoomB;
            dif = zoomA / zoomB;

            Apos *= (1 / zoomA);
            Bpos *= (1 / zoomB);

            dataA.Pos = Apos;
            dataB.Pos = Bpos;
        }
        /// <summary>
        /// When dif=2, B is chosen and factor 0.5 is used, so both B's bitmap and its Pos are
        /// halved. When dif is below 1, A is scaled by dif. Equal zooms change nothing.
        /// </summary>
        private static void ZoomNomalize(IceView dataA, IceView dataB, float difZoom)
        {
            IceView IV = null;
            if (difZoom > 1) { IV = dataB; difZoom = 1 / difZoom; }
            else if (difZoom < 1) { IV = dataA; }
            else return;
            IV.Img = BitmapConvert.ZoomChange(IV.Img, difZoom);
            IV.Pos = IV.Pos * difZoom;
        }

        /// <summary>
        /// Composit_CanvasSize overwrites this bank's Size and Point from the two views' Size and
        /// Point properties. Each view's current Img, which may have been resized, is placed at its
        /// Point. The second view's PrimeAlpha is passed as the blend alpha.
        /// </summary>
        private byte[] SetComposit_Cross(List<IceImage> list)
        {
            BankSub.Composit_CanvasSize(list, this);//親から全ての範囲ObjsのもとにもとめたSize/Pointで出力用キャンバスが作られる
            if (size == Size.Empty) return null;
            byte[] v = new byte[size.Width * size.Height * 4];
            ImageMap mapA = new ImageMap(v, size, Point);
            IceView data0 = list[0] as IceView;
            ImageMap mapB = new ImageMap(BitmapConvert.ToByteData(data0.Img), data0.Img.Size, data0.Point);
            IceView data1 = list[1] as IceView;
            ImageMap mapC = new ImageMap(BitmapConvert.ToByteData(data1.Img), data1.Img.Size, data1.Point);
            float alpha1 = data1.Pos.PrimeAlpha;
            mapA.CrossCompo2(mapB,1, mapC,1,alpha1);
            return v;

        }


        /// <summary>
        /// The caller owns the returned bitmap. Building the arrangement runs the clip modifiers,
        /// which move child positions as a side effect.
        /// </summary>
        public Bitmap OutPutImage(Size size)
        {
            Bitmap bmp = new Bitmap(size.Width, size.Height);
            using (Graphics mapG = Graphics.FromImage(bmp))
            {
                List<IceData> arrange = GetArrangeDatas();
                foreach (IceData data in arrange)
                {
                    ImageDrawD.DrawToBitmap(mapG, size, data.Img, data.Pos);
                }
            }
            return bmp;
        }
    }


    public static class BankSub
    {
        public static void Composit_CanvasSize(IceBank bank)
        {
            Composit_CanvasSize(bank.InObjects(), bank);
        }
        /// <summary>
        /// Builds the union of the children's centre-based boxes. For example, A with centre
        /// (10,10) and size 20x20 spans 0..20. B with centre (40,10) and size 10x10 spans 35..45 by
        /// 5..15. The result is Size 45x20 with centre (22,10).
        /// </summary>
        public static void Composit_CanvasSize(List<IceImage> Ds,IceBank bank)
        {
            int? l=null;
            int? r=null;
            int? t=null;
            int? b=null;
            foreach (IceImage ds in Ds)
            {
                if (ds is IceBank)
                {
                    // Child banks are composited first, so their Size and Point reflect their own
                    // content before being measured.
                    ds.SetComposit(); 
                }
                if (ds.Size.Width <1) continue;
                if (ds.Size.Height < 1) continue;

                int widthH=ds.Size.Width ;
                int heightH = ds.Size.Height;
                int left = ds.Point.X - (widthH / 2);
                int right = left + ds.Size.Width;
                int top = ds.Point.Y - (heightH / 2);
                int bottom = top + ds.Size.Height;

                if (t is null || t > top) t = top;
                if (b is null || b < bottom) b = bottom;
                if (r is null || r < right) r = right;
                if (l is null || l > left) l = left;
            } 

            // When no child has positive width and height, Size becomes empty and Point is left as
            // it was.
            if (l is null) 
            {
                bank.Size = Size.Empty;
                return;
            }
            int w=r.Value-l.Value;
            int h = b.Value - t.Value;
            bank.Size = new Size(w,h);
            bank.Point = new Point(l.Value+w/2, t.Value+h/2);
        }

        /// <summary>
        /// A null target throws. This goes through InDatas, which throws on any entry that is not
        /// an IceImage.
        /// </summary>
        public static bool IsEmpty(IceBank target)
        {
            if (target == null) throw new Exception();

            bool isEmpty = true;
            foreach (IceImage l in target.InDatas())
            {
                if (l != null) { isEmpty = false; break; }
            }
            return isEmpty;
        }
        public static void ToEmpty(IceBank target)
        {
            if (target.Datas.Count == 0) return; else target.Datas.Clear();
        }
        /// <summary>
        /// Merges by index. cat is padded with ZeroSizeData up to dog's length. Each non-null dog
        /// entry replaces cat's entry, except that two banks are merged recursively and cat's bank
        /// object is kept. A null dog entry keeps cat's entry. Finally cat is trimmed to dog's
        /// length, so a 3-item cat merged with a 2-item dog ends with 2 items.
        /// </summary>
        public static void OverRide(IceBank cat,IceBank dog)
        {
            List<IceData> targets = dog.Datas;
            for (int i = 0; i < targets.Count; i++)
            {
                if (cat.Datas.Count < (i + 1)) cat.Datas.Add(new ZeroSizeData());
                if (targets[i] != null)
                {
                    if (cat.Datas[i] is IceBank && targets[i] is IceBank)
                    {
                        OverRide((IceBank)cat.Datas[i], (IceBank)targets[i]);
                    }
                    else
                    {
                        cat.Datas[i] = targets[i];
                    }
                }
            }
            if (cat.Datas.Count > targets.Count)
            {
                cat.Datas.RemoveRange(targets.Count, cat.Datas.Count - targets.Count);
            }

            // The new VerID clears composited, so the next SetComposit rebuilds this bank.
            // Recursion does the same for each merged inner bank.
            cat.VerID= DalnoBex.MyRandom.Get(8);
        }


    }
}

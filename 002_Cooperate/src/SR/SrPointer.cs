/*
 * Maps between screen pixels and SR grid cells and stores selection data. SrPointer keeps the
 * pixel edges of the columns (xs) and rows (ys). It turns cell indices into pixel rectangles and
 * pixel points back into cell indices. RegionData and RegionSideData store their values offset by
 * one so that Rectangle.Empty and Point.Empty can mean "unset". The remaining classes mostly hold
 * data; SrBlock links blocks into nested joins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalnoBex;
using System.Windows.Forms;
using System.Drawing;

namespace Cooperate.SR
{
    // SR座標の抽出の機能処理
    // マウスの座標をSR座標とマッチングさせる工程
    internal class SrPointer
    {
        /// <summary>
        /// Edge positions: n cells need n+1 edges, so NotEmpty requires at least 2 entries in each
        /// array.
        /// </summary>
        private int[] xs;
        private int[] ys;
        internal bool NotEmpty ()
        {
            if (xs == null || ys==null) { return false; }
            if (xs.Length < 2 || ys.Length < 2) { return false; }
            return true;
        }
        internal void SetPoints(int[] XX, int[] YY)
        {
            xs = XX;
            ys = YY;
        }
        internal void GetPoints(out int[] XX, out int[] YY)
        {
            XX = xs;
            YY = ys;
        }

        // sr座標における一マスの範囲を取る
        internal Rectangle GetRegion(Point p)
        {
            int x = p.X;
            int y = p.Y;
            return GetRegion(x, y);
        }
        internal Rectangle GetRegion (int x, int y)
        {
            if (!NotEmpty()) { return Rectangle.Empty; }
            // Valid cell indices are 0..Length-2. Example: with xs {0,10,25}, x=1 gives X 10 and
            // width 15.
            if (x < 0 || xs.Length - 2 < x) { return Rectangle.Empty; }
            if (y < 0 || ys.Length - 2 < y) { return Rectangle.Empty; }
            int w = xs[x + 1] - xs[x];
            int h = ys[y + 1] - ys[y];
            return new Rectangle (xs[x],ys[y],w,h);
        }
        // cont座標版
        internal Rectangle GetRegion_Cont(int x, int y)
        {
            return GetRegion_Cont(new Point(x, y));
        }
        internal Rectangle GetRegion_Cont(Point p)
        {
            // The point is converted with PreAddress.ContToAll before the cell lookup.
            return GetRegion(PreAddress.ContToAll(p));
        }

        // strを右下に広げる
        internal Rectangle GetRegionRange(Rectangle rect)
        {
            // Spans from the cell at the top-left corner to the cell at (Right, Bottom) and is
            // empty if either cell is out of range. Example: with xs {0,10,25}, X 0 and Width 1
            // span pixels 0 to 25.
            Rectangle west = GetRegion(rect.X, rect.Y);
            Rectangle east = GetRegion(rect.Right, rect.Bottom);

            if (!west.IsEmpty && !east.IsEmpty)
            {
                int x = west.X;
                int y = west.Y;
                int rx = east.Right - x;
                int ry = east.Bottom - y;
                return new Rectangle(x, y, rx, ry);
            }
            else { return Rectangle.Empty; }
        }


        // 逆向き
        // g座標からsr座標を取る
        // 引数がg座標であるとする
        internal Point BackPoint(Point m)
        {
            return BackPoint(m.X, m.Y);
        }
        internal Point BackPoint (int mX , int mY)
        {
            int x = BackOneSrch(xs, mX);
            int y = BackOneSrch(ys, mY);
            return new Point(x, y);
        }
        /// <summary>
        /// Returns the index of the cell containing the pixel: -1 if the pixel is before the first
        /// edge, -2 if it is at or past the last edge. Example: with xs {0,10,25}, 12 gives 1, -3
        /// gives -1 and 30 gives -2.
        /// </summary>
        private int BackOneSrch(int[] ns, int mouse)
        {
            for (int i = 0; i < ns.Length; i++)
            {
                if (mouse < ns[i]) { return i - 1; }
            }
            return -2;
        }
        // 引数は実座標
        internal Rectangle BackPointRange(Rectangle rect)
        {
            Point come = BackPoint(rect.X, rect.Y);
            Point leave = BackPoint(rect.Right, rect.Bottom);
            int cX = come.X;
            int cY = come.Y;
            int lX = leave.X;
            int lY = leave.Y;
            // Empty when both corners fall off the same side of the grid on either axis. Otherwise
            // a negative start clamps to 0 and an end of -1 or -2 clamps to the last cell.
            if (cX < 0 && lX<0 && cX==lX || 
                cY < 0 && lY < 0 && cY == lY) { return Rectangle.Empty; }
            int AX = cX < 0 ? 0 : cX;
            int BX = lX < 0 ? xs.Length - 2 : lX ;
            int AY = cY < 0 ? 0 : cY;
            int BY = lY < 0 ? ys.Length - 2 : lY;
            // Width and height are index differences, which is the inclusive form
            // RegionData.SetData takes.
            return new Rectangle(AX, AY, BX - AX, BY - AY);
        }
    }

    // sr選択範囲のデータまとめ
    // selecter.leftは減算表示で取る
    internal class RegionData
    {
        /// <summary>
        /// Sizes are stored one larger than the inclusive point form, so a single cell has width 1
        /// and is not empty, while Rectangle.Empty is.
        /// </summary>
        Rectangle core;
        internal Rectangle Drawer;
        internal bool IsEmpty
        {
            get
            {
                return core.Width < 1 || core.Height < 1;
            }

        }
        internal void SetData(int x, int y, int r, int b)
        {
            // x, y, r and b are inclusive cells. Example: (2,3,4,3) stores a 3x1 core.
            Rectangle adn = new Rectangle(x, y, r - x, b - y);
            SetData(adn);
        }
        internal void SetData(Rectangle r)
        {
            r.Width++;
            r.Height++;
            core = r;
        }
        // ポイント指定の当たり判定したいときの矩形
        internal Rectangle GetPointRect()
        {
            Rectangle r = core;
            r.Width--;
            r.Height--;
            return r;
        }

        /// <summary>
        /// Drawerを含め上書き
        /// </summary>
        /// <param name="data"></param>
        internal void DataCopy (RegionData data)
        {
            core = data.core;
            Drawer = data.Drawer;
        }
        /// <summary>
        /// Drawerを含め消去
        /// </summary>
        internal void Reset ()
        {
            core = Rectangle.Empty;
            Drawer = Rectangle.Empty;
        }
    }

    // regionの右と下のだけ取る
    internal class RegionSideData
    {
        Point core;
        internal bool IsEmpty
        {
            get
            {
                return core.IsEmpty;
            }
        }
        internal void SetData (Point p)
        {
            SetData(p.X, p.Y);
        }
        internal void SetData (int x , int r)
        {
            // The one-cell offset lets Point.Empty mean "unset": SetData(0,0) stores (1,1).
            // Storing (-1,-1) would read back as empty.
            core = new Point(x + 1, r + 1);
        }
        internal Point GetData()
        {
            Point p = core;
            p.X--;
            p.Y--;
            return p;
        }

        /// <summary>
        /// 上書き
        /// </summary>
        /// <param name="data"></param>
        internal void DataCopy(RegionSideData data)
        {
            core = data.core;
        }
        /// <summary>
        /// 消去
        /// </summary>
        internal void Reset()
        {
            core = Point.Empty;
        }
    }

    // regionになにかをこの形式ではめ込んでるだけ
    class GroupData
    {
        // drawerが全体範囲 headが表示した名前の枠
        internal Rectangle HeadRect { get; set; }
        internal RegionData Region = new RegionData();
    }

    // 出力の為のデータクラスあいドル(必要になる前提条件も含めてだ)
    class SendNewData
    {
        internal bool HighActive { get; set; }
        internal RegionData Region = new RegionData();
        internal SendInRects Rects = new SendInRects();
        internal SendInOption Option = new SendInOption();
    }

    /// <summary>
    /// 施行
    /// </summary>
    // 範囲リクトの情報
    class SendInRects
    {
        internal Rectangle HeadRect { get; set; }
        internal Rectangle SdRect { get; set; }
        internal Rectangle RtRect { get; set; }
        internal Rectangle RunRect { get; set; }
        internal Rectangle CofRect { get; set; }
    }
    //オプション系の情報
    class SendInOption
    {
        internal bool GroupOn { get; set; }
        internal bool OutSimpleRange { get; set; }
        internal string MyName { get; set; }
        internal string HeadName { get; set; }
    }

    // 出力の選択範囲
    class RegionDataS : RegionData
    {
        internal string PathHead
        {
            get { return Option.HeadName; }
        }

        internal bool HighActive { get; set; }
        internal bool GroupOn { get; set; }
        
        // drawerが全体範囲 headが表示した名前の枠
        internal Rectangle HeadRect { get; set; }
        internal Rectangle SdRect { get; set; }
        internal Rectangle RtRect { get; set; }
        internal Rectangle RunRect { get; set; }
        internal Rectangle CofRect { get; set; }
        internal SendOptionData Option = new SendOptionData();
    }
    // 最近どうしてもファイルパスに頭につけたくて化け物染みたコードが出來る
    class SendOptionData
    {
        internal string MyName { get; set; }
        internal string HeadName { get; set; }

        // 空ならくそのまま
        internal bool IsEmpty()
        {
            // Returns true only when both names are null; an empty string still counts as set.
            if (HeadName != null) { return false; }
            if (MyName != null) { return false; }
            return true;
        }
    }

    // attrディクショナリーをキャンセル(それはもう段違いにやりやすくなる)
    // 抹消してしまっていいぞ、dataの名前は今後uData
    // 属性3つからキューブに
    class SrCube
    {
        internal int X { get; set; }
        internal int Y { get; set; }
        internal Rectangle Rect { get; set; }
        internal ImageCD.CipeData MyData { get; set; }
        internal string MyID { get; set; }
        internal bool Open { get; set; }
        internal bool IsBank { get; set; }
        internal bool IsZero { get; set; }
        internal bool IsDeep { get; set; }
    }

    // 持ってるキューブと、連結する他のブロックを持つ
    // 自分が持っている連結先ブロックのなかに
    // 連結方向ごとにブロックを作る
    // そこにはまたブロックが加わりうる
    class SrBlock
    {
        private List<SrBlock> blocks = new List<SrBlock>();
        internal bool IsBank { get; set; }
        internal bool IsDeepBank { get; set; }
        
        internal bool IsRegardBank
        {
            get
            {
                // True when any block reachable through the joins, searched recursively but not
                // counting this block, holds a cube. The joins must not loop back to this block,
                // or GetAllJoins never finishes.
                return GetAllJoins().Where(b => b.IsCubeSetted).Count() > 0;
            }
        }
        internal bool IsCubeSetted
        {
            get
            {
                return MyCube != null;
            }
        }
        internal void AddBlocks (List<SrBlock> bs)
        {
            // An empty list is ignored.
            if (bs.Count == 0) { return; }
            this.blocks.AddRange(bs);
        }
        internal void SetCube (SrCube cb)
        {
            MyCube = cb;
            // This only ever sets IsBank to true; a cube that is not a bank leaves an earlier true
            // in place.
            if (cb.IsBank) { IsBank = true; }
        }
        internal List<SrBlock> GetJoins ()
        {
            // Returns a new list, so callers cannot change this block's joins through it.
            return blocks.ToList();
        }
        internal SrCube GetCube ()
        {
            return MyCube;
        }
        private SrCube MyCube;
        private List<SrBlock> GetAllJoins()
        {
            
            List<SrBlock> all = new List<SrBlock>();
            foreach (SrBlock sr in GetJoins())
            {
                all.Add(sr);
                all.AddRange (sr.GetAllJoins());
            }
            return all;
        }
    }
}

/*
 * Keeps the current view point as a map part plus a column xx and a row yy, and converts between
 * whole-screen addresses and these indices. SetAddress classifies an address with PreAddress and
 * stores the indices, and GetViewPoint turns them back into a screen point. FrameSlideUnit and
 * PreviewUnit read and move the column through GetX, NextX, BackX and SetX.
 */
using DalnoBex;
using System.Windows.Forms;
using System.Drawing;

namespace Cooperate.SR
{
    /// <summary>
    /// 中心地点保持のクラス 一人三役(違うか・・)
    /// ・画面上でに入った場合
    /// ・画面上の場所を伝える
    /// ・容量に変化あった場合の対応
    /// </summary>
    internal class ViewPointData : SrUnderUnit
    {
        /// <summary>
        /// ほんマッピングと呼ぶべきか・・
        /// 変数の宣言では番地はすべて不変で見ることができない
        /// </summary>
        /// <param name="address"></param>
        internal void SetAddress(Point address)
        {
            // For Compo only xx is updated; for Cont the row also passes through RowChangeFull.
            // For any other part only map changes, and the old xx and yy remain.
            map=PreAddress.GetPart(address);
            if(map == MapPart.Compo)
            {
                xx= PreAddress.AllToCompo(address);
            }
            else if (map == MapPart.Cont)
            {
                Point p = PreAddress.AllToCont(address);
                int R=unit.FL.Base.RowChangeFull(p.Y);
                xx= p.X;
                yy= R;
            }
        }
        internal Point GetViewPoint()
        {
            if(map==MapPart.Compo)
            {
                return new Point(PreAddress.CompoToAll(xx), 0);
            }
            else if(map==MapPart.Cont)
            {
                int yr = unit.FL.Base.TryRowChangeView(yy);
                int xp = PreAddress.CompoToAll(xx);
                int yp = PreAddress.HeadToAll(yr);
                return new Point(xp, yp);
            }
            else
            {
                return Point.Empty;
            }
        }
        internal int GetX() { return xx; }
        internal Point GetXY() { return new Point(xx, yy); }
        internal MapPart GetPart() { return map; }
        internal bool IsRightMap() { return ((map == MapPart.Compo)||(map == MapPart.Cont)); }
        internal bool IsUnderMap() { return ((map == MapPart.Head) || (map == MapPart.Cont)); }
        /// <summary>
        /// There is no bounds check here; FrameSlideUnit keeps the column in range before calling
        /// these.
        /// </summary>
        internal void NextX() { xx++; }
        internal void BackX() { xx--; }
        internal void SetX(int X) { xx = X; }
        internal void Reset() { xx=0; yy = 0; map = MapPart.Empty; }

        MapPart map = MapPart.Empty;
        private int xx;
        private int yy;

    }
}

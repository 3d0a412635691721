/*
 * Holds pointer-related state. SelecterData keeps the current selection as a point, a rectangle, a
 * region and two side markers. MenuReadyData records what was under the pointer when a menu
 * opened, and each setter also records in Ptn which of the three items is the current one.
 */
using System.Drawing;

namespace Cooperate.SR
{
    // 選択範囲を取るために使おうと思った
    // 種々のポインタ系はここに置く
    class SelecterData
    {
        internal Point PointS = Point.Empty;
        internal Rectangle Selecter = Rectangle.Empty;
        internal RegionData RegionS = new RegionData();
        internal RegionSideData TopRegion = new RegionSideData();
        internal RegionSideData HeadRegion = new RegionSideData();
    }

    // menuが開いたときにどこが選ばれてたかなどの
    // 有効だけど選んでないデータを格納する
    class MenuReadyData
    {
        internal Point Address { get; set; }
        internal RegionDataS Send { get; set; }
        internal GroupData Group { get; set; }

        internal void SetAddress (Point p)
        {
            Address = p;
            Ptn = MeadyPtn.Main;
        }
        internal void SetSend(RegionDataS sd)
        {
            Send = sd;
            Ptn = MeadyPtn.Send;
        }
        internal void SetGroup(GroupData sd)
        {
            Group = sd;
            Ptn = MeadyPtn.Group;
        }
        internal void Reset()
        {
            // Only Ptn goes back to Main; Address, Send and Group keep their last values.
            Ptn = MeadyPtn.Main;
        }

        // フォーカスされてるのがどこか
        internal MeadyPtn Ptn { get; set; }

    }
}

/*
 * Splits a panel into four areas around a vertical strip at X and a horizontal strip at Y, each Sp
 * = 8 pixels wide, and numbers them: 1 top-left, 2 bottom-left, 3 top-right, 4 bottom-right, 5 the
 * vertical strip and 6 the horizontal strip. GetPtn maps a point to its number and GetMap maps a
 * number to a rectangle sized to the control. MapCodeData stores such a number with tests on it,
 * RightMapData cuts a control into three horizontal bands, and SelectData turns a clicked grid
 * cell into a code from 1 to 4.
 */
using System.Windows.Forms;
using G = DalnoBex;
using System.Drawing;
using System.Collections.Generic;

namespace Cooperate.SSR
{
    //Ssの全体区画
    class MainMapData
    {
        internal int X { get; set; } = 100;
        internal int Y { get; set; } = 60;
        internal int Sp { get { return 8; } }

        //必要なもの
        //地点から番号を出すやつ
        internal int GetPtn(int x, int y)
        {
            // Strips are tested before the areas and the vertical strip first, so where the strips
            // cross the code is 5. Example with X 100: x from 100 to 107 gives 5 for any y.
            if (X <= x && x < X + Sp) return 5;
            if (Y <= y && y < Y + Sp) return 6;
            if (x < X)
            {
                if (y < Y)
                {
                    return 1;
                }
                else
                {
                    return 2;
                }
            }
            else
            {
                if (y < Y)
                {
                    return 3;
                }
                else
                {
                    return 4;
                }
            }
        }

        //番号から地帯を出すやつ
        internal Rectangle GetMap(int ptn, Control c)
        {
            if (ptn == 1) return new Rectangle(0, 0, (X), (Y));
            if (ptn == 2) return new Rectangle(0, (Y), (X), (c.Height - Y));
            // Areas 3 and 4 start at X and areas 2 and 4 start at Y, so their rectangles overlap
            // the strips.
            if (ptn == 3) return new Rectangle((X), 0, (c.Width - X), (Y));
            if (ptn == 4) return new Rectangle((X), (Y), (c.Width - X), (c.Height - Y));

            if (ptn == 5) return new Rectangle((X), 0, (Sp), (c.Height));
            if (ptn == 6) return new Rectangle(0, (Y), (c.Width), Sp);
            // Any other number, including 0, gives an empty rectangle.
            return Rectangle.Empty;
        }
    }

    class MapCodeData
    {
        int code { get; set; }

        internal void Set(int n) { code = n; }
        internal int Code { get { return code; } }
        internal void Reset() { code = 0; }
        /// <summary>
        /// Code 0 means no area, and Reset returns to it.
        /// </summary>
        internal bool IsEmpty { get { return code == 0; } }

        internal bool IsFirst { get { return code == 1; } }
        internal bool IsSecond { get { return code == 2; } }
        internal bool IsThird { get { return code == 3; } }
        internal bool IsCont { get { return code == 4; } }

        internal bool IsBorder { get { return code == 5 || code == 6; } }
        internal bool IsBorderS { get { return code == 5; } }
        internal bool IsBorderV { get { return code == 6; } }

        internal bool IsSide { get { return code == 1 || code == 3; } }
        internal bool IsFront { get { return code == 1 || code == 2; } }
        internal bool IsRight { get { return code == 3 || code == 4; } }
        internal bool IsUnder { get { return code == 2 || code == 4; } }
        internal bool IsFourMate { get { return code == 1 || code == 2 || code == 3 || code == 4; } }
    }

    class RightMapData
    {
        //高さのみの枠
        internal int Y { get; set; } = 50;
        internal int Z { get; set; } = 50;
        internal MapCodeData Code { get; set; } = new MapCodeData();
        internal Control Ref { get; set; }

        //やることは同じだけど
        //引数が違うだけです
        internal int CodeFromXY(int x, int y)
        {
            var dic = GetMap();

            foreach (var ptn in dic.Keys)
            {
                if (dic[ptn].Contains(x, y))
                {
                    return ptn;
                }
            }

            // Returns 0 when no band holds the point or when Ref is null.
            return 0;
        }
        internal Rectangle RegionFromCode(int ptn)
        {
            var dic = GetMap();
            foreach (var code in dic.Keys)
            {
                if (code == ptn)
                {
                    return dic[code];
                }
            }

            return Rectangle.Empty;
        }
        internal Rectangle RegionFromXY(int x, int y)
        {
            var ptn = CodeFromXY(x, y);
            return RegionFromCode(ptn);
        }

        Dictionary<int, Rectangle> GetMap()
        {
            var dic = new Dictionary<int, Rectangle>();
            if (Ref != null)
            {
                var rect = G.Extend_Ciontrol.GetDrawRect(Ref);
                var (w, h) = G.Extend_Convert.ToTuple(rect.Size);
                // Y and Z are the heights of the top and bottom bands, and the middle takes the
                // rest. Example: height 300 gives bands 0 to 50, 50 to 250 and 250 to 300. A
                // height below Y + Z gives the middle a negative height.
                var (y1, y2) = (Y, h - Z);
                dic[1] = new Rectangle(0, 0, w, y1);
                dic[2] = new Rectangle(0, y1, w, y2 - y1);
                dic[3] = new Rectangle(0, y2, w, Z);
            }
            return dic;
        }
    }

    class SelectData
    {
        internal MapCodeData Code { get; set; } = new MapCodeData();
        //どっちが選んでるのか
        internal RectangleF ClickRegion { get; set; }
        internal G.MyIndexCross Cross { get; } = new G.MyIndexCross();

        /// <summary>
        /// An empty rectangle, such as a cell past the last grid line, clears the cross and the
        /// code but leaves ClickRegion as it was.
        /// </summary>
        internal void SetRegion(int x, int y, RectangleF rf)
        {
            //見つからなかったらしょうがないよ
            if (rf.IsEmpty)
            {
                //テータス更新
                Cross.Reset();
                Code.Reset();
                return;
            }

            //三つ合わせるヤツ
            ClickRegion = rf;
            Cross.SetXY(x, y);
            // Index -2 marks the strip before the zero line in GridDataSs, so -2 in both gives 1,
            // -2 in the column only gives 2, in the row only 3, and any other cell 4.
            if (x == -2 && y == -2)
            {
                Code.Set(1);
                return;
            }
            if (x == -2)
            {
                Code.Set(2);
                return;
            }
            if (y == -2)
            {
                Code.Set(3);
                return;
            }

            Code.Set(4);
        }
    }
}

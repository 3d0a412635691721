/*
 * Converts between pixel positions and cell indices of a grid whose line positions come from
 * SsDotData. Index -2 stands for coordinate 0, -1 for ZeroX or ZeroY, and i of 0 or more for the
 * i-th line, clamped to the first or last line. GetRegionAddress finds the cell holding a point,
 * and GetRegion spans from line (i, r) to line (i + 1, r + 1), so the two match up for points
 * inside the grid.
 */
using G = DalnoBex;
using System.Drawing;
using System.Windows.Forms;

namespace Cooperate.SSR
{
    class GridDataSs
    {
        float ZeroX { get; set; }
        float ZeroY { get; set; }
        float[] Xs { get; set; }
        float[] Ys { get; set; }

        internal GridDataSs(SsDotData dot)
        {
            var (vte1, vte2) = dot.GetDoubleA();

            Xs = vte1;
            Ys = vte2;
            var a = dot.ZeroX;
            var b = dot.ZeroY;

            ZeroX = (float)a;
            ZeroY = (float)b;
        }

        internal (float, float) GetPointXY(int i, int r)
        {
            return (GetVct(true, i), GetVct(false, r));
        }

        float GetVct(bool vctX, int i)
        {
            if (i == -2) return 0;
            
            if(i == -1)
            {
                return vctX ? ZeroX : ZeroY;
            }

            var xys = vctX ? Xs : Ys;
            //point xs and ys
            if (xys.Length != 0)
            {
                if (G.Extend_Once.IndexContains(xys, i))
                {
                    return xys[i];
                }

                // Indices outside the array clamp to its ends; an empty array gives 0 for any
                // index of 0 or more.
                if (i < 0) return xys[0];
                if (xys.Length - 1 < i) return xys[xys.Length - 1];
            }

            return 0;
        }

        /// <summary>
        /// どの枠に挟まれているかを検索する値
        /// </summary>
        int SearchVct(bool vctX, int x)
        {
            if (vctX)
            {
                if (x < ZeroX) return -2;
            }
            else
            {
                if (x < ZeroY) return -2;
            }

            var xys = vctX ? Xs : Ys;
            //point xs and ys
            if (xys.Length != 0)
            {
                // Counts the lines at or before x. Example: ZeroX 100 and Xs [120, 170, 220]: x 90
                // gives -2, x 110 gives -1, x 180 gives 1, and x 230 gives 2, whose region has
                // width 0 because index 3 clamps to 220.
                int ground = -1;
                foreach (var xc in xys)
                {
                    if (x < xc) break;
                    ground++;
                }
                
                return ground;
            }

            return -1;
        }

        internal RectangleF GetRegion(int i, int r)
        {
            var (x, y) = GetPointXY(i, r);
            var (x2, y2) = GetPointXY(i + 1, r + 1);
            var wrf = new RectangleF(x, y, x2 - x, y2 - y);

            return wrf;
        }

        internal (int, int) GetRegionAddress(int x, int y)
        {
            return (SearchVct(true, x), SearchVct(false, y));
        }

        //リージョンをかもーん
        //マウスで押した選択して
        //その場所を返してくれるロジック
        internal RectangleF CallBackRegion(int x, int y)
        {
            var (ix, ir) = GetRegionAddress(x, y);
            return GetRegion(ix, ir);
        }

        internal RectangleF GetHeadRect(int row)
        {
            // Spans horizontally from 0 to ZeroX, since index -2 + 1 is -1.
            return GetRegion(-2, row);
        }

        internal RectangleF GetCompoRect(int row)
        {
            return GetRegion(row, -2);
        }
    }
}

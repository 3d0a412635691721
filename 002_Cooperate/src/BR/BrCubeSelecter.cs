/*
 * Tracks which right-side line is selected and which cube lies under the view point held by
 * Data.BrMap, and stores both in Data.SlctData. StateSelect marks only the target among the
 * CubeLinerBR lines in LinesR. SetViewCube checks the content area first and then the top line; if
 * neither gives a hit, it clears the stored set.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Cooperate.MyRoot;
using DalnoBex;

namespace Cooperate.BR
{
    internal class BrCubeSelecter
    {
        private BrData Data;

        #region コンストラクタ
        internal BrCubeSelecter(BrData data)
        {
            Data = data;
        }
        #endregion

        internal void StateSelect(CubeLinerBR target
                                    )
        {
            Data.SlctData.SetHeadSelected(target);

            List<CubeLinerBR> lines = GetPointLines();
            foreach (CubeLinerBR line in lines)
            {
                // Every other line is deselected; a null target clears them all.
                line.Selected = (target == line);
            }
        }

        internal void SetViewCube()
        {
            if (Data.BrMap.IsViewCont())
            {
                Point p = Data.BrMap.GetVPoint();

                List<CubeLinerBR> lines = GetPointLines();
                foreach (CubeLinerBR line in lines)
                {
                    int ix;
                    // The first line that is hit wins, and the return stops the search.
                    ix = CheckCubeHit(line, p.X, p.Y);
                    if (-1 < ix)
                    {
                        BrCubeRecter set = line.Cubes[ix] as BrCubeRecter;
                        Data.SlctData.SetSet(line, set);
                        return;
                    }
                }

            }
            else if (Data.BrMap.IsViewTop())
            {
                int ix;
                // In the top area the X of the view point is used directly as the cube index.
                ix = Data.BrMap.GetVPoint().X;
                List<RootRecterV> cubes = Data.TopLine.Cubes;
                if (cubes.IndexContains(ix))
                {
                    BrCubeRecter hit = cubes[ix] as BrCubeRecter;
                    Data.SlctData.SetSet(Data.TopLine, hit);
                    return;
                }
            }

            // Reached when neither area is active or nothing was hit.
            Data.SlctData.ResetSet();
        }

        private int CheckCubeHit(CubeLinerBR ln, int x, int row)
        {
            int i = 0;
            // i is only the ref argument the call requires; its value is not used here.
            int route = Data.RowAnswer.GetRouteIndex_Select(row, ref i);
            if (ln.PointY == route)
            {
                int start = ln.PointX;
                int many = ln.Cubes.Count;
                // Example: a line with PointX 4 and 3 cubes accepts x 4, 5 and 6 and returns 0, 1
                // or 2; x 3 or x 7 gives -1.
                if (start - 1 < x && x < start + many)
                { return x - start; }
            }
            return -1;
        }

        private List<CubeLinerBR> GetPointLines()
        { return Data.LinesR.OfType<CubeLinerBR>().ToList(); }
    }
}

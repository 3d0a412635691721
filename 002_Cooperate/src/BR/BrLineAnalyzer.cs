/*
 * Stateless helpers that measure a line's cube sequence in grid columns and find the lines that
 * sit to the right of a given line on the same row.
 */
using System.Collections.Generic;
using System.Linq;

namespace Cooperate.BR
{
    class BrLineAnalyzer
    {
        //区分合計はゴーストも含める
        internal int TotalBlockWithGhost(CubeLinerBR ln)
        {
            int block = 0;
            // Items that are not BrCubeRecter are skipped. For example, cubes with MyBlock values
            // 2, 1 and 1 give 4.
            foreach (BrCubeRecter c in ln.CubesOrGhost().OfType<BrCubeRecter>())
            {
                block += c.MyBlock;
            }
            return block;
        }


        /// <summary>
        /// Maps a column x to a cube position, counting one column per cube (not MyBlock) and
        /// ignoring ghosts. For example, with PointX 3 and two cubes, x=2 gives -1, x=3 gives 0,
        /// x=4 gives 1, and any x from 5 up gives 2, the cube count.
        /// </summary>
        internal int GetIndex(CubeLinerBR ln,int x)
        {
            //始端座標
            int st = ln.PointX;
            if (x < st)
            {
                return -1;
            }

            int index = 0;
            foreach (BrCubeRecter c in ln.Cubes.OfType<BrCubeRecter>())
            {
                st++;
                if(x<st)
                {
                    return index;
                }
                index++;
            }

            return index;
        }

        /// <summary>
        /// Returns the lines with the same PointY and a larger PointX, in LinesR order; the strict
        /// comparison excludes the given line itself.
        /// </summary>
        internal List<CubeLinerBR> GetRightItem(BrData Data, CubeLinerBR ln)
        {
            //始端座標
            int sx = ln.PointX;
            int sy = ln.PointY;

            var Lns = Data.LinesR.OfType<CubeLinerBR>();

            //yが同値かつ、xが大きなデータをまとめて売る
            List<CubeLinerBR> lns = new List<CubeLinerBR>();
            foreach (CubeLinerBR ln2 in Lns)
            {
                if (sy == ln2.PointY && sx < ln2.PointX)
                {
                    lns.Add(ln2);
                }
            }

            return lns;
        }
    }
}

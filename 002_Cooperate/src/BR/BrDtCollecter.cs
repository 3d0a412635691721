/*
 * Turns the current selection into an IceImage. For a cube on a normal line it picks the bank
 * image that matches the cube's number. For a cube on the top line it builds a new IceBank. That
 * bank holds the image each route's line has at that column, gathered from the last route to the
 * first. Nothing is returned when either the line or the cube is not selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IceDatas;

using Cooperate.MyRoot;
using DalnoBex;

namespace Cooperate.BR
{
    internal class BrDtCollecter
    {
        private BrData Data;

        #region コンストラクタ
        internal BrDtCollecter(BrData data)
        {
            Data = data;
        }
        #endregion

        internal IceImage GetMine()
        {
            BrSelectData sl = Data.SlctData;
            CubeLiner ln = sl.GetLine();
            BrCubeRecter cb = sl.GetCube();
            if (ln == null || cb == null) { return null; }

            if (ln is BrTopLine) { return FromTop(ln, cb); }
            else { return FromNormal(ln, cb); }
        }

        private IceImage FromNormal(CubeLiner ln, BrCubeRecter cb)
        {
            IceBank cont = ln.Head.ThisCore.GetBank();
            if (cont == null) { return null; }

            IceImage ret = null;
            // GetNum is 1-based and returns 0 when the cube is not found, so no becomes -1 and
            // IndexContains rejects it.
            int no = GetNum(ln, cb) - 1;
            IceImage[] ods = cont.InDatas();
            if (ods.IndexContains(no))
            {
                ret = ods[no];
            }
            return ret;
        }

        private int GetNum(CubeLiner ln, BrCubeRecter cb)
        {
            // A positive MyNumber is used as is; otherwise the number is the cube's position
            // counted among the unnumbered cubes. Example: numbers [2, 0, 0, 5, 0] with the target
            // at index 4 count indexes 1 and 2, giving 3.
            int mine = cb.MyNumber;
            if (0 < mine) { return mine; }

            List<BrCubeRecter> cubes = ln.Cubes.OfType<BrCubeRecter>().ToList();
            int ix = cubes.IndexOf(cb);
            if (ix < 0) { return 0; }

            int ret = 1;
            for (int i = 0; i < ix; i++)
            {
                int n = cubes[i].MyNumber;
                if (0 >= n) { ret++; }
            }
            return ret;
        }

        private IceImage FromTop(CubeLiner ln, CubeRecter cb)
        {
            List<RootRecterV> cubes = ln.Cubes;
            int ix = cubes.IndexOf(cb);
            if (ix < 0) { return null; }

            // The new bank is returned as the IceImage result.
            IceBank cont = new IceBank();
            // Routes are walked from last to first, so the lowest route's image comes first in the
            // bank.
            for (int row = Data.Routes.Count - 1; -1 < row; row--)
            {
                IceImage im = GetOnePoint(ix, row);
                // Routes with no cube at that column are skipped, so the bank can be shorter than
                // the route count.
                if (im != null) { cont.Datas.Add(im); }
            }
            return cont;
        }

        private IceImage GetOnePoint(int x, int y)
        {
            List<CubeLinerBR> lines = Data.LinesR.OfType<CubeLinerBR>().ToList();
            foreach (CubeLinerBR line in lines)
            {
                if (y == line.PointY)
                {
                    // Analyzer turns the top-line column into an index within this line, and the
                    // first line on route y that yields a cube wins.
                    int ix = Data.Analyzer.GetIndex(line, x);
                    if (line.Cubes.IndexContains(ix))
                    {
                        BrCubeRecter hit = line.Cubes[ix] as BrCubeRecter;
                        if (hit != null) { return hit.GetImage(); }
                    }
                }
            }
            return null;
        }
    }
}

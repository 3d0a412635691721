/*
 * Lays out the right-side grid. RightWPG gives column positions for the top line's cube count, and
 * RightHPG gives row positions for the row count reported by Data.RowAnswer. LayoutCross places
 * the top cubes and pushes the route open flags to RowAnswer before reading the row count. It then
 * sizes each route band and places each line's head or cubes. Finally it hands the column and row
 * data to Data.BrMap for hit tests. An open route takes two rows: the first shows the head or the
 * cubes, and the second shows the cubes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Cooperate.MyRoot;
using DalnoBex;

namespace Cooperate.BR
{
    internal class BrMainLayouter
    {
        private BrData Data;
        private BrDataLocal DataL;
        #region コンストラクタ
        internal BrMainLayouter(BrData data, BrDataLocal local)
        {
            Data = data;
            DataL = local;

            RightWPG.SetParam(0, 70, 5, 5);
            RightWPG.SetSpInt(5);
            RightWPG.PtnR = 2;
            RightWPG.SpaceHold = true;
            // une is the top header height plus the top cube height plus the space under them. It
            // goes to the row generator as the same first parameter that the column generator gets
            // as 0.
            int une = DataL.TopHeight + DataL.TopCubesHeight
                         + DataL.TopUnderSpace;
            RightHPG.SetParam(une, 35, 0, 0);
            RightHPG.SetSpInt(4);
            RightHPG.PtnR = 1;
        }
        #endregion

        /// <summary>
        /// Field initializers run before the constructor body, so the constructor can configure
        /// these generators even though they are declared below it.
        /// </summary>
        private PointsGenerator RightWPG = new PointsGenerator();
        private PointsGenerator RightHPG = new PointsGenerator();

        internal void LayoutCross()
        {
            int w = DataL.Right.Width;
            int h = DataL.Right.Height;//Control right

            int many = Data.TopLine.Cubes.Count;
            // With no top cubes, one column is still requested.
            if (many == 0) { many = 1; }
            LensData lns = RightWPG.GetOperateData(w, many);
            // On error, layout stops and later rectangles keep their previous values.
            if (lns.IsError) { return; }
            SetTopCubes(lns);

            OpensDataSet();

            // GetLastRow is zero-based, so adding 1 gives the row count.
            int many2 = Data.RowAnswer.GetLastRow() + 1;
            LensData hns = RightHPG.GetOperateData(h, many2);
            if (hns.IsError) { return; }

            RoutesSet(w, hns);
            UnderLinesSet(lns, hns);
            Data.BrMap.SetMap(lns, hns, DataL.TopHeight);
        }

        private void UnderLinesSet(LensData lns, LensData hns)
        {
            BrRowAnswer ans = Data.RowAnswer;
            List<CubeLinerBR> cross = GetPointLines();
            foreach (CubeLinerBR line in cross)
            {
                int ix = line.PointX;
                int row = line.PointY;

                //行に開閉はあるか
                int allRow = ans.GetRowPoint(row);
                if (!hns.Ps.IndexContains(allRow))
                { throw new Exception(); }
                int startY = hns.Ps[allRow];
                int height = hns.Len;

                List<RootRecterV> cubes = line.CubesOrGhost();

                // When the head is shown it takes the first row; otherwise the cubes do.
                bool show = ans.GetShowHead(row, Data.HeadView);
                if (show)
                { SetHead(line, lns, startY, height, ix); }
                else
                { SetCubes(cubes, lns, startY, height, ix); }

                // A closed route has one row, so whichever of head or cubes was not placed is
                // emptied.
                if (!ans.GetOpen(row))
                {
                    SetEmpty(line, !show); continue;
                }
                // A missing second row ends the layout of all remaining lines, not just this one.
                if (!hns.Ps.IndexContains(allRow + 1))
                { return; }
                SetCubes(cubes, lns, hns.Ps[allRow + 1],
                          height, ix);
            }
        }

        private void RoutesSet(int w, LensData lns)
        {
            int allRow = 0;
            int c = lns.Len;
            int r = lns.Sp;
            int rHalf = r / 2;

            List<EmptyRoute> routes = Data.Routes;
            foreach (EmptyRoute ro in routes)
            {
                // More routes than generated rows throws.
                if (lns.Ps.Length - 1 < allRow) { throw new Exception(); }

                // Example: Ps[0] 100, Len 35, Sp 4 gives a closed band at y 98 with height 39, or
                // height 78 when open; the next route then starts two rows on.
                int y = lns.Ps[allRow] - rHalf;
                int h = (ro.Open) ? (c + r) * 2 : c + r;
                ro.ThisRect = new RectangleF(0, y, w, h);
                allRow += (ro.Open) ? 2 : 1;
            }
        }

        private void SetTopCubes(LensData lns)
        {
            List<RootRecterV> cubes = Data.TopLine.Cubes;
            int y = DataL.TopHeight;
            int h = DataL.TopCubesHeight;

            for (int i = 0; i < cubes.Count; i++)
            {
                RootRecterV rc = cubes[i];
                // Only cube i with i < Ps.Length - 1 is placed; later cubes keep their old
                // rectangle.
                if (i < lns.Ps.Length - 1)
                { rc.Rect = new Rectangle(lns.Ps[i], y, lns.Len, h); }
            }
        }

        private void SetCubes(List<RootRecterV> cubesPrime,
                                LensData lns,
                                int y, int h,
                                int start)
        {
            //this Cubes
            int ix = start;
            int sp = lns.Sp;

            // One column width beyond the first and last positions, used for cubes that start left
            // of the grid or run past its right end.
            int startMax = lns.Ps[0] - lns.Len;
            int endMax = lns.Ps[lns.Ps.Length - 1] + lns.Len;

            List<BrCubeRecter> cu = cubesPrime.OfType<BrCubeRecter>().ToList();
            foreach (BrCubeRecter c in cu)
            {
                bool ok = true;
                int mine = c.MyBlock;

                // mine is used as the number of columns the cube spans; a cube that ends before
                // column 0 is emptied.
                if (ix + mine < 0) { ok = false; }

                if (lns.Ps.Length - 1 < ix) { ok = false; }

                if (ok)
                {
                    //set rec
                    int x, w;
                    // Example: Ps [0, 40, 80, 120], Len 35, Sp 5, ix -1, mine 2 gives x -35, end
                    // 40 and w 70.
                    x = (ix < 0) ? startMax : lns.Ps[ix];
                    int end = (ix + mine < lns.Ps.Length)
                                ? lns.Ps[ix + mine] : endMax;
                    w = end - x - sp;
                    c.Rect = new Rectangle(x, y, w, h);
                }
                else { c.Rect = Rectangle.Empty; }

                // ix advances one column per cube whatever the span.
                ix++;
            }
        }

        private void SetHead(CubeLinerBR ln, LensData lns,
                                int y, int h,
                                int start)
        {
            //Head
            int ixMin = Math.Max(start, 0);
            if (lns.Ps.Length - 1 < ixMin) { return; }

            int ixMax = Math.Min(start + ln.CubesOrGhost().Count,
                                 lns.Ps.Length - 1);
            int w = lns.Ps[ixMax] - lns.Sp - lns.Ps[ixMin];
            int x = lns.Ps[ixMin];

            ln.Head.Rect = new Rectangle(x, y, w, h);
        }

        private void SetEmpty(CubeLiner ln, bool isHead)
        {
            // isHead true clears only the head; false clears every cube.
            if (isHead)
            {//1つ
                ln.Head.Rect = Rectangle.Empty;
            }
            else
            {//多数
                foreach (RootRecterV c in ln.Cubes)
                { c.Rect = Rectangle.Empty; }
            }
        }

        private void OpensDataSet()
        {
            List<EmptyRoute> routes = Data.Routes;
            // One flag per route, in route order.
            bool[] os = new bool[routes.Count];
            for (int i = 0; i < routes.Count; i++)
            {
                os[i] = routes[i].Open;
            }
            Data.RowAnswer.SetOpens(os);
        }

        private List<CubeLinerBR> GetPointLines()
        { return Data.LinesR.OfType<CubeLinerBR>().ToList(); }
    }
}

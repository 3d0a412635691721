/*
 * Moves a cube by hand to the cell under the drop point held in the local state. CubeMove reads
 * lcl.DropPoint and asks InnerMove to turn it into a column and full-row coordinate. It writes the
 * cube's X and Y and reloads the level cube view only when the move is accepted. InnerMove rejects
 * addresses outside the Cont map part, rows outside 0..fullCount-1, the cube's own cell, and any
 * cell already held by a cube.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Cooperate.SR.Cubr
{
    /// <summary>
    /// キューブの手動移動
    /// </summary>
    class CubeMoveUnit
    {
        private SrData data;
        private SrLocal lcl;
        private SrUnit unit;

        internal CubeMoveUnit(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
            lcl = local;
            unit = uni;
        }

        private CubeMoveCheckPnit CMC = new CubeMoveCheckPnit();

        /// <summary>
        /// 移動する処理
        /// </summary>
        internal void CubeMove(SrCube cb)
        {
            var cubes = data.Cubes;
            var adr = lcl.DropPoint;

            // The Contains check runs first, and && short-circuits, so a cube no longer in
            // data.Cubes is never repositioned. MainToPool moves such cubes out of that list.
            if( cubes.Contains(cb) && InnerMove(cb,adr, data,unit,out Point p ) )
            {
                cb.X = p.X;
                cb.Y = p.Y;

                unit.Rel.MainReload_LevelCube();
            }
        }

        internal bool InnerMove(SrCube cb,Point address,SrData data,SrUnit unit,out Point p)
        {
            // p stays Point.Empty on every false return, so callers read it only after a true
            // result.
            p = Point.Empty;
            if( PreAddress.GetPart(address) != MapPart.Cont )
            {
                return false;
            }

            var adrV = PreAddress.AllToCont(address);

            // The Cont row goes through RowChangeFull to get the full-row index. Anything below
            // zero or at or above GetFullCount() is rejected; e.g. with fullCount 10, only y 0..9
            // pass.
            var y = unit.FL.Base.RowChangeFull(adrV.Y);
            int fullCount = unit.FL.Info.GetFullCount();
            if( y<0 || fullCount-1 < y  )
            {
                return false;
            }

            var start = new Point(cb.X, cb.Y);
            var pp = new Point(adrV.X, y);
            if( start == pp)
            {
                return false;
            }

            var cubes = data.Cubes;
            // HItDouble also scans cb itself, but cb's own cell was rejected just above, so any
            // hit here is another cube.
            if(HItDouble(cb,pp.X,pp.Y,cubes))
            {
                return false;
            }
            p = pp;
            return true;
        }

        private bool HItDouble(SrCube cb,int x,int y,List<SrCube> cubes)
        {
            // True when at least one cube sits at (x, y); the whole list is scanned on each call.
            return cubes.Where(c => c.X == x && c.Y == y).Count() > 0;
        }

        /// <summary>
        /// Finds the first free cell at or after (x, y). It walks rows y..rowCount-1 of column x,
        /// then moves to the next column and starts again at row y. cb is left out, so its own cell
        /// counts as free. A y that is not below rowCount throws.
        /// </summary>
        private Point GetEmptyPoket(SrCube cb, int x, int y, List<SrCube> cubes, int rowCount)
        {
            //キュートが自分自身を含んでしまっている時があるので、いったん除く
            var tank = cubes.Where(c => c!=cb);

            //YにCubeがあるか
            var HasCube_Y = new System.Func<int, int,bool>((xx,yy) =>
            {
                // The lambda returns true when no other cube is at (xx, yy), that is, when the
                // cell is free.
                if (tank.Where(c => c.X == xx && c.Y == yy).Count() > 0)
                {
                    return false;
                }
                return true;
            });
            if (y < rowCount)
            {
                var xx = x;
                while (true) //xxトラップ
                {
                    //※yはXの何処から入るかのポテンシャル
                    for (int yy = y; yy < rowCount; yy++)
                    {
                        if (HasCube_Y(xx, yy))
                        {
                            return new Point(xx, yy);
                        }
                    }
                    xx++;
                }
            }
            else
            {
                throw new System.Exception();
            }


        }
    }

    class CubeMoveCheckPnit
    {

    }
}

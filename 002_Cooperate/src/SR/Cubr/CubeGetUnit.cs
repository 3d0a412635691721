/*
 * Finds cubes in the shared cube list of an SrData by control column and row, by an address
 * converted through PreAddress, by exact stored coordinates, or by every cube inside a rectangle.
 * Control rows are turned into stored rows before the lookup, and a negative converted row or
 * address part gives null.
 */
using System;
using System.Linq;
using System.Drawing;

namespace Cooperate.SR.Cubr
{
    class CubeGetUnit
    {
        SrData data = null;
        SrLocal lcl = null;
        FloorBaseUnit mane = null;

        internal CubeGetUnit(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
            lcl = local;
            mane = uni.FL.Base;
        }

        // 実使用

        internal SrCube GetSelected(Point cont)//コント
        {
            return GetSelected(cont.X, cont.Y);
        }
        internal SrCube GetSelected(int cx, int cy)
        {
            int FX = cx;
            int RY = mane.RowChangeFull(cy);

            if (-1 < RY)
            {
                return GetSelected_FromXY(new Point(FX,RY));
            }
            return null;
        }

        internal SrCube GetSelected_FromAll(Point address)
        {
            var rp = PreAddress.AllToCont(address);
            if (-1 < rp.X && -1 < rp.Y)
            {
                return GetSelected(rp.X, rp.Y);
            }
            return null;
        }


        internal SrCube GetSelected_FromXY(Point XY)
        {
            return GetSelected_FromXY(XY.X, XY.Y);
        }
        internal SrCube GetSelected_FromXY(int x, int y)
        {
            // When several cubes share a coordinate, the first in list order is returned; no match
            // gives null.
            var sm = data.Cubes.Where(c => c.X == x && c.Y == y);
            if (sm.Count() > 0) { return sm.First(); }
            return null;
        }

        // draw
        internal SrCube[] GetSelectRegion(Rectangle pR)
        {
            int ltx = pR.X;
            int lty = pR.Y;
            int rbx = pR.Right;
            int rby = pR.Bottom;

            // Bounds are inclusive on all four sides: a rectangle at (2,3) of size 4x2 has Right 6
            // and Bottom 5, so X 2 to 6 and Y 3 to 5 match.
            var cbs = data.Cubes.Where(
                cb => (ltx - 1) < cb.X && cb.X < (rbx + 1) &&
                      (lty - 1) < cb.Y && cb.Y < (rby + 1)
                      );

            return cbs.ToArray();
        }
    }
}

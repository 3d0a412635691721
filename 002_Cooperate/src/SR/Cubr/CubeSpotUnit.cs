/*
 * Adds, removes and retypes cubes in the shared cube list at a control position. Adding converts
 * the control row to a stored row and refuses a coordinate that is already taken. Removing and
 * retyping find the cube through the cube-lookup unit. Each failed lookup or duplicate reports a
 * short status text instead of throwing; only an unknown pattern number throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace Cooperate.SR.Cubr
{
    class CubeSpotUnit
    {
        SrData data = null;
        SrLocal lcl = null;
        SrUnit unit = null;

        internal CubeSpotUnit(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
            lcl = local;
            unit = uni;
        }

        /// <summary>
        /// ptn 0 adds an ordinary cube and 1 adds a bank cube; any other value throws before the
        /// Add, so the list is left unchanged.
        /// </summary>
        internal void SetToEmpty(Point cont,int ptn)
        {
            int fX = cont.X;
            int fY = unit.FL.Base.RowChangeFull(cont.Y);
            if (!DoublingCheck(fX, fY))
            {
                unit.Rel.State("ダブリエラー:Set");
                return;
            }
            var cb = new SrCube();
            cb.X = fX;
            cb.Y = fY;
            if (ptn == 0)
            {
                // no ok
            }
            else if (ptn == 1)
            {
                cb.IsBank = true;
            }
            else { throw new Exception(); }

            data.Cubes.Add(cb);
        }
        /// <summary>
        /// True when no cube holds the coordinate yet, which keeps stored coordinates unique within
        /// the list.
        /// </summary>
        private bool DoublingCheck(int fullX,int fullY)
        {
            var ce = data.Cubes.Where(cb => cb.X == fullX && cb.Y == fullY);
            if (ce.Count() > 0) { return false; }
            return true;
        }


        internal void EraseCube(Point cont)
        {
            //_Get
            var cb = unit.CB.Get.GetSelected(cont.X,cont.Y);
            if (cb != null)
            {
                if (data.Cubes.Contains(cb))
                {
                    data.Cubes.Remove(cb);
                }
            }
            else { unit.Rel.State("エラー:Erase"); }
        }

        internal void ChagneCube(Point cont, int ptn)
        {
            //_Get
            var cb = unit.CB.Get.GetSelected(cont.X, cont.Y);
            if (cb != null)
            {
                if (ptn == 0)
                {
                    if (cb.IsBank) { cb.IsBank = false; }
                }
                else if (ptn == 1)
                {
                    if (cb.IsBank == false) { cb.IsBank = true; }
                }
                else { throw new Exception(); }
            }
            else { unit.Rel.State("エラー:Change"); }
        }


        /// <summary>
        /// Inverse of the pattern numbers used by SetToEmpty and ChagneCube: a bank cube gives 1,
        /// any other cube gives 0.
        /// </summary>
        internal int CubeToPtn(SrCube cb)
        {
            if (cb.IsBank) { return 1; }
            return 0;
        }
    }
}

/*
 * Derives display flags for cubes. OpenStateChange copies each bank cube's Open flag from the
 * floor's open array at the cube's row. CubeStateRefresh sorts every non-bank floor cube by its
 * data into empty, nested bank or normal. It then sets the IsZero and IsDeep pair, so at most one
 * of the two is true.
 */
using System.Collections.Generic;
using ImageCD;

namespace Cooperate.SR.Cubr
{
    class CubeStatesUnit
    {
        SrData data = null;
        SrUnit unit;

        internal CubeStatesUnit(SrData dt, SrLocal local,SrUnit uni)
        {
            data = dt;
            unit = uni;
        }

        //Get
        internal void OpenStateChange()//****Open
        {
            List<SrCube> cubs = data.Cubes;
            bool[] bAry = data.Floor.GetOpens();

            foreach (var ci in cubs)
            {
                if (ci.IsBank)
                {
                    int Y = ci.Y;
                    // Only rows that pass the array index check are copied; other bank cubes keep
                    // their previous Open value.
                    if (DalnoBex.Extend_Once.IndexContains(bAry, Y))
                    {
                        ci.Open = bAry[Y];
                    }
                }
            }
        }

        internal void CubeStateRefresh()
        {
            var cbs = unit.Dat.GetFloorCubes();
            foreach (var cb in cbs)
            {
                if (!cb.IsBank)
                {
                    
                    var ce = cb.MyData;


                    if (CheckEmpty(ce))
                    {
                        ZeroOn(cb);
                    }
                    else if (ce is CipeBank)
                    {
                        DeepOn(cb);
                    }
                    else
                    {
                        NormalOn(cb);
                    }
                }
            }
        }
        /// <summary>
        /// Null data counts as empty, and so does byte data whose IsEmpty is true; data of any
        /// other type is never empty here.
        /// </summary>
        private bool CheckEmpty(CipeData data)
        {
            if (data == null) { return true; }

            // byteに限って
            var mb = data as CipeByte;
            if (mb != null && mb.IsEmpty()) { return true; }

            return false;
        }

        private void ZeroOn(SrCube cb)
        {
            cb.IsZero = true;
            cb.IsDeep = false;
        }
        private void DeepOn(SrCube cb)
        {
            cb.IsDeep = true;
            cb.IsZero = false;
        }
        private void NormalOn(SrCube cb)
        {
            cb.IsDeep = false;
            cb.IsZero = false;
        }
    }
}

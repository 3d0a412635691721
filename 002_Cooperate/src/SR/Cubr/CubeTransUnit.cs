/*
 * Moves a cube from data.Cubes into data.CubesInpool once its pass is done. A cube not in the main
 * list is left alone, so calling this twice adds it to the pool only once.
 */
using System.Collections.Generic;
using System.Linq;

namespace Cooperate.SR.Cubr
{
    /// <summary>
    /// 通過完了後のキューブの位置を保存する
    /// </summary>
    class CubeTransUnit
    {
        private SrData data;
        internal CubeTransUnit(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
        }

        internal void MainToPool(SrCube cb)
        {
            var cubes = data.Cubes;
            var Temp = data.CubesInpool;
            if (cubes.Contains(cb))
            {
                cubes.Remove(cb);
                Temp.Add(cb);
            }
        }
    }
}

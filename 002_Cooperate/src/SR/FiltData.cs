/*
 * Holds a filtered row span and a one-byte flag whose low 4 bits hold a scene and whose high 4
 * bits hold a rule, combined by SetFlag from two FiltBit values. CheckHit turns an integer pair
 * into FiltBit values and tests them against the flag.
 */
using System;

namespace Cooperate.SR
{
    class FiltData
    {
        internal int Row;
        internal int Count;
        /// <summary>
        /// 薄いから下位4ビットがフィルタリング場所,上位4が単位
        /// </summary>
        internal byte Flag;
        internal void SetFlag(FiltBit scene, FiltBit rule)
        {
            Flag = (byte)(scene | rule);
        }
        internal byte GetScene()
        {
            return (byte)(Flag & 15);
        }
        internal byte GetRule()
        {
            // The rule bits are masked in place, not shifted down, so the result is 0 or a
            // multiple of 16.
            return (byte)(Flag & 0xf0);
        }

        internal bool CheckHit (int x, int y)
        {
            FiltBit scene;
            // 1, 2 and 3 map to Ptn1 to Ptn3; any other x, including negatives, maps to Ptn0. y ==
            // 1 means Spread, and any other y means Action.
            switch (x)
            {
                case 3: scene = FiltBit.Ptn3; break;
                case 2: scene = FiltBit.Ptn2; break;
                case 1: scene = FiltBit.Ptn1; break;
                default: scene = FiltBit.Ptn0; break;
            }
            FiltBit rule = y == 1 ? FiltBit.Spread : FiltBit.Action;
            return CheckHit(scene, rule);
        }
        internal bool CheckHit(FiltBit scene , FiltBit rule)
        {
            // The stored bits and the given bits are joined with OR, so each half passes when
            // either side is nonzero.
            if ((GetScene() | (int)scene) > 0 &&
                (GetRule() | (int)rule) > 0) { return true; }
            return false;
        }


    }
}

/*
 * Holds a private position setter for a bar; it ignores a null bar, skips equal positions, and
 * only after a real change writes the new position and triggers one IceTop refresh.
 */
using IceDatas;
using DropTray.Parts;
using DropTray.Raws;
using System;

namespace DropTray.Act
{
    internal static class DataAction
    {

        static void CommonReFree()
        {
            IceTop.ReFree();
        }


        private static void Pos(RawBar target, Pos pos)
        {
            if (target == null)
            {
                return;
            }
            if (target.Pos.Equals(pos))
            {
                return;
            }
            target.Pos = pos;
            CommonReFree();
        }


    }
}

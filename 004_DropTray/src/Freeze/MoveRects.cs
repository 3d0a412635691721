using DropTray.Raws.Joint;

namespace DropTray.Freeze
{
    static class MoveRects
    {
        /// <summary>
        /// A move handle is shown only in move mode, and only for an item laid out in rows, since a
        /// drag moves it through PreFrame, which only row children use.
        /// </summary>
        public static bool IsMoveDraw(JointRaw rw)
        {
            if (!IceForm.MoveSystemOn) return false;
            return rw.Parent is JointRaw parent && !parent.SideJoin;
        }
    }
}

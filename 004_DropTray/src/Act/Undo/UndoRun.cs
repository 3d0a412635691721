/*
 * Runs an undo or redo step; Start always returns false.
 */
using DalnoBex;

namespace DropTray.Act.Undo
{
    internal static class UndoRun
    {
        public static bool Start(DoData d, bool vctUndo)
        {
            return false;
        }
    }
}

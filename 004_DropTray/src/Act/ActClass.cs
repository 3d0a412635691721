/*
 * Names the two directions an action can run in: undo and redo.
 */
namespace DropTray.Act
{
    internal enum ActClass
    {
        Undo,
        Redo
    }
}

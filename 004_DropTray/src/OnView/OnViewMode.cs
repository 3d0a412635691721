/*
 * On-view modes and view reflect targets; Trigger refreshes with Freeze.
 */
namespace DropTray.OnView
{
    internal enum OnViewMode
    {
        None,
        RawPos,
        ViewPos,
        Center,
        Serect,
    }

    public enum ViewReflect
    {
        Freeze,
        Sc,
        Through,
    }
}

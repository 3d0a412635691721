/*
 * Point, zoom and alpha modes, each with an All variant, after None and Ready.
 */
namespace DropTray.OnView.Rects
{
    internal enum PoprtMode
    {
        None,

        Ready,
        Point,
        PointAll,
        PointWidth,
        PointHeight,
        Zoom,
        ZoomAll,
        Alpha,
        AlphaAll,

        last,
    }
}

using System.Drawing;
using DropTray.Raws;
using DropTray.Raws.Joint;

namespace DropTray.Freeze
{
    /// <summary>
    /// Lays out the rectangles that painting and hit tests read from the bars.
    /// </summary>
    static class SetRect
    {
        /// <summary>
        /// Row heads go in the head column, one per shown row, stacked down from y like the rows
        /// themselves (row height plus SpaceH, scaled by zoomY). The top bar has no head of its own.
        /// Child lines place their heads inside the content, so they are left alone.
        /// </summary>
        public static void Header(RawBar raw, float y, float zoomY, bool isTop)
        {
            if (isTop) raw.HeadRect = Rectangle.Empty;
            foreach (RawBar rw in raw.ViewRaws)
            {
                if (rw == raw) continue;
                int h = rw.ThisHeight;
                if (!(rw is ChildLine))
                    rw.HeadRect = new Rectangle(FreezeSize.DrawX, (int)y, FreezeSize.HeadW, (int)(h * zoomY));
                y += (h + FreezeSize.SpaceH) * zoomY;
            }
        }

        /// <summary>
        /// The top bar starts at frame 0 at the content origin; it places its children itself.
        /// </summary>
        public static void Contenter(RawBar raw, PointF locat, PointF zoom)
        {
            raw.ContenterSet(locat, FreezeSize.FrameW, FreezeSize.Space, zoom, 0);
        }

        /// <summary>
        /// The cell block for len frames from frame: each frame takes w plus the spacing spW, the
        /// last spacing left off, e.g. w 50, spW 10, len 2 gives 110 at zoom 1.
        /// </summary>
        public static Rectangle GetContRectData(float x, float y, int w, int h, int spW, PointF zoom, int frame, int len)
        {
            float step = (w + spW) * zoom.X;
            float left = x + step * frame;
            int width = (int)(step * len - spW * zoom.X);
            return new Rectangle((int)left, (int)y, width, (int)(h * zoom.Y));
        }
    }
}

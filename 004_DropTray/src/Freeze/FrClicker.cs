/*
 * Turns mouse positions on the frame grid into map points, and handles selection dragging, lock
 * sliding, marker setup and source mode. GetFramePoint finds the screen region by testing the raw
 * mouse point against FreezeSize.ContentPoint. It then adds a frame number and a row number by
 * converting the point to unzoomed content coordinates through the Freezer's LocatPoint and zoom.
 * Freezer stores the drag corner in FrMarker.SerectCorner on mouse-down, and OnMove_Select reads
 * it, so a select drag works only after that mouse-down.
 */
using DropTray.Raws;
using DropTray.OnView;
using DropTray.Rawser.Analyze;
using DalnoBex;
using System.Drawing;
using System.Windows.Forms;


namespace DropTray.Freeze
{
    static class FrClicker
    {
        public static MapPoint GetFramePoint(Freezer fr,Point mouse)
        {
            PointF locat = fr.LocatPoint();
            Point contentPoint = FreezeSize.ContentPoint;
            PointF zoom = fr.GetZoom;

            // Converts to unzoomed content pixels by subtracting the content origin and dividing
            // by zoom. For example, mouse.X 300, locat.X 140 and zoom.X 2 give x = 80. The int
            // cast truncates toward zero, so small negative values also become 0.
            int x = (int)((mouse.X - locat.X) / zoom.X);
            int y = (int)((mouse.Y - locat.Y) / zoom.Y);

            // The region depends on the raw mouse point, not on the scrolled content coordinates,
            // so the header and the top strip stay in place while scrolling.
            MapPoint map = _MapAssign2(mouse, contentPoint);
            if (map.IsRightMap)
            {
                // The frame is filled in only for regions that report IsRightMap, and the row only
                // for regions that report IsUnderMap. Other fields keep the values MapPoint gives
                // them when it is built.
                int frame = _GetFrame(x);
                map.Frame = frame;
            }
            if (map.IsUnderMap)
            {
                int row = FramePointAnalyze.GetRow(fr.Raw, y);
                map.Row = row;
            }
            return map;
        }

        /// <summary>
        /// Splits the control into quadrants at ContentPoint: above and left is Top, above and
        /// right is Compo, below and left is Head, below and right is Content. A point exactly on a
        /// boundary goes to the lower or right side.
        /// </summary>
        private static MapPoint _MapAssign2(Point mouse, Point content)
        {
            MapPoint map = new MapPoint();
            if (mouse.Y < content.Y)
            {
                if (mouse.X < content.X)
                {
                    map = new MapPoint(MapName.Top);
                }
                else
                {
                    map = new MapPoint(MapName.Compo);
                }
            }
            else
            {
                if (mouse.X < content.X)
                {
                    map = new MapPoint(MapName.Head);
                }
                else
                {
                    map = new MapPoint(MapName.Content);
                }
            }
            return map;
        }

        /// <summary>
        /// One frame plus its following gap is a single step. With FrameW 50 and SpaceW 10 the step
        /// is 60, so x = 55 is still frame 0 and x = 130 is frame 2. In timeline mode SpaceW is 0,
        /// so the step is 50.
        /// </summary>
        private static int _GetFrame(int x)
        {
            int lenPerFrame = FreezeSize.FrameW + FreezeSize.SpaceW;
            int fr = x / lenPerFrame;
            // Integer division rounds toward zero, so x = -10 first gives 0. This step moves it to
            // -1, which keeps points left of the content apart from frame 0.
            if (x < 0)
            {
                fr -= 1;
            }

            return fr;
        }

        public static void OnMove_Select(MouseEventArgs e, DropTray.Raws.RawBar top)
        {
            int keepX = e.X;
            int keepY = e.Y;
            // Builds the rectangle between the stored corner and the current mouse position,
            // flipping the origin when the drag goes left or up. For example, corner (100,50) and
            // mouse (40,80) give width 60 and height -30. After flipping, the rectangle is
            // (40,50,60,30).
            int width = FrMarker.SerectCorner.X - keepX;
            int height = FrMarker.SerectCorner.Y - keepY;

            if (width < 0)
            {
                keepX = FrMarker.SerectCorner.X;
                width = -width;
            }
            if (height < 0)
            {
                keepY = FrMarker.SerectCorner.Y;
                height = -height;
            }

            FrMarker.Serect = new Rectangle(keepX, keepY, width, height);

             // Serect is always stored and drawn, but the selection is applied to the raw only
             // once either side exceeds 7 pixels, so a small jitter on click does not select
             // anything.
             if (width > 7 || height > 7)
            {
                DropTray.Rawser.RawSub.Select(top, FrMarker.Serect);
            }

            IceForm.ReFree(ViewReflect.Freeze);
        }

        public static void OnMove_Lock(MouseEventArgs e, Freezer fr)
        {
            Point mouse = new Point(e.X, e.Y);
            MapPoint map = GetFramePoint(fr, mouse);
            MapPoint view = fr.ViewPoint;
            // Only the frame of the view point follows the mouse, and only while both the view
            // point and the hovered point report IsRightMap. Row and region stay as they were.
            if (view.IsRightMap && map.IsRightMap)
            {
                view.Frame = map.Frame;
                fr.ViewPoint = view;
                IceForm.ReFree(ViewReflect.Freeze);
            }
        }
        /// <summary>
        /// Top and Head clicks move only the operate point, Compo moves only the view point, and
        /// Content moves both. Any other region, such as None, leaves both unchanged.
        /// </summary>
        public static void MarkersSetUp(Freezer fr, MapPoint dog)
        {
            switch (dog.Map)
            {
                default: break;
                case MapName.Top:
                    fr.OperatePoint = dog;
                    break;
                case MapName.Head:
                    fr.OperatePoint = dog;
                    break;
                case MapName.Compo:
                    fr.ViewPoint = dog;
                    break;
                case MapName.Content:
                    fr.OperatePoint = dog;
                    fr.ViewPoint = dog;
                    break;
            }
        }

        /// <summary>
        /// Returns true when source mode has consumed the click, and callers then skip their normal
        /// handling. This happens only in SourcerMode, on the Head region, and when an operated raw
        /// exists there.
        /// </summary>
        internal static bool AnotherModeCheck(MapPoint map ,MouseButtons click, DropTray.Raws.RawBar top)
        {
            if (IceForm.SourcerMode && map.Map == MapName.Head)
            {
                RawBar rw = top.GetOperateRaw(map);
                if (rw == null) { return false; }
                return _SourceMode(click,rw);
            }
            return false;
        }

        private static bool _SourceMode(MouseButtons click,RawBar rw)
        {
            // A right click always goes to the source menu. A button value of None, which the
            // double-click path passes, first tries to open the raw's source view. If the raw has
            // no source, it falls back to the menu. Any other button returns false.
            bool flag = click == MouseButtons.Right;
            if (click == MouseButtons.None)
            {
                var vc = rw.ThisSource;
                if (vc != null)
                {
                    vc.SourceView(rw.HeadRect, IceForm.Free);
                    return true;
                }
                else
                {
                    flag = true;
                }
            }


            if (flag)
            {
                ContextMenuStrip cm = IceForm.ClearMenu;
                MenuRS.Source(cm,rw,true);
                Extend_Cms.Show_RectUnder(cm, rw.HeadRect, IceForm.Free);
                return true;
            }
            return false;
        }
    }
}

/*
 * Draws the overlays on the frame grid and edits a raw's compo markers. These overlays are the
 * view and operate markers, the selection rectangle, the moving preview and the length handles.
 * SerectCorner and Serect are static selection state shared with FrClicker and Freezer: the corner
 * is set on mouse-down, the rectangle is rebuilt on each select move, and Freezer resets it to
 * Empty on mouse-up.
 */
using DropTray.Rawser.Analyze;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DropTray.Freeze
{
    static class FrMarker
    {

        /// <summary>
        /// Fixed corner of the current select drag, in control pixels.
        /// </summary>
        public static Point SerectCorner;
        /// <summary>
        /// While this is not Empty, SubView draws only this rectangle and skips the moving and
        /// handle overlays.
        /// </summary>
        public static Rectangle Serect = Rectangle.Empty;

        /// <summary>
        /// zero is the screen position of the content origin from LocatPoint. The frame offset uses
        /// the same 60-pixel step as hit testing, scaled by zoom. For example, frame 3 at zoom.X 1
        /// shifts the marker 180 pixels. The len argument widens the marker to cover that many
        /// frame widths, without the gaps between them.
        /// </summary>
        public static void ViewFrameDraw(Graphics g, Freezer fr, PointF zero,PointF zoom ,MapPoint point, Brush Br, int len = 1)
        {
            float ml = FreezeSize.DrawX;
            float mb = FreezeSize.DrawY;

            float zeroX = zero.X;
            float zeroY = zero.Y;

            if (point.IsRightMap)
            {
                zeroX += (FreezeSize.FrameW + FreezeSize.SpaceW) * zoom.X * point.Frame;
            }
            if (point.IsUnderMap)
            {
                zeroY += RawRowAnalyze.DrawHeightPoint(fr.Raw,point.Row) * zoom.Y;
            }

            float w = FreezeSize.FrameW * len;
            float h = FreezeSize.MarkH*zoom.Y;

            switch (point.Map)
            {
                default:
                    return;

                case MapName.Content:
                    g.FillRectangle(Br, zeroX, zeroY, w * zoom.X, h);
                    break;
                case MapName.Head:
                    // The header marker stays at the fixed left edge and header width, so only its
                    // vertical position follows scrolling and zoom.
                    g.FillRectangle(Br, ml, zeroY, FreezeSize.HeadW, h);
                    break;
                case MapName.Compo:
                    // Removes any clip so the bar can run the full height of the control. The bar
                    // is 6 pixels wide, and subtracting 3 centres it on the middle of the frame.
                    g.ResetClip();
                    zeroX += w * zoom.X / 2 - 3;
                    g.FillRectangle(Br, zeroX, mb, 6, fr.Height);
                    break;
                case MapName.Top:
                    // The Top marker ignores frame and row and always fills a fixed box at the
                    // top-left corner.
                    g.FillRectangle(Br, ml, mb, FreezeSize.HeadW, FreezeSize.MapCompoH/2);
                    break;
            }

        }


        public static void SubView(Graphics g, Freezer fr, PointF draw, PointF zoom)
        {
            if (Serect != Rectangle.Empty)
            {
                g.DrawRectangle(DrawToolI.Pen, FrMarker.Serect);
                return;
            }

            // The moving preview appears only in Moving mode while the mouse is over content. It
            // is drawn five frames wide, and only when the target row differs from
            // MoveMode.MemoRow.
            if (Freezer.ClickMode == CMode.Moving && fr.IsContentOn)
            {
                MapPoint imatch = DropTray.Rawser.Remad.MoveMode.GetMovingPoint(fr.MemoPoint);
                if (imatch.Row != DropTray.Rawser.Remad.MoveMode.MemoRow)
                {
                    ViewFrameDraw(g, fr, draw, zoom, imatch, DrawToolI.FMarkG,5);
                }
            }
            else if (IceForm.MoveSystemOn)
            {
                if (fr.GetOperate(Para.MouseOn) is DropTray.Raws.CubePrime cube)
                {
                    _LenRectsDraw(g, cube.ContRect);
                }
            }
        }

        /// <summary>
        /// Builds two square handles at the left and right ends of the cube's content rectangle.
        /// Their side is the rectangle's height, but no more than half its width. For example,
        /// 100x30 gives 30-pixel squares and 40x30 gives 20x30 handles. The rectangles are written
        /// into MoveMode.MoveRects, so those hold the positions drawn last.
        /// </summary>
        private static void _LenRectsDraw(Graphics g, Rectangle parent)
        {

            int height = parent.Height;
            int width = (height > parent.Width / 2) ? parent.Width / 2 : height;
            DropTray.Rawser.Remad.MoveMode.MoveRects[0] = new Rectangle(parent.Left, parent.Top, width, height);
            DropTray.Rawser.Remad.MoveMode.MoveRects[1] = new Rectangle(parent.Right - width, parent.Top, width, height);
            // During a length-change drag, the right handle switches to the move brush.
            if (Freezer.ClickMode == CMode.LenChangeDrag)
            {
                g.FillRectangle(DrawToolI.MoveBrush, DropTray.Rawser.Remad.MoveMode.MoveRects[1]);
            }
            else
            {
                g.FillRectangle(DrawToolI.OnPointBrush, DropTray.Rawser.Remad.MoveMode.MoveRects[1]);
            }

            g.FillRectangle(DrawToolI.OnPointBrush, DropTray.Rawser.Remad.MoveMode.MoveRects[0]);
            g.DrawRectangles(DrawToolI.RedPen, DropTray.Rawser.Remad.MoveMode.MoveRects);
        }

        /// <summary>
        /// Toggles frame f in the raw's compo marker list. Afterwards it drops every marker outside
        /// 0 to Len-1, so an out-of-range f is added and then removed at once. For example, Len 10
        /// and f 12 leave the list unchanged.
        /// </summary>
        public static void CompoMarkerSet(DropTray.Raws.RawBar rw,int f)
        {
            List<int> list = rw.CMarkers;
            if (list.Contains(f))
            {
                list.Remove(f);
            }
            else
            {
                list.Add(f);
            }

            list.RemoveAll(m => m > rw.Len - 1 || m < 0);
        }
    }
}

/*
 * Draws and drives the on-screen handles for editing a position: a zoom slider, an alpha slider
 * and a central box with width and height bars, all laid out from the active view size. RectsDraw
 * rebuilds the rects array through SetRectV on every paint and draws labels through DrawTextV.
 * PosModeMouseDown hit-tests that array, so a draw must come first. A hit stores the mode and
 * attaches move and up handlers to the view. Each move turns the pixel delta into a change of the
 * raw or view position via PosChange, and mouse-up resets the mode and detaches the handlers.
 */
using DalnoBex;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DropTray.OnView.Rects
{
    static class RectsV
    {
        /// <summary>
        /// Last mouse point seen during a drag; PosChange measures each delta from it and then
        /// advances it, so no movement is counted twice.
        /// </summary>
        static Point memo;


        /// <summary>
        /// Allocated on first draw, so CheckPosMode before any RectsDraw would fail on null; index
        /// (int)mode is that handle's knob, +1 its track, and 4 and 5 are the width and height bars.
        /// </summary>
        static Rectangle[] rects;

        /// <summary>
        /// Which handle is being dragged, Ready meaning none; RectsDraw also outlines the rectangle
        /// at this index in red.
        /// </summary>
        static internal PoprtMode oprtMode;
        /// <summary>
        /// Set when a drag starts with the right button; PosChange then scales every delta by 0.3.
        /// </summary>
        static bool slowMode;

        internal static void PosModeMouseDown(MouseEventArgs e, PictureBox view, OnViewMode vMode)
        {
            // Presses are ignored in raw mode while a reflect mode other than the default is
            // active.
            if (CoreDraw.Reflect != default(ViewReflect) && ViewState.IsRawMode) return;
            var p = new Point(e.X, e.Y);
            oprtMode = CheckPosMode(p);
            slowMode = (e.Button == MouseButtons.Right);
            // Only a hit starts a drag; the handlers attached here are detached again in
            // View_MouseUp.
            if (oprtMode != PoprtMode.Ready)
            {
                memo = p;
                view.MouseMove += View_MouseMove;
                view.MouseUp += View_MouseUp;

                IceForm.ReView(ViewReflect.Through);
            }
            // Zoom drags in RawPos view mode also call ZoomCenter.ZoomoveReady; View_MouseUp
            // clears ZoomoveActive again.
            if (oprtMode == PoprtMode.Zoom && vMode == OnViewMode.RawPos) ZoomCenter.ZoomoveReady();
        }


        internal static void RectsDraw(Graphics g)
        {
            var rawMode = ViewState.IsRawMode;
            // Raw mode edits the free object's CurrentPos, otherwise ViewPos; View_MouseMove
            // writes to the same target.
            var pos = rawMode ? IceForm.Free.CurrentPos : ViewState.ViewPos;
            if (rects == null) rects = new Rectangle[10];
            // Every paint recomputes all rectangles, so they follow view resizes and position
            // changes; all are outlined blue, then the active one again red.
            SetRectV.Set(pos, rawMode);
            g.DrawRectangles(DrawToolI.BluePen, rects);
            g.DrawRectangle(DrawToolI.RedPen, rects[(int)oprtMode]);

            DrawTextV.Write(g, rawMode);

        }

        static void testTime(IceDatas.Pos pos)
        {
            TimeCheck.Start();
            for (int i = 0; i < 1000; i++)
            {
            }
            TimeCheck.Result(false);
        }


        static void View_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves have effect only while ViewState.IsRawViewPosMode holds; the changed position
            // then goes back to the object the draw reads.
            if (ViewState.IsRawViewPosMode)
            {
                var pos = ViewState.IsRawMode ? IceForm.Free.CurrentPos : ViewState.ViewPos;
                pos = PosChange(e, pos, oprtMode);
                if (ViewState.IsRawMode)
                {
                    IceForm.Free.CurrentPos = pos;
                    IceForm.State.Text = IceForm.Free.CurrentPos.ToString();
                }
                else
                {
                    ViewState.ViewPos = pos;
                }
                IceForm.ReFree(ViewReflect.Through);

            }
        }

        static void View_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends the drag: clears the mode and ZoomCenter's active flag, detaches both handlers
            // from the view that raised the event, then repaints.
            oprtMode = PoprtMode.Ready;
            ZoomCenter.ZoomoveActive = false;
            (sender as PictureBox).MouseMove -= View_MouseMove;
            (sender as PictureBox).MouseUp -= View_MouseUp;

            IceForm.ReView(ViewReflect.Through);
        }


        /// <summary>
        /// Checks run in order and a later hit overwrites an earlier one, so where rectangles
        /// overlap the priority is height bar, width bar, alpha, zoom, then the point box. The XY
        /// frame at Point + 1 is not tested, so a click there yields Ready.
        /// </summary>
        internal static PoprtMode CheckPosMode(Point p)
        {
            var m = PoprtMode.Ready;
            if (rects[(int)PoprtMode.Point].Contains(p)) m = PoprtMode.Point;
            if (rects[(int)PoprtMode.Zoom].Contains(p)) m = PoprtMode.Zoom;
            if (rects[(int)PoprtMode.Zoom + 1].Contains(p)) m = PoprtMode.Zoom;
            if (rects[(int)PoprtMode.Alpha].Contains(p)) m = PoprtMode.Alpha;
            if (rects[(int)PoprtMode.Alpha + 1].Contains(p)) m = PoprtMode.Alpha;
            if (rects[4].Contains(p)) m = PoprtMode.PointWidth;
            if (rects[5].Contains(p)) m = PoprtMode.PointHeight;
            return m;
        }

        internal static IceDatas.Pos PosChange(MouseEventArgs e, IceDatas.Pos pos, PoprtMode mode)
        {
            // Slow mode turns a 10-pixel move into 3.
            float dx = e.X - memo.X;
            float dy = e.Y - memo.Y;
            if (slowMode)
            {
                dx *= 0.3f;
                dy *= 0.3f;
            }

            if (mode == PoprtMode.Zoom)
            {
                // Half the track equals one unit of zoom, matching _ZoomRects: on a 400-pixel
                // track, dragging down 20 pixels gives dH 0.1. ZoomCenter.ZoomoveChange gets the
                // first chance to apply it, and PrimeZoom is lowered here only when that returns
                // false.
                var dH = dy / (rects[(int)PoprtMode.Zoom + 1].Height / 2);
                if (!ZoomCenter.ZoomoveChange(ref pos, dH)) pos.PrimeZoom -= dH;
            }

            if (mode == PoprtMode.Point || mode == PoprtMode.PointWidth || mode == PoprtMode.PointHeight)
            {
                // Pixel deltas are divided by the on-screen scale and truncated: at scale 2 a
                // 5-pixel move shifts by 2, and since memo still advances, the remainder is not
                // carried over.
                var coreZoom = ((IceDatas.Pos)IceForm.Free.GetOperateData(RawsData.AddPos)).PrimeZoom * ViewState.ViewZoom;

                var xx = (int)(dx / coreZoom);
                var yy = (int)(dy / coreZoom);
                if (mode == PoprtMode.Point) pos.Point = new Point(pos.Point.X + xx, pos.Point.Y + yy);
                if (mode == PoprtMode.PointWidth) pos.PointX += xx;
                if (mode == PoprtMode.PointHeight) pos.PointY += yy;
            }
            // Alpha changes by 100 per full track height, upward positive: on a 300-pixel track a
            // dy of -30 adds 10.
            if (mode == PoprtMode.Alpha) pos.Alpha += (-(dy / rects[(int)PoprtMode.Alpha + 1].Height * 100));
            memo = new Point(e.X, e.Y);
            return pos;
        }

        /// <summary>
        /// Lays out the handles left to right, carrying the running x in a local memo. Raw mode
        /// orders the zoom column, XY area and alpha column; view mode reverses them. A 900-pixel
        /// view gives 100-wide columns at 0 and 800 and a 700-wide XY area from x 100.
        /// </summary>
        static class SetRectV
        {
            internal static void Set(IceDatas.Pos pos, bool isRaw)
            {
                var s = ViewState.ActiveViewSize;
                var w = s.Width; var h = s.Height;
                int memo = 0;
                if (isRaw)
                {
                    _ZoomRects(pos, h, w, ref memo, rects);
                    _XYRects(pos, h, w, ref memo, rects);
                    _AlphaRects(pos, h, w, ref memo, rects);
                }
                else
                {
                    _AlphaRects(pos, h, w, ref memo, rects);
                    _XYRects(pos, h, w, ref memo, rects);
                    _ZoomRects(pos, h, w, ref memo, rects);
                }
            }
            /// <summary>
            /// The track leaves a margin of a tenth of h at top and bottom. The 30-pixel knob is
            /// anchored at the column middle, at the bottom minus half the track times PrimeZoom,
            /// so 0 is the bottom, 1 the middle and 2 the top.
            /// </summary>
            static void _ZoomRects(IceDatas.Pos pos, int h, int viewW, ref int memo, Rectangle[] rects)
            {
                var w = viewW / 9;
                var mg = h / 10;
                rects[(int)PoprtMode.Zoom + 1] = new Rectangle(memo, mg, w, h - 2 * mg);
                var size = new Size(w * 4 / 5, 30);
                var m = memo + (w / 2);
                var r = rects[(int)PoprtMode.Zoom + 1];
                var my = r.Bottom - ((r.Height / 2) * pos.PrimeZoom);
                rects[(int)PoprtMode.Zoom] = new Rectangle(new Point(m, (int)my), size).ToCenter();

                memo = memo + w;



            }
            /// <summary>
            /// Same layout as the zoom column, but the knob uses the whole track, so PrimeAlpha 0
            /// is the bottom and 1 the top.
            /// </summary>
            static void _AlphaRects(IceDatas.Pos pos, int h, int viewW, ref int memo, Rectangle[] rects)
            {
                var w = viewW / 9;
                var mg = h / 10;
                rects[(int)PoprtMode.Alpha + 1] = new Rectangle(memo, mg, w, h - 2 * mg);
                var size = new Size(w * 4 / 5, 30);
                var m = memo + (w / 2);
                var r = rects[(int)PoprtMode.Alpha + 1];
                var my = r.Bottom - (r.Height * pos.PrimeAlpha);
                rects[(int)PoprtMode.Alpha] = new Rectangle(new Point(m, (int)my), size).ToCenter();

                memo = memo + w;

            }

            /// <summary>
            /// The width is the view minus twice memo, so this must run after exactly one side
            /// column. The box is 0.8 of the area times the view PrimeZoom, offset from the area
            /// centre by pos.Point times ViewZoom; raw mode adds the view offset and scales by the
            /// raw PrimeZoom.
            /// </summary>
            static void _XYRects(IceDatas.Pos pos, int h, int viewW, ref int memo, Rectangle[] rects)
            {
                int w = viewW - memo * 2;
                var centerH = memo + (w / 2);

                var clipZoom = ViewState.ViewZoom;
                var vPos = ViewState.ViewPos;
                rects[(int)PoprtMode.Point + 1] = new Rectangle(memo, 0, w, h);//白枠範囲
                var size = new Size((int)(w * 0.8 * vPos.PrimeZoom), (int)(h * 0.8 * vPos.PrimeZoom));
                int px = (int)(centerH + pos.Point.X * clipZoom), py = (int)(h / 2 + pos.Point.Y * clipZoom);

                if (ViewState.IsRawMode)
                {
                    px = px + (int)(vPos.Point.X * clipZoom);
                    py = py + (int)(vPos.Point.Y * clipZoom);
                    size = new Size((int)(size.Width * pos.PrimeZoom), (int)(size.Height * pos.PrimeZoom));
                }
                rects[(int)PoprtMode.Point] = new Rectangle(new Point(px, py), size).ToCenter();

                var my = h * 4 / 5;
                var mx = memo + (w / 5);

                rects[4] = new Rectangle(centerH, my, w / 2, h / 20).ToCenter();
                rects[5] = new Rectangle(mx, h / 2, w / 20, h / 2).ToCenter();
                memo = memo + w;


            }


        }

        /// <summary>
        /// Draws the mode label at top-left in raw mode and top-right in view mode, and the zoom
        /// and alpha labels at the bottom on the same sides as their columns.
        /// </summary>
        static class DrawTextV
        {
            internal static void Write(Graphics g, bool isRaw)
            {
                var vSize = ViewState.ActiveViewSize;
                WritePos(g, isRaw, vSize);
                ParamPos(g, isRaw, vSize);
            }

            static void WritePos(Graphics g, bool isRaw, Size vSize)
            {
                if (isRaw)
                {
                    var img = Images.TextImage.ViewRawPos;
                    var pos = GetCornerPoint(img.Size, vSize, true, true);
                    g.DrawImage(img, pos);
                }
                else
                {
                    var img = Images.TextImage.ViewViewPos;
                    var pos = GetCornerPoint(img.Size, vSize, false, true);
                    g.DrawImage(img, pos);

                }
            }
            static void ParamPos(Graphics g, bool isRaw, Size vSize)
            {
                Action<Bitmap, bool> act = (img, left) =>
                {
                    var pos = GetCornerPoint(img.Size, vSize, left, false);
                    g.DrawImage(img, pos);
                };
                var l = isRaw;
                act(Images.TextImage.PosZoom, l);
                act(Images.TextImage.PosAlpha, !l);
            }
            /// <summary>
            /// A 100x20 image at the bottom-right of an 800x600 view lands at (700, 580).
            /// </summary>
            static Point GetCornerPoint(Size iS, Size vS, bool isLeft, bool isTop)
            {
                var x = isLeft ? 0 : vS.Width - iS.Width;
                var y = isTop ? 0 : vS.Height - iS.Height;
                return new Point(x, y);
            }
            static Point GetCenterPoint(Size iS, Size vS, bool isTop)
            {
                var x = (vS.Width / 2) - (iS.Width / 2);
                var y = isTop ? 0 : vS.Height - iS.Height;
                return new Point(x, y);
            }

        }

    }
}

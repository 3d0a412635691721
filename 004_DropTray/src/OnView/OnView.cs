/*
 * Maps between view-control pixels and image coordinates and paints the main canvas. ViewState
 * holds the shared pan and zoom (ViewPos), filter and interaction mode, and derives the zoom and
 * on-screen centre that both drawing and mouse hit-testing use. CoreDraw.Start is the paint entry
 * point: it draws arranged images clipped to the canvas, dims the area outside the blank region,
 * adds centre lines, and then adds position-mode overlays. BlankDraw supplies those mask and guide
 * primitives. Mouse-down handling goes through ViewState.MouseDownStart, which passes the event on
 * according to the current mode.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using static DalnoBex.DrawTemp;
using DropTray.OnView.Rects;
using DropTray.Freeze;
using ImageCD;
using IceDatas;
using DalnoBex;
using static DalnoBex.Extend_Rectangle;
using static DalnoBex.Extend_Cms;
using ImageConvert;
using static DalnoBex.DrawTool;
using DropTray.Parts;
using DropTray.Raws;
using DropTray.Datas;
using static DalnoBex.ImageSizes;
using PsdConvert;


namespace DropTray.OnView
{
    internal static class ViewState
    {
        internal static IceDatas.Pos ViewPos = Pos.Default;

        internal static ImageCD.ViewFilter VFilter = ImageCD.ViewFilter.Null;

        /// <summary>
        /// The fit ratio of the project's core size into the view (converted to core units),
        /// multiplied by the user zoom in ViewPos. PrimeZoom 1 therefore means the image just fits.
        /// </summary>
        internal static float ViewZoom
        {
            get
            {
                var head = IceForm.MyProj;
                var view = ActiveViewSize;
                var core = head.CoreSize;
                var result = head.ToCoreSize(view.Width, view.Height);
                return DalnoBex.ImageSizes.GetFitRatio(core, result) * (ViewPos.PrimeZoom);
            }
        }

        internal static float ViewZoomSc(Size head)
        {
            var view = ActiveViewSize;
            return (DalnoBex.ImageSizes.GetFitRatio(head, view)) * (ViewPos.PrimeZoom);
        }

        /// <summary>
        /// Three pixels narrower and shorter than the view control. Every centre and zoom
        /// calculation uses this size, so drawing and hit-testing stay consistent.
        /// </summary>
        internal static Size ActiveViewSize
        {
            get
            {
                var view = IceForm.MyView;
                return new Size(view.Width - 3, view.Height - 3);
            }
        }

        private static OnViewMode viewMode = OnViewMode.None;
        /// <summary>
        /// Write-only. Callers read the mode through the Is... properties below.
        /// </summary>
        internal static OnViewMode ViewMode
        {
            set
            {
                viewMode = value;
            }
        }

        internal static bool IsNoneMode
       => viewMode == OnViewMode.None;

        internal static bool IsRawMode
        => viewMode == OnViewMode.RawPos;

        internal static bool IsViewMode
       => viewMode == OnViewMode.ViewPos;

        internal static bool IsRawViewPosMode
        =>viewMode==OnViewMode.RawPos||viewMode==OnViewMode.ViewPos;

        internal static readonly int DefaultBlankAlpha = 12;

        /// <summary>
        /// Looks up the mode that the toggled control maps to. The mode turns on only if the target
        /// is found and is on; otherwise everything returns to None. The null check before the
        /// lookup keeps mode at None, so target.On is never read when target is null. All other
        /// toggles that are on are then switched off and repainted, so at most one stays active.
        /// </summary>
        internal static void ViewModeChange(Tatch target)
        {
            var dic = IceForm.ModeChangeDic;
            var mode = OnViewMode.None;
            if (target != null) dic.TryGetValue(target, out mode);

            if (mode != OnViewMode.None && target.On)
            {
                ViewMode = mode;
                RectsV.oprtMode = PoprtMode.Ready;
            }
            else
            {
                ViewMode = OnViewMode.None;
                RectsV.oprtMode = PoprtMode.None;
            }

            foreach (Tatch tatch in dic.Keys)
            {
                if (tatch.On && tatch != target)
                {
                    tatch.On = false;
                    tatch.Invalidate();
                }
            }
        }

        /// <summary>
        /// Passes the mouse-down on by mode. In Center mode the click is converted to image
        /// coordinates and stored as the nearest view's centre, and then the status text is
        /// refreshed.
        /// </summary>
        internal static void MouseDownStart(MouseEventArgs e,PictureBox view)
        {
            if (IsRawViewPosMode)
            {
                RectsV.PosModeMouseDown(e, view,viewMode);
                return;
            }
            else if(viewMode==OnViewMode.Center)
            {
                Point cen=GetPointOnCurrent(new Point(e.X, e.Y));
                var viewSet = IceForm.Free.GetOperateData(RawsData.NearView) as ViewParams;
                if (viewSet != null)
                {
                    viewSet.CenterPoint = cen;
                    view.Invalidate();
                }
                ZoomCenter.CenterStateShow();
                return;
            }
            else if (viewMode == OnViewMode.Serect)
            {
                Serect.SerectMouseDown(e, view);
            }
            
        }

        /// <summary>
        /// Image-to-screen mapping: screen = cen + point*ratio. With cen (200,150), ratio 0.5 and a
        /// stored centre of (40,-20), the guide lines cross at (220,140). The selection rectangle
        /// is mapped the same way.
        /// </summary>
        internal static void PosModeDraw(Graphics g,Size view,float ratio,PointF cen)
        {
            if (IsRawViewPosMode)
            {
                RectsV.RectsDraw(g);
            }
            object obj=IceForm.Free.GetOperateData(RawsData.ViewCenter);
            if(obj is Point)
            {
                Point cenC = (Point)obj;
                float sCenX = cen.X + (cenC.X * ratio);
                float sCenY = cen.Y + (cenC.Y * ratio);
                BlankDraw.CenterLine(g, sCenX, sCenY, view.Width, view.Height,1);
            }
            if (!Serect.serect.IsEmpty)
            {
                var rec=Serect.serect;
                float sRecX = cen.X+(rec.X * ratio);
                float sRecY = cen.Y+(rec.Y * ratio);
                float sW = rec.Width * ratio;
                float sH = rec.Height * ratio;
                g.DrawRectangle(DrawToolI.Pen, sRecX, sRecY, sW, sH);
                
            }
        }

        internal static void PosModeDraw_OnlyPos(Graphics g)
        {
            if (IsRawViewPosMode) RectsV.RectsDraw(g);
        }

        /// <summary>
        /// Inverse of the drawing mapping: image = (mouse - centre) / zoom. With a centre X of 200
        /// and zoom 0.5, a mouse X of 220 gives 40. The result is truncated to int.
        /// </summary>
        internal static Point GetPointOnCurrent(Point mouse,bool test=false)
        {
            int w, h;
            float cW, cH, viewZoom;
            GetViewsParams(out w, out h, out cW, out cH,out viewZoom);
            float X = (mouse.X - cW) / viewZoom;
            float Y = (mouse.Y - cH) / viewZoom;
            return new Point((int)X, (int)Y);
        }

        /// <summary>
        /// The screen position of the image origin is the middle of the active view shifted by the
        /// pan offset, scaled by the current zoom.
        /// </summary>
        internal static void GetViewsParams(out int w,out int h,out float cW,out float cH,out float viewZoom)
        {
            Size size = ActiveViewSize;
            w = size.Width;
            h = size.Height;
            viewZoom = ViewZoom;
            Pos pos = ViewPos;
            cW = (w / 2f) + (pos.Point.X * viewZoom); 
            cH = (h / 2f) + (pos.Point.Y * viewZoom);
        }

        /// <summary>
        /// Same as GetViewsParams, but the zoom fits the given head size instead of the project
        /// core size.
        /// </summary>
        internal static void GetViewsParams_Sc(out int w, out int h, out float cW, out float cH, out float viewZoom,Size head)
        {
            Size size = ActiveViewSize;
            w = size.Width;
            h = size.Height;
            viewZoom = ViewZoomSc(head);
            Pos pos = ViewPos;
            cW = (w / 2f) + (pos.Point.X * viewZoom);
            cH = (h / 2f) + (pos.Point.Y * viewZoom);
        }

    }


    internal static class CoreDraw
    {
        /// <summary>
        /// Chooses what Start paints.
        /// </summary>
        internal static ViewReflect Reflect;

        /// <summary>
        /// Throws for any reflect value other than Freeze or Sc.
        /// </summary>
        internal static void Start(Graphics g,DropTray.Freeze.Freezer free)
        {
            if (Reflect == ViewReflect.Freeze)
            {
                Core(g, free);
            }
            else if(Reflect==ViewReflect.Sc)
            {
                SourcePage(g);
            }
            else throw new Exception();
        }

        /// <summary>
        /// Computes the full canvas rectangle centred on the image origin, then clips image drawing
        /// to it so content outside the canvas is hidden. The clip is reset before the overlays,
        /// which must be able to reach the whole view.
        /// </summary>
        private static void Core(Graphics g,DropTray.Freeze.Freezer free)
        {
            int vW, vH;
            float cW, cH,viewZoom;
            ViewState.GetViewsParams(out vW, out vH, out cW, out cH, out viewZoom);

            var dataV = free.Raw.ViewSet;
            float fullW = dataV.FullWidth * viewZoom;
            float fullH = dataV.FullHeight * viewZoom;
            float blankW = dataV.W * viewZoom;
            float blankH = dataV.H * viewZoom;


            var rect = new RectangleF(cW - fullW / 2, cH - fullH / 2, fullW, fullH);
            g.SetClip(rect);

            foreach (var data in free.DataCollect().GetArrangeDatas())
            {
                ImageDrawD.DrawToView(g, data.Img, data.Pos, new PointF(cW, cH),viewZoom, ViewState.VFilter);
            }

            g.ResetClip();

            float x = cW - fullW / 2;
            float y = cH - fullH / 2;


            // PrimeAlpha is a fraction scaled to a byte and clamped, so 0.5 gives 127 and values
            // above 1 give 255.
            byte alpha = (byte)DalnoBex.MyMath.MinMax((int)(ViewState.ViewPos.PrimeAlpha * 255), 0, 255);
            BlankDraw.OnBlank(g, x, y, fullW, fullH, blankW, blankH, alpha);

            BlankDraw.CenterLine(g, cW, cH, vW, vH);

            if (RectsV.oprtMode != PoprtMode.None)
            {
                ViewState.PosModeDraw(g, new Size(vW,vH), viewZoom, new PointF(cW,cH));
            }
        }

        /// <summary>
        /// Draws each object of the source image at the zoom that fits the source size, then a red
        /// outline of that size, and position overlays when an operation mode is active.
        /// </summary>
        private static void SourcePage(Graphics g)
        {
            IceImage scr = null;
            PsdHeader head = null;
            if (scr == null) return;

            Size size = head.GetSize();
            int vW, vH;
            float cW, cH, viewZoom;
            ViewState.GetViewsParams_Sc(out vW, out vH, out cW, out cH, out viewZoom,size);

            foreach(var image in scr.InObjects())
            {
                var info = image.ToView();
                ImageDrawD.DrawToView(g, info.Img, info.Pos, new PointF(cW, cH), viewZoom, ViewFilter.Null);
            }

            float w = size.Width * viewZoom;
            float h = size.Height * viewZoom;
            float x = cW-w/ 2;
            float y = cH-h / 2;

            BlankDraw.OnBlank_Just(g, x, y, w, h);
            if (RectsV.oprtMode != PoprtMode.None)
            {
                ViewState.PosModeDraw_OnlyPos(g);
            }
        }
    }


    internal static class BlankDraw
    {
        /// <summary>
        /// Dims the part of the full canvas outside a centred cw-by-ch region. The inner rectangle
        /// is excluded from the clip before a black fill at the given alpha. For w=200 and cw=160
        /// the inner region starts 20 units in. When the sizes match exactly as floats, only a red
        /// outline is drawn.
        /// </summary>
        internal static void OnBlank(Graphics g, float x, float y, float w, float h, float cw, float ch, byte alpha)
        {

            if (w == cw && h == ch)
            {
                OnBlank_Just(g, x, y, w, h);
                return;
            }

            float cx = x + (w - cw) / 2;
            float cy = y + (h - ch) / 2;


            RectangleF cRect = new RectangleF(cx, cy, cw, ch);

            g.SetClip(cRect, CombineMode.Exclude);

            using (Brush brush = new SolidBrush(Color.FromArgb(alpha,Color.Black)))
            {
                g.FillRectangle(brush, x, y, w, h);
            }
            g.ResetClip();
        }

        internal static void OnBlank_Just(Graphics g, float x, float y, float w, float h)
        {
            Pen p = DalnoBex.DrawTool.RedPen;
            g.DrawRectangle(p, x, y, w, h);
        }

        /// <summary>
        /// Pattern 0 uses the main centre pen and any other value uses the view-centre pen. Both
        /// lines span the whole view.
        /// </summary>
        internal static void CenterLine(Graphics g, float cW, float cH, int vW, int vH,int pattern=0)
        {
            Pen p;
            if (pattern == 0) p = DrawToolI.CenterPen;
            else p = DrawToolI.ViewCenterPen;

            g.DrawLine(p, cW, 0, cW, vH);
            g.DrawLine(p, 0, cH, vW, cH);
        }
    }

}

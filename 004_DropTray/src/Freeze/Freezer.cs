/*
 * A control that shows one RawBar as a grid, with a top corner, a left header column, a compo
 * strip along the top and the content area. It also handles scrolling, zoom, mouse interaction and
 * drag-and-drop. The location field holds the scroll offset in unzoomed content pixels, and the
 * zoom field holds the scale per axis. LocatPoint combines them into the screen origin of the
 * content, and painting, SetRects and FrClicker hit tests all use that origin. The two MapFarder
 * bars and the MiniRect each update the location and zoom, and then SetRects and Invalidate run.
 * Mouse handlers drive a static ClickMode and the OperatePoint, ViewPoint and OnPoint markers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DropTray.Raws;
using DropTray.Act;
using DropTray.Parts;
using DropTray.Raws.Joint;
using IceDatas;
using DalnoBex;
using DropTray.Rawser;
using DropTray.OnView;
using DropTray.Files;
using DropTray.IceKey;
using DropTray.Rawser.Analyze;
using DropTray.Rawser.Remad;

namespace DropTray.Freeze
{
    class Freezer : UserControl
    {
        RawBar raw;
        bool firstSizing;
        /// <summary>
        /// Assigning a new raw clears firstSizing, so the next paint refits the view to it through
        /// ShowFirst.
        /// </summary>
        public RawBar Raw{get { return raw; } set { raw = value; firstSizing = false; } }
        CompoLine Compo { get { return raw.Compo; } }

        public void ReFerd()
        {
            // Reassigns the width bar's value to itself, which runs its Num setter again.
            scrollW.Num = scrollW.Num;
        }

        /// <summary>
        /// location is the scroll offset in unzoomed content pixels, and zoom is the screen pixels
        /// per content pixel on each axis.
        /// </summary>
        Point location = Point.Empty;
        PointF zoom = new PointF(1, 1);
        MiniRect miniRect = new MiniRect();
        MapFarder scrollW = new MapFarder();
        MapFarder scrollH = new MapFarder();

        Tatch menu = new Tatch();
        Label lbZoom = new Label();

        public Freezer(RawBar rw)
        {
            Raw = rw;
            DoubleBuffered = true;
            Dock = DockStyle.Fill;

            SubToolSetting();

            menu.MouseDown += menu_MouseDown;

            MouseDown += Freezer_MouseDown;
            Paint += Freezer_Paint;
            AllowDrop = true;
            DragEnter += Freezer_DragEnter;
            Click += Freezer_Click;
            MouseMove += Freezer_MouseMove;
            MouseUp += Freezer_MouseUp;
            MouseDoubleClick += Freezer_MouseDoubleClick;

        }
        void SubToolSetting()
        {
            scrollW.Size = new Size(200,16);
            scrollW.Left = 23;
            scrollW.MapFlex = 200;
            scrollW.Parent = this;

            scrollH.HeightMode = true;
            scrollH.Size = new Size(16, 100);
            scrollH.Top = 23;
            scrollH.Parent = this;

            miniRect.Parent = this;

            menu.Size = new Size(80, 22);
            menu.Text = "menu";
            menu.Parent = this;

            lbZoom.Parent = this;
            lbZoom.Left = 23 + 200 + 7;

            SizeChanged += RawSize_Changed;
            scrollW.NumChanged += Scrolls_NumChanged;
            scrollH.NumChanged += Scrolls_NumChanged;
            miniRect.NumChanged += miniRect_NumChanged;
            miniRect.DoubleClick += miniRect_DoubleClick;

        }
        /// <summary>
        /// Runs once per assigned raw from the first paint, because Width and Height are known by
        /// then. It fits the width bar and sets zoom.Y so the whole content height fits.
        /// </summary>
        private void ShowFirst()
        {
            scrollW.JustFit();

            float k = SizeRatio().Y;
            zoom.Y = k;
            scrollH.WidthToRatio(k); 
            
            scrollH.NumSetMinFit();

            firstSizing = true;
        }
        /// <summary>
        /// Recomputes the bar limits from the new fit ratio. Width may zoom out to a tenth of the
        /// fit and in to 3.5. The 0.95 factor leaves a small margin around the content.
        /// </summary>
        internal void RawSize_Changed(object sender, EventArgs e)
        {
            float rw = SizeRatio().X;
            scrollW.MaxRatio = 3.5F;
            scrollW.MinRatio = rw / 10;
            scrollW.WidthToRatio(rw / zoom.X * 0.95F);

            float rh = SizeRatio().Y;
            scrollH.MaxRatio = Math.Max(4, rh);
            scrollH.MinRatio = rh / 3;

            scrollH.WidthToRatio(rh / zoom.Y * 0.95F);
            menu.Left = Right-100;

            SetRects();
            Invalidate();
        }

        /// <summary>
        /// The bars report their left edge as a percentage of the content size. With a content
        /// width of 1000 and LeftNum 25, location.X becomes 250. Zoom is the fit ratio divided by
        /// the bar ratio, times 0.95. For example, a fit of 0.8 and a bar ratio of 1 give zoom.X
        /// 0.76.
        /// </summary>
        private void Scrolls_NumChanged(object sender, EventArgs e)
        {
            Size cSize = ContentSize();

            float wp = scrollW.LeftNum;
            location.X = (int)(cSize.Width * wp/100);
            float wr = scrollW.Ratio;
            zoom.X = SizeRatio().X / wr *0.95F;

            float hp = scrollH.LeftNum;
            location.Y = (int)(cSize.Height * hp/100);
            float hr = scrollH.Ratio;
            zoom.Y = SizeRatio().Y / hr * 0.95F;

            SetRects();
            Invalidate();
        }
        private void miniRect_NumChanged(object sender, EventArgs e)
        {
            location.X += miniRect.DifX;
            location.Y += miniRect.DifY;
            __ScrollsRe();
        }
        void miniRect_DoubleClick(object sender, EventArgs e)
        {
            location.X = 0;
            location.Y = 0;
            __ScrollsRe();
        }
        /// <summary>
        /// Does the reverse of Scrolls_NumChanged. It turns location back into percentages, so
        /// location.X 250 of 1000 gives 25. The bars are set through their Secret setter.
        /// </summary>
        private void __ScrollsRe()
        {
            Size cSize = ContentSize();
            float wp = (float)location.X / cSize.Width * 100;
            float hp = (float)location.Y / cSize.Height * 100;
            scrollW.NumSetFromLeft_Secret(wp);
            scrollH.NumSetFromLeft_Secret(hp);

            SetRects();
            Invalidate();
        }

        /// <summary>
        /// Pushes the current origin and zoom into the element rectangles, so they match what is
        /// drawn. Every scroll or zoom change calls this before Invalidate.
        /// </summary>
        public void SetRects()
        {
            PointF locat = LocatPoint();

            SetRect.Header(raw, locat.Y, zoom.Y, true);
            SetRect.Contenter(raw, locat, zoom);
        }

        #region 描写
        private void Freezer_Paint(object sender, PaintEventArgs e)
        {
            if(!firstSizing)
            {
                ShowFirst();
            }
            Graphics g = e.Graphics;
            Rectangle clip;

            Point contPoint = FreezeSize.ContentPoint;
            PointF locat = LocatPoint();

            // Paint order: the top corner unclipped, then the header clipped below the content
            // row, then the compo strip clipped right of the header column, then the content
            // clipped to both. The markers are drawn last without a clip, so they can overlap
            // every region.
            DrawRect.Top(g, raw);


            clip = new Rectangle(0, contPoint.Y, Width, Height - contPoint.Y);
            g.SetClip(clip);

            DrawRect.Head(g, raw, true);


            clip = new Rectangle(contPoint.X, 0, Width - contPoint.X, Height);
            g.ResetClip();
            g.SetClip(clip);

            DrawRect.GrayCompo(g, locat.X, zoom.X, raw);
         

            clip = new Rectangle(contPoint.X, contPoint.Y, Width - contPoint.X, Height - contPoint.Y);
            g.ResetClip();
            g.SetClip(clip);

            DrawRect.Cont(g, raw, clip, FreezeSize.Space);
            g.ResetClip();

            // The view marker is drawn first, so the operate marker appears above it where both
            // cover the same cell.
            FrMarker.ViewFrameDraw(g, this, locat, zoom, ViewPoint, DrawToolI.FMarkR, 1);
            FrMarker.ViewFrameDraw(g, this, locat, zoom, OperatePoint, DrawToolI.FMarkB, 1);
            FrMarker.SubView(g, this, locat, zoom);

            lbZoom.Text = Raw.Pos.Zoom.ToString() + "%";
        }


        public PointF LocatPoint()
        {
            Point content = FreezeSize.ContentPoint;
            // Gives the screen position of the content origin. For example, location.X 200 at
            // zoom.X 0.5 gives 110 - 100 + 5 = 15. This lies left of ContentPoint, and the clip
            // hides that part.
            float locatX = content.X - (location.X* zoom.X)+5;
            float locatY = content.Y - (location.Y* zoom.Y)+5;
            return new PointF(locatX, locatY);
        }
        private Size ContentSize()
        {
            int len = raw.Len;
            // Frames are joined with gaps only between them. For example, Len 10 gives 500 + 90 =
            // 590, or 500 in timeline mode.
            int sizeW = len*FreezeSize.FrameW + (len - 1)*FreezeSize.SpaceW;

            int sizeH = 1;

            // Adds 1 pixel to the raw's own height.
            sizeH += raw.ThisHeight;

            return new Size(sizeW, sizeH);
        }

        private PointF SizeRatio()
        {
            Point x = FreezeSize.ContentPoint;
            Size cSize = ContentSize();
            // Gives the visible area per content pixel. A value of 1 means the content just fits
            // at zoom 1.
            float w = (float)(Width-x.X) / cSize.Width;
            float h = (float)(Height-x.Y) / cSize.Height;
            return new PointF(w,h);
        }

        #endregion
        #region Mouse Methods
        private void Freezer_Click(object sender, EventArgs e)
        {
            IceForm.State.Text = GetOperateData(RawsData.PosString) as string;
        }

        /// <summary>
        /// The map point is computed once here and passed to the button handlers, so both see the
        /// same region, frame and row.
        /// </summary>
        private void Freezer_MouseDown(object sender, MouseEventArgs e)
        {
            Point mouse = new Point(e.X, e.Y);
            MapPoint map = FrClicker.GetFramePoint(this, mouse);

            if (e.Button == MouseButtons.Left)
            {
                Freezer_MouseDown_Left(mouse, map);
            }
            else if (e.Button == MouseButtons.Right)
            {
                Freezer_MouseDown_Right(mouse, map);
            }
        }
        private void Freezer_MouseDown_Right(Point e, MapPoint map)
        {
            // A right click moves the operate point and requests a redraw before source mode gets
            // a chance to handle it, so the marker moves even when no menu follows.
            OperatePoint = map;
            IceForm.ReFree(ViewReflect.Freeze);

            if (FrClicker.AnotherModeCheck(map, System.Windows.Forms.MouseButtons.Right, Raw))
            {
                return;
            }

            ContextMenuStrip menus = IceForm.ClearMenu;
            raw.GetMenus(menus, map);

            Extend_Cms.Show_MouseDif(menus);
        }
        private void Freezer_MouseDown_Left(Point e, MapPoint map)
        {
            FrClicker.MarkersSetUp(this, map);

            bool flag = true;
            // In move mode, a press on content goes first to MoveMode. Selection or lock sliding
            // starts only when MoveMode does not claim the press.
            if (IceForm.MoveSystemOn && IsContentOn)
            {
                flag = !MoveMode.CheckMovingAction(this, e);
            }

            if (flag)
            {
                // Holding Shift starts a select drag even while SelectLock is on. Otherwise
                // SelectLock turns the drag into lock sliding. The drag corner is stored here for
                // OnMove_Select.
                if (IceForm.SelectLock == false || IceKey.KeyMain.Shift)
                {
                    ClickMode = CMode.Select;
                    FrMarker.SerectCorner = e;
                }
                else
                {
                    ClickMode = CMode.LockSlide;
                }
            }

            IceForm.ReFree(ViewReflect.Freeze);
        }

        private void Freezer_MouseMove(object sender, MouseEventArgs e)
        {
            // Select and lock-slide drags are handled in full here. The code below this switch
            // runs only in move mode, and the TimeCheck.Check(50) gate limits how often it runs.
            switch (ClickMode)
            {
                case CMode.Select:
                    FrClicker.OnMove_Select(e, Raw);
                    return;
                case CMode.LockSlide:
                    FrClicker.OnMove_Lock(e, this);
                    return;
            }
            if (!IceForm.MoveSystemOn)
            {
                return;
            }
            if (!TimeCheck.Check(50))
            {
                return;
            }
            // OnPoint tracks the hovered cell, and IsContentOn and GetOperate(Para.MouseOn) read
            // it.
            OnPoint = FrClicker.GetFramePoint(this, new Point(e.X, e.Y));
            if (ClickMode == CMode.Moving || ClickMode == CMode.LenChangeDrag)
            {
                MoveMode.Dragging(this, ClickMode);
            }
            Invalidate();
        }

        private void Freezer_MouseUp(object sender, MouseEventArgs e)
        {
            // Ending any drag resets the shared mode, clears the selection rectangle and lets
            // MoveMode finish. With no drag in progress, only a repaint happens.
            if (ClickMode != CMode.None)
            {
                ClickMode = CMode.None;
                FrMarker.Serect = Rectangle.Empty;
                MoveMode.DragEnd(this);
            }

            Invalidate();
        }
        private void Freezer_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            Point mouse = new Point(e.X, e.Y);
            MapPoint map = FrClicker.GetFramePoint(this, mouse);

            RawBar operated = raw.GetOperateRaw(map);
            // A double click on the header can open the raw's source view through source mode.
            // Otherwise it activates the operated raw. On the compo strip it toggles a compo
            // marker at that frame. Elsewhere in move mode it goes to MoveMode.
            if (map.Map == MapName.Head)
            {
                if (FrClicker.AnotherModeCheck(map, System.Windows.Forms.MouseButtons.None, Raw))
                {
                    return;
                }
                StateAction.ParaState(operated, Para.CubeActive);
            }
            else if (map.Map == MapName.Compo)
            {
                FrMarker.CompoMarkerSet(raw, map.Frame);
                Invalidate();
            }
            else if (IceForm.MoveSystemOn)
            {
                MoveMode.MoveDoubleClick(this, mouse);
            }
        }
        #endregion
        #region ViewBankCollect
        /// <summary>
        /// Collects data only when the view point is on Head or on Compo, and Compo requests
        /// everything through AllGet. For any other region it returns an empty ViewBank.
        /// </summary>
        public ViewBank DataCollect()
        {
            ViewBank vb = new ViewBank();
            CollectMode mode = new CollectMode(false);
            switch (ViewPoint.Map)
            {
                case MapName.Head:
                    raw.DataCollect(ViewPoint.Frame, ViewPoint.Row, ((IceBank)vb).Datas, null, mode);
                    break;
                case MapName.Compo:
                    mode.AllGet = true;
                    raw.DataCollect(ViewPoint.Frame, ViewPoint.Row, ((IceBank)vb).Datas, null, mode);
                    break;
            }
            return vb;
        }
        #endregion

        #region GetOperate
        public RawBar GetOperate(Para para = Para.Operate)
        {
            switch (para)
            {
                case Para.Operate:
                    return Raw.GetOperateRaw(OperatePoint);
                case Para.MouseOn:
                    return Raw.GetOperateRaw(OnPoint);
            }
            // Only Operate and MouseOn are handled, and every other Para value throws.
            throw new Exception();
        }


        public Pos CurrentPos
        {
            // With nothing under the operate point, the getter returns Pos.Default and the setter
            // does nothing.
            get
            {
                RawBar rw = GetOperate(Para.Operate);
                if (rw != null)
                    return rw.Pos;
                return Pos.Default;
            }
            set
            {
                RawBar rw = raw.GetOperateRaw(OperatePoint);
                if (rw != null)
                    rw.Pos = value;
            }
        }
        public object GetOperateData(RawsData code)
        {
            RawBar son = GetOperate();

            switch (code)
            {
                default:
                    throw new Exception();

                case RawsData.AddPos:
                case RawsData.NearView:
                case RawsData.ViewCenter:
                case RawsData.ViewSerect:
                    // With no operated raw, these codes fall back to defaults or to the ViewSet of
                    // the whole displayed raw. With an operated raw, that raw answers through
                    // GetParentData.
                    if (son == null)
                    {
                        switch (code)
                        {
                            default: return null;
                            case RawsData.AddPos: return Pos.Default;
                            case RawsData.NearView: return raw.ViewSet;
                            case RawsData.ViewCenter: return raw.ViewSet.CenterPointN;
                            case RawsData.ViewSerect: return raw.ViewSet.SerectN;
                        }
                    }

                    return son.GetParentData(code);
                case RawsData.PosString:
                    if (son == null)
                    {
                        return "---";
                    }
                    else
                    {
                        return son.Pos.ToString();
                    }
            }

        }
        #endregion
        #region DragandDrop

        /// <summary>
        /// Drag handlers are attached only when IceDrop accepts the data. They are detached on
        /// leave or on drop, so they do not pile up across drags.
        /// </summary>
        private void Freezer_DragEnter(object sender, DragEventArgs e)
        {
            if (IceDrop.CheckArgs(e))
            {
                e.Effect = DragDropEffects.Copy;
                DragOver += Freezer_DragMove;
                DragLeave += Freezer_DragLeave;
                DragDrop += Freezer_DragDrop;
            }
        }
        private void Freezer_DragMove(object sender, DragEventArgs e)
        {
            Point neo = this.PointToClient(new Point(e.X, e.Y));
            // Converts the screen position to client coordinates and selects with a zero-size
            // rectangle, which marks the element under the drop point.
            RawSub.Select(raw, new Rectangle(neo, new Size(0, 0)));
            Invalidate();
        }
        private void Freezer_DragLeave(object sender, EventArgs e)
        {
            DragOver -= Freezer_DragMove;
            DragLeave -= Freezer_DragLeave;
            DragDrop -= Freezer_DragDrop;
        }

        private void Freezer_DragDrop(object sender, DragEventArgs e)
        {
            bool flag = IceDrop.FreezeDrop(this, e);
            if (flag)
            {
                IceForm.IcePartsRefresh();
                Invalidate();
            }

            DragOver -= Freezer_DragMove;
            DragLeave -= Freezer_DragLeave;
            DragDrop -= Freezer_DragDrop;
        }
        #endregion


        private void menu_MouseDown(object sender, MouseEventArgs e)
        {
            ContextMenuStrip cms = IceForm.ClearMenu;

            // A left click builds the two standard menus. A right click builds the master menu in
            // master mode and otherwise the standard menus. The menu opens just below the menu
            // button.
            if (e.Button == MouseButtons.Left)
            {
                MenuF.Freeze1(cms, this);
                MenuF.Freeze2(cms, this);
            }
            else if(e.Button == MouseButtons.Right)
            {
                bool essenceOnly = false;
                bool appearOnly = false;

                if ((IceParam.MasterMode))
                {
                    essenceOnly = true;
                }

                if (essenceOnly)
                {
                    MenuF.MasterMenu(cms, this);

                    if (appearOnly)
                    {
                        MenuF.TestMenu(cms, this);
                    }
                }
                else
                {
                    MenuF.Freeze1(cms, this);
                    MenuF.Freeze2(cms, this);
                }

            }

            cms.Show(this.PointToScreen(new Point(menu.Left, menu.Bottom)));
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Arrow keys are taken here and passed to KeyMain.ArrowKey. Returning true stops the
            // default dialog handling for those keys.
            if (keyData.KeyCheck(Keys.Up)
                || keyData.KeyCheck(Keys.Down)
                || keyData.KeyCheck(Keys.Left)
                || keyData.KeyCheck(Keys.Right)
                )
            {
                IceKey.KeyMain.ArrowKey(this, keyData);
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        public PointF GetZoom
        {
            get { return zoom; }
        }

        public bool IsContentOn { get { return OnPoint.Map == MapName.Content; } }
        /// <summary>
        /// The field is static, so every Freezer instance shares the same click mode, and FrMarker
        /// and MoveMode read it without holding an instance.
        /// </summary>
        public static CMode ClickMode = CMode.None;

        /// <summary>
        /// OperatePoint is the cell that operations act on, ViewPoint is the cell shown as the view
        /// marker, OnPoint is the hovered cell, and MemoPoint is passed to MoveMode.GetMovingPoint.
        /// </summary>
        public MapPoint OperatePoint = new MapPoint(MapName.None);
        public MapPoint ViewPoint = new MapPoint(MapName.None);

        public MapPoint OnPoint = new MapPoint(MapName.None);
        public MapPoint MemoPoint = new MapPoint(MapName.None);


        private void Freezer_MouseDown_Middle(Point e, MapPoint map)
        {

            string s = "";
            s = map.ToPoint.ToString();

            IceForm.State.Text = s;
            Invalidate();
        }
    }
}

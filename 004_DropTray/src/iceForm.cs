/*
 * Main window of the tray editor: it hosts one tab per tray, each holding a Freezer, plus tool
 * buttons, a preview view, a status label and a data list. Static fields hold the single form
 * instance, the Freezer of the selected tab, one shared context menu and the current file watcher,
 * so other classes reach the UI through static accessors rather than a form reference. The
 * constructor builds the layout, opens the first tray tab, wires events and syncs the button
 * states. Switching tabs swaps the current Freezer and refreshes the buttons. Loading and closing
 * the form restore and save settings, and WindowSizeWrite/WindowSizeRead persist the window layout
 * as a line-based text block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using DropTray.Rawser;
using DropTray.Files;
using DropTray.OnView;
using DropTray.Datas;
using DropTray.Raws;
using DropTray.IceKey;

using DropTray.Freeze;

using DalnoBex;
using DropTray.Raws.Joint;
using DropTray.Parts;

namespace DropTray
{
    public class IceForm : Form
    {
        #region フィールド

        /// <summary>
        /// Freezer of the currently selected tray tab. The constructor sets it from the first tab
        /// and trTab_SelectedIndexChanged sets it on every later switch, so anything that reads it
        /// runs against the visible tray.
        /// </summary>
        static Freezer free;
        /// <summary>
        /// Clears the shared menu as a side effect of reading, so each caller starts from an empty
        /// menu. Because only one menu exists, a new popup always replaces the items of the
        /// previous one.
        /// </summary>
        static public ContextMenuStrip ClearMenu
        {
            get
            {
                CMS.Items.Clear();
                return CMS;
            }
        }
        internal static Freezer Free { get { return free;} }

        /// <summary>
        /// Redraws the current Freezer first and then the main view, passing the reflect mode on to
        /// ReView.
        /// </summary>
        static public void ReFree(ViewReflect rf = ViewReflect.Freeze) { free.Invalidate(); ReView(rf); }

        /// <summary>
        /// ViewReflect.Through skips the assignment, so the view is repainted with whatever reflect
        /// mode CoreDraw already holds. Any other value is stored before the repaint.
        /// </summary>
        static public void ReView(ViewReflect rf = ViewReflect.Freeze)
        {
            if(rf!=ViewReflect.Through)CoreDraw.Reflect = rf;
            MyView.Invalidate();
        }

        /// <summary>
        /// Current file watcher, replaced through Watch. The Watch setter owns disposal, so
        /// assigning null disposes the old watcher and leaves none.
        /// </summary>
        static FileSystemWatcher _watch;
        static public FileSystemWatcher Watch
        {
            get { return _watch; }
            set
            {
                // Disposes the old watcher before keeping the new one, so at most one watcher
                // stays alive. Assigning the same instance again would dispose it.
                if (_watch != null) _watch.Dispose();
                _watch = value;
            }
        }
        #endregion
        #region 起動処理
        /// <summary>
        /// Order matters. Initialize1 creates MainForm, trTab and CMS, which Freezer_Open and
        /// IcePartsRefresh use. free must be assigned before IcePartsRefresh reads free.Raw.
        /// </summary>
        public IceForm()
        {
            InitializeComponent();

            //自身の初期化
            Initialize1();
            //最初のタブ生成
            RawBar raw = GetFirstTray();
            Rawser.Control.RawAfter.LoadAfter(raw);
            // The tab-change handler is not wired yet, so the first Freezer has to be stored here
            // by hand.
            free = Freezer_Open(raw);
            Initialize_Event();
            Initialize_subButtons();
            IcePartsRefresh();
        }
        RawBar GetFirstTray()
        {
            return new MainTray();
        }

        #region イニシャライズ部
        /// <summary>
        /// Sets the static MainForm, State, trTab and CMS that every static member of the form
        /// depends on, so it must run before any of them is used.
        /// </summary>
        private void Initialize1()
        {
            DoubleBuffered = true;
            
            MainForm = this;
            State = lbState;
            trTab = new TabControl();
            CMS = new ContextMenuStrip();

            ImageCD.IceConnect.PalletTop=ProjectPath.PalletFolder;

            trTab.Parent = trayPanel;
            trTab.Dock = DockStyle.Fill;
            tabTools.Parent = toolPanel;
            tabTools.Dock = DockStyle.Fill;

            trTab.SizeMode = TabSizeMode.Fixed;
            // Fixed-size headers make every tray tab 130 by 15 pixels whatever its name.
            trTab.ItemSize = new Size(130, 15);

            Images.PalletUsing.Load();

            ViewParams.DefaultView_Load();

        }
		void Initialize_Event()
		{
            trTab.SelectedIndexChanged += trTab_SelectedIndexChanged;
            mainview.Paint += View_Paint;
            mainview.MouseDown += View_MouseDown;
            AllowDrop = true;
            DragEnter += IceForm_DragEnter;
            DragDrop += IceForm_DragDrop;
            // KeyPreview lets the form's key handlers see key presses before the focused child
            // control does.
            KeyPreview = true;
            KeyDown += IceForm_KeyDown;
            KeyUp += IceForm_KeyUp;
            //タイマー
            Timer timer = new Timer();
            // The timer is created here but handed to Preview, which drives preview playback
            // through its tick handler.
            timer.Tick += new EventHandler(Preview.timerShow_Tick);
            Preview.TimerSet(timer);

            // The lambda drops the sender and event arguments; UserProjList works from its own
            // state.
            DataList.DoubleClick += (s, e) => UserProjList.DataList_DoubleClick();
            // Shown fires after the window is first displayed, so command-line drops are processed
            // on a visible form.
            Shown+= IceForm_Shown;
		}
        void Initialize_subButtons()
        {
            tcViewStarter.Text="Start";
            tcViewStarter.FontSize=15;

            tcPosMode.Text = "Position";
            tcViewPos.Text = "View  ";

            tcRun.Text = "run";
            tcWatch.Text = "watch";
            tcRenew.Text = "renew";

            tcOutput.Text = "Output";
            tcSave.Text = "Save";
            tcLock.Text = "lock";
            tcMove.Text = "move";
            tcCenter.Text = "center";
            tcSerect.Text = "rect";
            tcSerect.Visible=false;

            // Resets the view-position alpha to the default blank alpha before the selector lays
            // out its rectangles.
            ViewState.ViewPos.Alpha=(float)ViewState.DefaultBlankAlpha;

            viewAlphaSelector1.RectsSetting();

            // Selects the last tab in trTab, which right after start is the one opened in the
            // constructor.
            TabPage tb = (TabPage)trTab.Controls[trTab.Controls.Count-1];
            trTab.SelectedTab= tb;
        }
        #endregion
        void IceForm_Shown(object sender, EventArgs e) 
        {
            // Paints the window before the command-line files are processed, so the form is drawn
            // before that work starts.
            Refresh();
            DropStarter.SetFromCommandLine(Environment.GetCommandLineArgs());
            DropStarter.StartOperate();
        }
        void Debug_Initialize()
        {
            TimeCheck.DebugStateSet(lbState);
        }
        /// <summary>
        /// Wraps the raw in a new Freezer on its own tab page and selects it. The Freezer is the
        /// page's only control, which trTab_SelectedIndexChanged relies on when it reads
        /// Controls[0]. A raw with a null Name gets the tab title "raw".
        /// </summary>
        static internal Freezer Freezer_Open(RawBar raw)
        {
            Freezer freezer = new Freezer(raw);
            string tName = "raw";
            if (raw.Name != null) tName = raw.Name;
            TabPage tab = new TabPage(tName);
            tab.Controls.Add(freezer);
            trTab.Controls.Add(tab);
            trTab.SelectedTab = tab;
            return freezer;
        }
        static internal void CurrentTabClose()
        {
            // Keeps at least one tab open, so trTab always has a selected page for the tab-change
            // handler.
            if (trTab.Controls.Count == 1) { return; }
            var con = trTab.Controls[trTab.SelectedIndex];
            trTab.Controls.Remove(con);
        }

        private void trTab_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each tab page holds its Freezer as Controls[0], as Freezer_Open sets it up, so the
            // cast finds the tray that was just selected.
            free = (Freezer)trTab.Controls[trTab.SelectedIndex].Controls[0];
            IcePartsRefresh();
            ReView();
        }
        /// <summary>
        /// Re-syncs the buttons with the current tray. Run, renew and watch depend on whether an
        /// active work source path exists. The FPS label combines the project frame rate and the
        /// view speed, so 24 fps at speed 50 reads "24fps×50%". Click mode and the move item are
        /// cleared so that no pending action carries over to another tab.
        /// </summary>
        static public void IcePartsRefresh()
        {
            _TatchRefresh(Rawser.GetData.ActiveSourcePath(free.Raw, Para.Work) != null);
            ViewParams vp=MyProj;

            MainForm.labelFPS.Text = vp.FPS.ToString() + "fps×" + IceParam.ViewSpeed.ToString() + "%";
            // Overwrite saving needs a file the raw was loaded from, so the checkbox is enabled
            // only when LoadFile is set.
            MainForm.cbOverSave.Enabled = free.Raw.LoadFile != null;
            Freezer.ClickMode = CMode.None;
            Rawser.Remad.MoveMode.MoveItem=null;
        }
        /// <summary>
        /// cat true lights and enables run and renew, and enables watch. Watch is lit only when a
        /// watcher exists and is raising events; otherwise its On state is left as it was. cat
        /// false turns watch off and marks renew as unused.
        /// </summary>
        static void _TatchRefresh(bool cat)
        {
            Tatch tct = MainForm.tcRenew;
            tct.On = cat;
            tct.UnUse = !cat;
            tct.Invalidate();
            Tatch RunT = MainForm.tcRun;
            RunT.On = cat;
            RunT.Enabled = cat;
            RunT.Invalidate();
            Tatch twattch = MainForm.tcWatch;
            twattch.Enabled = cat;
            if (cat)
            {
                FileSystemWatcher watch=Watch;
                if (watch != null && watch.EnableRaisingEvents)
                    twattch.On = true;
            }
            else twattch.On = false;
            twattch.Invalidate();
        }

        private void IceForm_DragEnter(object sender, DragEventArgs e)
        {
            Activate();
            // File drops are accepted as copies. String data keeps whatever effect the event
            // already carries, and anything else is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else if (e.Data.GetDataPresent(typeof(string)))
            { }
            else e.Effect = DragDropEffects.None;
        }
        private void IceForm_DragDrop(object sender, DragEventArgs e)
        {
            // Each dropped path is judged separately, in drop order.
            string[] f = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            
            foreach(var item in f)
                IceDrop.DropStartJudg(item, false);

            e.Effect = DragDropEffects.None;
        }

        private void tcRun_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Both the work and the active source paths of the current raw are handed over, so
                // the run also gets the path it may need to watch.
                string wPath = GetData.ActiveSourcePath(Free.Raw, Para.Work);
                string aPath = GetData.ActiveSourcePath(Free.Raw, Para.Active);
                IceWatch.FileRunAndWatch(wPath, aPath, true);
            }
        }
        private void tcRenew_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Renew needs a source path; without one a left click does nothing. The selection
                // flag is the inverse of the DefaultRenewSelect setting.
                string path = free.Raw.SourcePath;
                if (path != null)
                {
                    RawBankRenew.RenewStart(free.Raw, path, !IceParam.DefaultRenewSelect);
                    ReView();
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                CMS.Items.Clear();
                MenusC.tcRenew(CMS);
                CMS.Show_ControlUnder(sender as Control);
            }
        }
        private void tcWatch_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The handler runs on mouse-up, after the switch-mode button has flipped, so On is
                // the state just chosen. Turning it off only pauses event raising; the watcher is
                // kept for reuse.
                if (tcWatch.On) IceWatch.CheckAndWatch(Free.Raw);
                else if (_watch != null)
                    _watch.EnableRaisingEvents = false;
            }
            if (e.Button == MouseButtons.Right)
            {
                // A right click shows the current watch path in the status label, then offers a
                // new watch only when the raw has an active source path.
                if (_watch != null)
                    State.Text = _watch.Path;
                string path = GetData.ActiveSourcePath(Free.Raw, Para.Active);
                if (path != null)
                {
                    ContextMenuStrip CMS = ClearMenu;
                    ToolStripMenuItem tt = new ToolStripMenuItem("新規ウォッチ");
                    tt.Click += (a, b) =>
                    {
                        // The lambda captures path as it was when the menu was built, so the new
                        // watch uses that path even if the tray changes before the click.
                        IceWatch.WatchCreate(path).EnableRaisingEvents = true;
                        tcWatch.On = true;
                        tcWatch.Invalidate();
                    };
                    CMS.Items.Add(tt);
                    CMS.Show_ControlUnder(tcWatch);
                }
            }
        }
        private void tcStart_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Passes null to ViewModeChange before the preview toggles, so no mode button
                // stays selected while it plays.
                ViewState.ViewModeChange(null);
                if (Preview.IsPreview)
                {
                    Preview.TimerSwitch(false);
                }
                else
                {
                    // The view point is reset from the Freezer before the timer starts, so
                    // playback begins from the current view point.
                    Preview.ViewPointReset(free, free.ViewPoint);
                    Preview.TimerSwitch(true);
                }
            }
        }

        private void tcPosMode_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ViewState.ViewModeChange(tcPosMode);
                mainview.Invalidate();
            }
            else if (e.Button == MouseButtons.Right)
            {
                CMS.Items.Clear();
                MenusC.RawPos1(CMS);
                CMS.Items.Add(new ToolStripSeparator());
                MenusC.RawPos2(CMS);

                CMS.Show_ControlUnder(tcPosMode);
            }
        }
        private void tcViewPos_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ViewState.ViewModeChange(tcViewPos);
                mainview.Invalidate();
            }
            else if (e.Button == MouseButtons.Right)
            {
                CMS.Items.Clear();
                MenusC.ViewPos1(CMS);
                MenusC.ViewPos2(CMS);
                MenusC.ViewPos3(CMS);

                CMS.Show_ControlUnder(tcViewPos);
            }
        }

        private void tcCenter_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ViewState.ViewModeChange(tcCenter);
                mainview.Invalidate();
                // When the button is now on, the current center state is shown after the mode
                // change.
                if (tcCenter.On)
                    OnView.Rects.ZoomCenter.CenterStateShow();
            }
            else if (e.Button == MouseButtons.Right)
            {
                CMS.Items.Clear();
                ToolStripMenuItem tt = new ToolStripMenuItem("初期化");
                tt.Click += (a, b) =>
                {
                    // Clears UseCenter on the nearest view parameters when there are any, then
                    // redraws and shows the center state again.
                    ViewParams view = free.GetOperateData(RawsData.NearView) as ViewParams;
                    if (view != null) view.UseCenter = false;
                    free.Invalidate();
                    OnView.Rects.ZoomCenter.CenterStateShow();
                };
                CMS.Items.Add(tt);
                CMS.Show_ControlUnder(tcCenter);
            }
        }
        private void tcSerect_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ViewState.ViewModeChange(tcSerect);
                mainview.Invalidate();
            }
            else if (e.Button == MouseButtons.Right)
            {
                CMS.Items.Clear();
                ToolStripMenuItem tt = new ToolStripMenuItem("初期化");
                tt.Click += (a, b) =>
                {
                    OnView.Rects.Serect.SerectReset();
                    free.Invalidate();
                };
                CMS.Items.Add(tt);
                CMS.Show_ControlUnder(tcSerect);
            }
        }
        private void labelFPS_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Act.Trigger.SizeFpsConfig();
        }
        private void labelFPS_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;
            CMS.Items.Clear();

            // Fixed speed choices. Only the entry equal to the current ViewSpeed is checked, so a
            // speed outside this list checks none.
            var s = new int[] { 100, 75, 50, 25 };
            int have = IceParam.ViewSpeed;
            foreach(int i in s)
            {
                ToolStripMenuItem tsi = new ToolStripMenuItem(i.ToString()+"%" );
                if (i == have) tsi.Checked = true;
                // Since C# 5 a foreach variable is fresh on each pass, so each item sets its own
                // percentage.
                tsi.Click += (E, S) =>
                           {
                               IceParam.ViewSpeed=i;
                               IcePartsRefresh();
                           };
                CMS.Items.Add(tsi);
            }

            // Shows the menu 20 pixels left of and 18 pixels below the mouse.
            Extend_Cms.Show_MouseDif(CMS,-20,18);
        }
        private void tcMove_MouseDown(object sender, MouseEventArgs e)
        {
            // Clears the selected map point, rebuilds the Freezer's rectangles from that empty
            // point, then redraws both the Freezer and the view.
            Free.OnPoint = new MapPoint(MapName.None);
            free.SetRects();
            ReFree();
        }
        private void View_Paint(object sender, PaintEventArgs e)
        {
            CoreDraw.Start(e.Graphics, free);
        }
        private void View_MouseDown(object sender, MouseEventArgs e)
        {
            // While the preview plays or no view mode is active, a click on the view resets the
            // view point (false as third argument) and toggles the timer instead of starting a
            // mouse operation.
            if (Preview.IsPreview || ViewState.IsNoneMode)
            {
                Preview.ViewPointReset(free, free.ViewPoint, false);
                Preview.TimerSwitch();
            }
            else
            {
                if (ViewState.IsNoneMode == false)
                    ViewState.MouseDownStart(e,this.mainview);
            }
        }

        static internal bool SelectLock { get { return MainForm.tcLock.On; } }
        static internal bool MoveSystemOn { get { return MainForm.tcMove.On; } }
        static internal bool SourcerMode { get { return false; } }

        static internal int ToolTabIndex
        {
            get { return MainForm.tabTools.SelectedIndex; }
            set
            {
                var cnt = MainForm.tabTools.TabCount;
                if (0 < value && value < cnt)
                    MainForm.tabTools.SelectedIndex = value;
            }
        }

        static internal Tatch TcWatch { get { return MainForm.tcWatch; } }

        //dictionary
        static internal Dictionary<Tatch, OnViewMode> ModeChangeDic
        {
            get
            {
                return new Dictionary<Tatch, OnViewMode>()
                {
                    {MainForm.tcPosMode,OnViewMode.RawPos },
                    {MainForm.tcViewPos,OnViewMode.ViewPos },
                    {MainForm.tcCenter,OnViewMode.Center },
                    {MainForm.tcSerect,OnViewMode.Serect },
                };
            }
        }

        // general static - public -
        static TabControl trTab;
        public static TabControl TrTab { get { return trTab; } }
        public static ListBox DataList { get { return MainForm.dataList; } }
        public static PictureBox MyView { get { return MainForm.mainview; } }
        static internal RawBar MyRaw { get { return Free.Raw; } }
        /// <summary>
        /// Null when the current raw is not a MainTray, because of the as cast.
        /// </summary>
        static internal RawBar MyTray { get { return MyRaw as MainTray; } }
        /// <summary>
        /// Reads free.Raw, so it is valid only after the constructor has assigned free.
        /// </summary>
        public static ViewParams MyProj { get { return Free.Raw.ViewSet; } }

        /// <summary>
        /// Single context menu shared by every button. Each handler clears it before adding its own
        /// items.
        /// </summary>
        static ContextMenuStrip CMS;
        static public Object Clip;

        public static IceForm MainForm;
        static public Label State;

        #endregion
        #region KeyAccept
        void IceForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Key presses go to the current tray's Freezer, so keys act on the tab in view.
            KeyMain.Down_Start(e, Free);
        }
        void IceForm_KeyUp(object sender, KeyEventArgs e)
        {
            KeyMain.Up(e);
        }
        #endregion

        #region Save&Out
        private void tcSave_MouseDown(object sender, MouseEventArgs e)
        {
            // BtLockOn returning true means a save or output is already in progress, and the
            // handler leaves without touching the lock. Otherwise the lock is released at the end,
            // on every button.
            if (IceSub.BtLockOn()) return;
            if (e.Button == MouseButtons.Left)
            {
                bool over = this.cbOverSave.Checked;
                SaveLoad.Raw_Save(Free.Raw, over);
            }
            else if (e.Button == MouseButtons.Right)
            {
                var cms = CMS;
                cms.Items.Clear();
                var s1 = new ToolStripMenuItem("上書き保存");
                // These menu actions run later when an item is clicked, after the lock has been
                // released, so they are not guarded by it.
                s1.Click += (a, b) => SaveLoad.Raw_Save(Free.Raw, true);
                var s2 = new ToolStripMenuItem("別名で保存");
                s2.Click += (a, b) => SaveLoad.Raw_Save(Free.Raw, false);
                cms.Items.AddRange(new ToolStripMenuItem[] { s1, s2 });
                cms.Show_ControlUnder((Control)sender);
            }

            IceSub.BtLockOff();
        }
        private void tcOutput_MouseDown(object sender, MouseEventArgs e)
        {
            if (IceSub.BtLockOn()) return;
            if (e.Button == MouseButtons.Left)
            {
                Files.Out.RangeOut.OutPut_First(free.Raw);
            }
            IceSub.BtLockOff();
        }
        #endregion

        #region Setting&SaveState
        private void IceForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Projects are saved before the main settings, and on load they are read in the same
            // order.
            SettingSaveLoad.Projects_Save();

            SettingSaveLoad.MainSetting_Save();
        }
        private void IceForm_Load(object sender, EventArgs e)
        {
            SettingSaveLoad.Projects_Load();

            SettingSaveLoad.MainSetting_Load();

            //最初の確認操作
            UserProjList.FirstCheck();
        }
        /// --------------------
        /// WindowSize
        /// --------------------
        public void WindowSizeWrite(StreamWriter sw)
        {
            // Writes a keyed block: a start marker, each key on its own line followed by its
            // values, and an end marker that WindowSizeRead stops at. A 926 by 575 window at
            // 100,50 writes windowRect, then 100, 50, 926, 575.
            sw.WriteLine("WindowSize---");

            sw.WriteLine("trayH");
            sw.WriteLine(trayPanel.Height);

            sw.WriteLine("toolW");
            sw.WriteLine(toolPanel.Width);

            // A minimized window has no useful bounds, so the rectangle is left out and the reader
            // keeps the current size.
            if (MainForm.WindowState != FormWindowState.Minimized)
            {
                //サイズはウィンドウを最大化する前の状態を使う
                var rect = this.Bounds;
                if (MainForm.WindowState == FormWindowState.Maximized)
                {
                    // RestoreBounds gives the normal-state rectangle, so un-maximizing after a
                    // restart returns to the earlier size.
                    rect = this.RestoreBounds;
                }
                sw.WriteLine("windowRect");
                sw.WriteLine(rect.Location.X);
                sw.WriteLine(rect.Location.Y);
                sw.WriteLine(rect.Width);
                sw.WriteLine(rect.Height);
            }

            if (MainForm.WindowState == FormWindowState.Maximized)
            {
                // Written after the rectangle so that the reader applies the size first and
                // maximizes after it.
                sw.WriteLine("MaxSize");
            }
            sw.WriteLine("WindowSize---End");
        }

        public void WindowSizeRead(StreamReader sr)
        {

            // Reads keys in any order until the end marker or the end of the stream; unknown lines
            // such as the start marker are skipped. A value that fails to parse, including a
            // missing line, is dropped and the current size stays.
            for (string Line = sr.ReadLine(); Line != null; Line = sr.ReadLine())
            {
                if (Line == "trayH")
                {
                    try {trayPanel.Height = int.Parse(sr.ReadLine());}
                    catch { }
                }
                if (Line == "toolW")
                {
                    try { toolPanel.Width = int.Parse(sr.ReadLine()); }
                    catch { }
                }
                if (Line == "windowRect")
                {
                    try
                    {
                        // If parsing fails partway, the fields already assigned stay changed and
                        // the remaining lines are read as keys.
                        this.Left = int.Parse(sr.ReadLine());
                        this.Top = int.Parse(sr.ReadLine());
                        this.Width = int.Parse(sr.ReadLine());
                        this.Height = int.Parse(sr.ReadLine());
                    }
                    catch
                    {
                    }
                }
                if (Line == "MaxSize")
                {
                    MainForm.WindowState = FormWindowState.Maximized;
                }
                if (Line == "WindowSize---End")
                {
                    break;
                }
            }
        }
        #endregion

        #region ステート表記
        static public void DebugState(string st)
        {
        }
        static public void ParallelState(string st)
        {
            // Invoke runs the update on the UI thread and blocks until it is done, so worker
            // threads can report status.
            MainForm.Invoke(new MethodInvoker(() =>
            {
                State.Text = st;
            }));
        }
        #endregion

        #region Designer
        private IContainer components = null;
        private Label labelFPS;
        private Panel trayPanel;
        private Panel toolPanel;
        private Label lbState;
        private Panel panel1;
        private Splitter splitter1;
        private Splitter splitter2;
        private CheckBox cbOverSave;
        private GroupBox viewMenuGroup;
        private PictureBox mainview;
        private ListBox dataList;
        private Tatch tcPosMode;
        private Tatch tcRenew;
        private Tatch tcWatch;
        private Tatch tcRun;
        private Tatch tcOutput;
        private Tatch tcViewStarter;
        private Tatch tcViewPos;
        private Tatch tcSave;
        private TabControl tabTools;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private Tatch tcLock;
        private Tatch tcMove;
        private ViewAlphaSelector viewAlphaSelector1;
        private Tatch tcCenter;
        private Tatch tcSerect;

        /// <summary>
        /// Standard designer cleanup: the components container is disposed only when disposing from
        /// code, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The form docks controls from the last one added to the first: trayPanel
        /// across the top, toolPanel on the left, panel1 filling the rest, and the two splitters
        /// between them, so the tray height and tool width can be dragged and are then saved by
        /// WindowSizeWrite.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainview = new PictureBox();
            this.labelFPS = new Label();
            this.trayPanel = new Panel();
            this.tabTools = new TabControl();
            this.tabPage1 = new TabPage();
            this.tcSerect = new Tatch();
            this.tcCenter = new Tatch();
            this.tcMove = new Tatch();
            this.tcLock = new Tatch();
            this.tcPosMode = new Tatch();
            this.tcWatch = new Tatch();
            this.tcRenew = new Tatch();
            this.tcRun = new Tatch();
            this.tabPage2 = new TabPage();
            this.dataList = new ListBox();
            this.toolPanel = new Panel();
            this.lbState = new Label();
            this.panel1 = new Panel();
            this.viewMenuGroup = new GroupBox();
            this.viewAlphaSelector1 = new ViewAlphaSelector();
            this.tcSave = new Tatch();
            this.tcOutput = new Tatch();
            this.tcViewPos = new Tatch();
            this.tcViewStarter = new Tatch();
            this.cbOverSave = new CheckBox();
            this.splitter1 = new Splitter();
            this.splitter2 = new Splitter();
            ((ISupportInitialize)(this.mainview)).BeginInit();
            this.tabTools.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.toolPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.viewMenuGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainview
            // 
            this.mainview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mainview.BackColor = SystemColors.Info;
            this.mainview.BorderStyle = BorderStyle.FixedSingle;
            this.mainview.Location = new Point(10, 10);
            this.mainview.Name = "mainview";
            this.mainview.Size = new Size(647, 363);
            this.mainview.SizeMode = PictureBoxSizeMode.Zoom;
            this.mainview.TabIndex = 0;
            this.mainview.TabStop = false;
            // 
            // labelFPS
            // 
            this.labelFPS.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.labelFPS.AutoSize = true;
            this.labelFPS.Location = new Point(668, 23);
            this.labelFPS.Name = "labelFPS";
            this.labelFPS.Size = new Size(42, 15);
            this.labelFPS.TabIndex = 3;
            this.labelFPS.Text = "24fps";
            this.labelFPS.MouseDoubleClick += new MouseEventHandler(this.labelFPS_MouseDoubleClick);
            this.labelFPS.MouseUp += new MouseEventHandler(this.labelFPS_MouseUp);
            // 
            // trayPanel
            // 
            this.trayPanel.BorderStyle = BorderStyle.FixedSingle;
            this.trayPanel.Dock = DockStyle.Top;
            this.trayPanel.Location = new Point(0, 0);
            this.trayPanel.Name = "trayPanel";
            this.trayPanel.Size = new Size(926, 174);
            this.trayPanel.TabIndex = 10;
            // 
            // tabTools
            // 
            this.tabTools.Alignment = TabAlignment.Bottom;
            this.tabTools.Controls.Add(this.tabPage1);
            this.tabTools.Controls.Add(this.tabPage2);
            this.tabTools.Location = new Point(5, 3);
            this.tabTools.Name = "tabTools";
            this.tabTools.SelectedIndex = 0;
            this.tabTools.Size = new Size(161, 385);
            this.tabTools.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = SystemColors.Control;
            this.tabPage1.Controls.Add(this.tcSerect);
            this.tabPage1.Controls.Add(this.tcCenter);
            this.tabPage1.Controls.Add(this.tcMove);
            this.tabPage1.Controls.Add(this.tcLock);
            this.tabPage1.Controls.Add(this.tcPosMode);
            this.tabPage1.Controls.Add(this.tcWatch);
            this.tabPage1.Controls.Add(this.tcRenew);
            this.tabPage1.Controls.Add(this.tcRun);
            this.tabPage1.Location = new Point(4, 4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(153, 356);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Tool";
            // 
            // tcSerect
            // 
            this.tcSerect.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.tcSerect.FontCenter = false;
            this.tcSerect.Location = new Point(10, 240);
            this.tcSerect.Name = "tcSerect";
            this.tcSerect.On = false;
            this.tcSerect.Size = new Size(69, 25);
            this.tcSerect.SubTatchMode = true;
            this.tcSerect.SwitchMode = true;
            this.tcSerect.TabIndex = 39;
            this.tcSerect.UnUse = false;
            this.tcSerect.MouseDown += new MouseEventHandler(this.tcSerect_MouseDown);
            // 
            // tcCenter
            // 
            this.tcCenter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.tcCenter.FontCenter = false;
            this.tcCenter.Location = new Point(84, 240);
            this.tcCenter.Name = "tcCenter";
            this.tcCenter.On = false;
            this.tcCenter.Size = new Size(69, 25);
            this.tcCenter.SubTatchMode = true;
            this.tcCenter.SwitchMode = true;
            this.tcCenter.TabIndex = 36;
            this.tcCenter.UnUse = false;
            this.tcCenter.MouseDown += new MouseEventHandler(this.tcCenter_MouseDown);
            // 
            // tcMove
            // 
            this.tcMove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.tcMove.FontCenter = false;
            this.tcMove.Location = new Point(84, 203);
            this.tcMove.Name = "tcMove";
            this.tcMove.On = false;
            this.tcMove.Size = new Size(69, 31);
            this.tcMove.SubTatchMode = true;
            this.tcMove.SwitchMode = true;
            this.tcMove.TabIndex = 0;
            this.tcMove.UnUse = false;
            this.tcMove.MouseDown += new MouseEventHandler(this.tcMove_MouseDown);
            // 
            // tcLock
            // 
            this.tcLock.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.tcLock.FontCenter = false;
            this.tcLock.Location = new Point(10, 203);
            this.tcLock.Name = "tcLock";
            this.tcLock.On = false;
            this.tcLock.Size = new Size(69, 31);
            this.tcLock.SubTatchMode = true;
            this.tcLock.SwitchMode = true;
            this.tcLock.TabIndex = 0;
            this.tcLock.UnUse = false;
            // 
            // tcPosMode
            // 
            this.tcPosMode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.tcPosMode.FontCenter = true;
            this.tcPosMode.Location = new Point(82, 113);
            this.tcPosMode.Margin = new Padding(2);
            this.tcPosMode.Name = "tcPosMode";
            this.tcPosMode.On = false;
            this.tcPosMode.Size = new Size(69, 33);
            this.tcPosMode.SubTatchMode = false;
            this.tcPosMode.SwitchMode = true;
            this.tcPosMode.TabIndex = 30;
            this.tcPosMode.UnUse = false;
            this.tcPosMode.MouseUp += new MouseEventHandler(this.tcPosMode_MouseDown);
            // 
            // tcWatch
            // 
            this.tcWatch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.tcWatch.Enabled = false;
            this.tcWatch.FontCenter = false;
            this.tcWatch.Location = new Point(8, 62);
            this.tcWatch.Margin = new Padding(2);
            this.tcWatch.Name = "tcWatch";
            this.tcWatch.On = false;
            this.tcWatch.Size = new Size(70, 34);
            this.tcWatch.SubTatchMode = false;
            this.tcWatch.SwitchMode = true;
            this.tcWatch.TabIndex = 33;
            this.tcWatch.UnUse = false;
            this.tcWatch.MouseUp += new MouseEventHandler(this.tcWatch_MouseDown);
            // 
            // tcRenew
            // 
            this.tcRenew.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.tcRenew.FontCenter = false;
            this.tcRenew.Location = new Point(81, 15);
            this.tcRenew.Margin = new Padding(2);
            this.tcRenew.Name = "tcRenew";
            this.tcRenew.On = false;
            this.tcRenew.Size = new Size(70, 34);
            this.tcRenew.SubTatchMode = false;
            this.tcRenew.SwitchMode = false;
            this.tcRenew.TabIndex = 34;
            this.tcRenew.UnUse = false;
            this.tcRenew.MouseUp += new MouseEventHandler(this.tcRenew_MouseDown);
            // 
            // tcRun
            // 
            this.tcRun.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.tcRun.Enabled = false;
            this.tcRun.FontCenter = false;
            this.tcRun.Location = new Point(7, 24);
            this.tcRun.Margin = new Padding(2);
            this.tcRun.Name = "tcRun";
            this.tcRun.On = false;
            this.tcRun.Size = new Size(70, 34);
            this.tcRun.SubTatchMode = false;
            this.tcRun.SwitchMode = false;
            this.tcRun.TabIndex = 32;
            this.tcRun.UnUse = false;
            this.tcRun.MouseUp += new MouseEventHandler(this.tcRun_MouseDown);
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = SystemColors.Control;
            this.tabPage2.Controls.Add(this.dataList);
            this.tabPage2.Location = new Point(4, 4);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new Size(153, 356);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "List";
            // 
            // dataList
            // 
            this.dataList.Dock = DockStyle.Fill;
            this.dataList.FormattingEnabled = true;
            this.dataList.ItemHeight = 15;
            this.dataList.Location = new Point(3, 3);
            this.dataList.Margin = new Padding(2);
            this.dataList.Name = "dataList";
            this.dataList.Size = new Size(147, 350);
            this.dataList.TabIndex = 29;
            // 
            // toolPanel
            // 
            this.toolPanel.BorderStyle = BorderStyle.FixedSingle;
            this.toolPanel.Controls.Add(this.tabTools);
            this.toolPanel.Dock = DockStyle.Left;
            this.toolPanel.Location = new Point(0, 174);
            this.toolPanel.Name = "toolPanel";
            this.toolPanel.Size = new Size(167, 401);
            this.toolPanel.TabIndex = 12;
            // 
            // lbState
            // 
            this.lbState.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lbState.AutoSize = true;
            this.lbState.Location = new Point(16, 377);
            this.lbState.Name = "lbState";
            this.lbState.Size = new Size(62, 15);
            this.lbState.TabIndex = 16;
            this.lbState.Text = "ステータス";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.viewMenuGroup);
            this.panel1.Controls.Add(this.lbState);
            this.panel1.Controls.Add(this.labelFPS);
            this.panel1.Controls.Add(this.mainview);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(167, 174);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(759, 401);
            this.panel1.TabIndex = 20;
            // 
            // viewMenuGroup
            // 
            this.viewMenuGroup.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.viewMenuGroup.Controls.Add(this.viewAlphaSelector1);
            this.viewMenuGroup.Controls.Add(this.tcSave);
            this.viewMenuGroup.Controls.Add(this.tcOutput);
            this.viewMenuGroup.Controls.Add(this.tcViewPos);
            this.viewMenuGroup.Controls.Add(this.tcViewStarter);
            this.viewMenuGroup.Controls.Add(this.cbOverSave);
            this.viewMenuGroup.Location = new Point(671, 41);
            this.viewMenuGroup.Name = "viewMenuGroup";
            this.viewMenuGroup.Size = new Size(86, 348);
            this.viewMenuGroup.TabIndex = 24;
            this.viewMenuGroup.TabStop = false;
            // 
            // viewAlphaSelector1
            // 
            this.viewAlphaSelector1.BackColor = SystemColors.Control;
            this.viewAlphaSelector1.Location = new Point(6, 118);
            this.viewAlphaSelector1.Name = "viewAlphaSelector1";
            this.viewAlphaSelector1.Size = new Size(69, 20);
            this.viewAlphaSelector1.TabIndex = 38;
            // 
            // tcSave
            // 
            this.tcSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.tcSave.FontCenter = true;
            this.tcSave.Location = new Point(6, 263);
            this.tcSave.Name = "tcSave";
            this.tcSave.On = true;
            this.tcSave.Size = new Size(74, 30);
            this.tcSave.SubTatchMode = false;
            this.tcSave.SwitchMode = false;
            this.tcSave.TabIndex = 37;
            this.tcSave.UnUse = false;
            this.tcSave.MouseDown += new MouseEventHandler(this.tcSave_MouseDown);
            // 
            // tcOutput
            // 
            this.tcOutput.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.tcOutput.FontCenter = true;
            this.tcOutput.Location = new Point(6, 310);
            this.tcOutput.Margin = new Padding(2);
            this.tcOutput.Name = "tcOutput";
            this.tcOutput.On = true;
            this.tcOutput.Size = new Size(75, 32);
            this.tcOutput.SubTatchMode = false;
            this.tcOutput.SwitchMode = false;
            this.tcOutput.TabIndex = 35;
            this.tcOutput.UnUse = false;
            this.tcOutput.MouseDown += new MouseEventHandler(this.tcOutput_MouseDown);
            // 
            // tcViewPos
            // 
            this.tcViewPos.FontCenter = true;
            this.tcViewPos.Location = new Point(7, 79);
            this.tcViewPos.Margin = new Padding(2);
            this.tcViewPos.Name = "tcViewPos";
            this.tcViewPos.On = false;
            this.tcViewPos.Size = new Size(69, 34);
            this.tcViewPos.SubTatchMode = false;
            this.tcViewPos.SwitchMode = true;
            this.tcViewPos.TabIndex = 36;
            this.tcViewPos.UnUse = false;
            this.tcViewPos.MouseUp += new MouseEventHandler(this.tcViewPos_MouseDown);
            // 
            // tcViewStarter
            // 
            this.tcViewStarter.FontCenter = true;
            this.tcViewStarter.Location = new Point(3, 12);
            this.tcViewStarter.Margin = new Padding(2);
            this.tcViewStarter.Name = "tcViewStarter";
            this.tcViewStarter.On = true;
            this.tcViewStarter.Size = new Size(74, 39);
            this.tcViewStarter.SubTatchMode = false;
            this.tcViewStarter.SwitchMode = false;
            this.tcViewStarter.TabIndex = 25;
            this.tcViewStarter.UnUse = false;
            this.tcViewStarter.MouseUp += new MouseEventHandler(this.tcStart_MouseDown);
            // 
            // cbOverSave
            // 
            this.cbOverSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cbOverSave.AutoSize = true;
            this.cbOverSave.Checked = true;
            this.cbOverSave.CheckState = CheckState.Checked;
            this.cbOverSave.Location = new Point(7, 238);
            this.cbOverSave.Name = "cbOverSave";
            this.cbOverSave.Size = new Size(70, 19);
            this.cbOverSave.TabIndex = 21;
            this.cbOverSave.Text = "上書き";
            this.cbOverSave.UseVisualStyleBackColor = true;
            // 
            // splitter1
            // 
            this.splitter1.Dock = DockStyle.Top;
            this.splitter1.Location = new Point(167, 174);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new Size(759, 10);
            this.splitter1.TabIndex = 21;
            this.splitter1.TabStop = false;
            // 
            // splitter2
            // 
            this.splitter2.Location = new Point(167, 184);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new Size(10, 391);
            this.splitter2.TabIndex = 22;
            this.splitter2.TabStop = false;
            // 
            // IceForm
            // 
            this.AutoScaleDimensions = new SizeF(8F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(926, 575);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolPanel);
            this.Controls.Add(this.trayPanel);
            this.Name = "IceForm";
            this.Text = "IceTray";
            this.FormClosing += new FormClosingEventHandler(this.IceForm_FormClosing);
            this.Load += new EventHandler(this.IceForm_Load);
            ((ISupportInitialize)(this.mainview)).EndInit();
            this.tabTools.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.toolPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.viewMenuGroup.ResumeLayout(false);
            this.viewMenuGroup.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}

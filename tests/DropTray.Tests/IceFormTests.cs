/*
 * Drives the IceForm main window and its static units without user input. Handlers are called by
 * reflection, and sources are generated PSD and PNG files in a temporary folder for each test.
 * Results are read back from the Freezer, the current tray's first NewLine and rendered
 * composites. The constructor hooks Application.ThreadException before building the form so that
 * painting failures are collected. Dispose puts back the static state that would otherwise carry
 * into the next test. Each test calls Show first, so the form has loaded and laid out before any
 * handler runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ColorPick.ViewForm;
using DropTray.Datas.Sc;
using DropTray.Files;
using DropTray.Files.Out;
using DropTray.Forms;
using DropTray.Freeze;
using DropTray.OnView;
using DropTray.Raws;
using DropTray.Raws.Joint;
using DropTray.Raws.OldLines;
using DropTray.Rawser;
using IceDatas;
using ImageCD.PalletData;
using Xunit;

namespace DropTray.Tests
{
    /// <summary>
    /// The main window IceForm, driven through the handlers and units it joins.
    /// An empty tray holds one NewLine of three cubes, two frames each.
    /// </summary>
    public class IceFormTests : IDisposable
    {
        readonly IceForm form;
        /// <summary>
        /// Exceptions raised on the UI thread while painting arrive here through OnPaintError;
        /// tests that repaint the views assert that this list stays empty.
        /// </summary>
        readonly List<Exception> painted = new List<Exception>();
        /// <summary>
        /// xUnit builds one instance per test, so each test gets a new temporary folder for its
        /// generated sources, .ln files and outputs.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        /// <summary>
        /// Layer colours of the generated sources, one per cube. With two frames per cube, frame f
        /// shows Rgb[f / 2].
        /// </summary>
        static readonly Color[] Rgb = { Color.Red, Color.Lime, Color.Blue };

        public IceFormTests()
        {
            // Subscribed before the form is built, so exceptions from its first layout and paint
            // are caught too.
            Application.ThreadException += OnPaintError;
            form = new IceForm();
        }

        void OnPaintError(object s, ThreadExceptionEventArgs e) => painted.Add(e.Exception);

        public void Dispose()
        {
            // The preview timer, IceForm.Clip and the view mode are static and outlive the form,
            // so a running preview, a copied position or a mode would otherwise leak into the next
            // test.
            Preview.TimerSwitch(false);
            IceForm.Clip = null;
            ViewState.ViewModeChange(null);
            // DropStarter's private static field tank is cleared by reflection, so nothing a test
            // left there reaches the next one.
            typeof(DropStarter).GetField("tank", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            form.Dispose();
            Application.ThreadException -= OnPaintError;
        }

        static Freezer Free => IceForm.Free;
        /// <summary>
        /// Looked up again on every use, so after a load switches the current tray, Row follows
        /// that tray's first NewLine.
        /// </summary>
        static JointRaw Row => Free.Raw.GetRaws(RawsMode.Views).OfType<NewLine>().First();

        static object Call(object target, string name, params object[] args)
        {
            // A Type target means a static method, invoked with no instance; any other target is
            // searched on its runtime type. Type.GetMethod by name alone throws on overloaded
            // names, so only names with a single method can be called this way.
            var t = target as Type ?? target.GetType();
            var m = t.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
            return m.Invoke(target is Type ? null : target, args);
        }
        /// <summary>
        /// Reads an instance field found on the target's runtime type; a private field declared
        /// only on a base class is not found.
        /// </summary>
        static T Field<T>(object target, string name)
            => (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        static MouseEventArgs Mouse(Point p, MouseButtons b = MouseButtons.Left) => new MouseEventArgs(b, 1, p.X, p.Y, 0);
        static Point Center(Rectangle r) => new Point(r.X + r.Width / 2, r.Y + r.Height / 2);

        void Show()
        {
            form.Show();
            // DoEvents pumps the queued messages, so the Load and Shown handlers, layout and the
            // first paint run before the test goes on.
            Application.DoEvents();
        }

        /// <summary>A left click on the Freezer in the middle of the row's i-th cube.</summary>
        static void ClickCube(int i)
        {
            // Refresh runs first so that each cube's ContRect matches the current layout. A press
            // and release at the same centre point make a plain click.
            Free.Refresh();
            Call(Free, "Freezer_MouseDown", Free, Mouse(Center(Row.GetRaws(RawsMode.Joint)[i].ContRect)));
            Call(Free, "Freezer_MouseUp", Free, Mouse(Center(Row.GetRaws(RawsMode.Joint)[i].ContRect)));
        }

        void Key(Keys k) => Call(form, "IceForm_KeyDown", form, new KeyEventArgs(k));

        static MapPoint At(MapName map, int frame)
        {
            // Always row 0, the only row the tests use, at the given frame of the given map.
            var mp = new MapPoint(map); mp.Frame = frame; mp.Row = 0; return mp;
        }

        string Psd(string name = "src.psd")
        {
            // An 8x8 canvas with three full-size opaque layers f0 to f2 in Rgb order. Fill takes
            // its colour bytes as blue, green, red, alpha.
            var psd = new PsdBytes(8, 8);
            for (int i = 0; i < Rgb.Length; i++)
                psd.Layers.Add(new PsdBytes.Layer { Name = "f" + i, W = 8, H = 8, Bgra = PsdBytes.Fill(8, 8, Rgb[i].B, Rgb[i].G, Rgb[i].R, 255) });
            var path = Path.Combine(dir, name);
            File.WriteAllBytes(path, psd.ToArray());
            return path;
        }

        /// <summary>The colour in the middle of a composite of the frame: the view as painted, or the output image.</summary>
        static Color Composite(int frame)
        {
            // Setting ViewPoint selects the composite map at that frame. DataCollect then gathers
            // the view, and its 8x8 output image is sampled at (3, 3), inside the single-colour
            // layers.
            Free.ViewPoint = At(MapName.Compo, frame);
            using (var bmp = ((ViewBank)Free.DataCollect()).OutPutImage(new Size(8, 8)))
                return bmp.GetPixel(3, 3);
        }

        /// <summary>
        /// Compared by ARGB value because Color equality also compares names, so Color.Red would
        /// not equal the same colour read back from a bitmap.
        /// </summary>
        static void Same(Color want, Color got) => Assert.Equal(want.ToArgb(), got.ToArgb());

        // ---------------- start ----------------

        [Fact]
        public void Start_NoArgumentOneTray_LnOpensOnce_ItpdOpensPaletteWindow()
        {
            Show();
            // A fresh form opens with one tab holding an empty MainTray.
            Assert.Equal(1, IceForm.TrTab.TabCount);
            Assert.IsType<MainTray>(Free.Raw);

            var ln = Path.Combine(dir, "x.ln");
            using (var sw = new StreamWriter(ln)) SaveLoad.Raw_Save(sw, new MainTray(), ln);
            // Main's DropStartCheck queues argv[1]; IceForm_Shown queues the command line again.
            Assert.True(DropStarter.SetOne(ln));
            DropStarter.SetFromCommandLine(new[] { "DropTray.exe", ln });
            // The same path is queued twice but opened once, so the tab count goes from 1 to 2.
            // The new tab is selected and named after the file without its extension.
            DropStarter.StartOperate();
            Assert.Equal(2, IceForm.TrTab.TabCount);
            Assert.Equal("x", IceForm.TrTab.SelectedTab.Text);
            Assert.Equal(ln, Free.Raw.LoadFile);

            // An empty palette file is saved so that the palette window has a file to load.
            var pd = new PalletData_ForTray { LoadFile = Path.Combine(dir, "p.itpd") };
            PalletData_SaveLoad.DataSave(pd);
            PalletViewForm pal = null;
            try
            {
                // Main: a .itpd argument opens the palette window on that file.
                pal = PalletViewAgent.CreateOrGetForm();
                pal.SetDropStartFile(pd.LoadFile);
                pal.Show();
                Application.DoEvents();
                // The file shows as exactly one palette view, and a second CreateOrGetForm returns
                // the same window rather than a new one.
                Assert.Single(Field<List<OnePalletView>>(pal.MyCtrl, "Pallets"));
                Assert.Same(pal, PalletViewAgent.CreateOrGetForm());
            }
            finally { pal?.Dispose(); }
        }

        // ---------------- sources ----------------

        [Fact]
        public void PsdSource_FramesShowInFreezerAndComposite()
        {
            Show();
            // IceDrop.HeaderDrop_Sc hands a dropped path on to SourceSet.RawScSet.
            Assert.True(SourceSet.RawScSet(Row, Psd()));
            // One data item per PSD layer, so three in all, one for each cube of the row.
            Assert.Equal(3, ((IceBank)Row.MainBank).Datas.Count);
            // Frames 0 to 5 give red, red, lime, lime, blue, blue, because each cube covers two
            // frames.
            for (int f = 0; f < 6; f++) Same(Rgb[f / 2], Composite(f));
            // Both views are repainted so that any exception while drawing the new sources reaches
            // painted.
            Free.Refresh();
            IceForm.MyView.Refresh();
            Assert.Empty(painted);
        }

        [Fact]
        public void NumberedPngSequence_OneFilePerCube_StopsAtGap()
        {
            Show();
            // Writes seq00, seq01 and seq03, leaving out 02 so that the numbering has a gap.
            for (int i = 0; i < 3; i++)
                using (var b = new Bitmap(8, 8))
                {
                    using (var g = Graphics.FromImage(b)) g.Clear(Rgb[i]);
                    b.Save(Path.Combine(dir, "seq0" + (i == 2 ? 3 : i) + ".png"));
                }
            // Starting from seq00, files are taken while the numbers run on. seq00 and seq01 fill
            // cubes 0 and 1, and seq03 is never reached.
            SourceSet.RawScSet(Row, Path.Combine(dir, "seq00.png"));
            // seq02 is missing: the run ends after seq01.
            Assert.Equal(2, ((IceBank)Row.MainBank).Datas.Count(d => d != null));
            // Frame 0 belongs to cube 0 and frame 2 to cube 1.
            Same(Rgb[0], Composite(0));
            Same(Rgb[1], Composite(2));
        }

        // ---------------- playback and keys ----------------

        [Fact]
        public void PlaybackAtTrayFps_KeysStepFramesAndCubes()
        {
            Show();
            // 10 frames per second gives 1000 / 10 = 100 ms per frame; at 50 % view speed this
            // doubles to the 200 ms interval checked below.
            Free.Raw.ViewSet.FPS = 10;
            IceParam.ViewSpeed = 50;
            // ViewSpeed is static, so the finally block below restores it to 100 even when an
            // assertion fails.
            try
            {
                // Starting from frame 3 shows that pressing start rewinds to frame 0.
                Free.ViewPoint = At(MapName.Compo, 3);
                Call(form, "tcStart_MouseDown", form, Mouse(Point.Empty));
                // Preview keeps its WinForms timer in a private static field. The tick handler is
                // then called directly instead of waiting for the timer, and one tick advances one
                // frame.
                var timer = (System.Windows.Forms.Timer)typeof(Preview).GetField("timer", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                Assert.True(timer.Enabled);
                Assert.Equal(200, timer.Interval); // 10 fps at 50 %
                Assert.Equal(0, Free.ViewPoint.Frame);
                Preview.timerShow_Tick(null, EventArgs.Empty);
                Assert.Equal(1, Free.ViewPoint.Frame);
                // A second press on the start control stops the preview.
                Call(form, "tcStart_MouseDown", form, Mouse(Point.Empty));
                Assert.False(Preview.IsPreview);
            }
            finally { IceParam.ViewSpeed = 100; }

            var steps = new List<int>();
            // Each step records the frame after the key. The period and comma keys move one frame
            // forward and back, wrapping over the six frames. Right and Left jump by whole cubes
            // of two frames, and Shift+Right moves one frame.
            void Step(Action a) { a(); steps.Add(Free.ViewPoint.Frame); }
            Step(() => Key(Keys.OemPeriod));
            Step(() => Key(Keys.Oemcomma));
            Step(() => Key(Keys.Oemcomma));
            Step(() => Key(Keys.Oemcomma)); // wraps to the last frame
            Step(() => Key(Keys.OemPeriod)); // and back round to 0
            // Arrow keys are handled in the Freezer's ProcessDialogKey, so they are sent there
            // rather than through IceForm_KeyDown.
            Step(() => Call(Free, "ProcessDialogKey", Keys.Right));
            Step(() => Call(Free, "ProcessDialogKey", Keys.Right));
            Step(() => Call(Free, "ProcessDialogKey", Keys.Left));
            Step(() => Call(Free, "ProcessDialogKey", Keys.Right | Keys.Shift));
            Step(() => Call(Free, "ProcessDialogKey", Keys.Left));
            // Left from inside a cube goes to the first frame of the cube before it.
            Assert.Equal(new[] { 2, 1, 0, 5, 0, 2, 4, 2, 3, 0 }, steps);
        }

        // ---------------- position mode ----------------

        [Fact]
        public void PositionMode_MoveZoomFade_NumericDialog_CopyPaste()
        {
            Show();
            // Makes cube 0 the operated cube, whose position the drags below edit.
            ClickCube(0);
            var tc = Field<Parts.Tatch>(form, "tcPosMode");
            // The toggle is switched on and its handler called, as a click on it would do; the
            // view then enters raw-position mode.
            tc.On = true;
            Call(form, "tcPosMode_MouseDown", tc, Mouse(Point.Empty));
            Assert.True(ViewState.IsRawMode);
            IceForm.MyView.Refresh();
            Assert.Empty(painted);

            // RectsV keeps the screen rectangles of the position handles in a private static
            // array, indexed by PoprtMode.
            var rects = (Rectangle[])typeof(OnView.Rects.RectsV).GetField("rects", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var view = IceForm.MyView;
            // Presses at the centre of a handle, moves by (dx, dy) and releases there, as a mouse
            // drag on the view would.
            void Drag(Rectangle handle, int dx, int dy)
            {
                var p = Center(handle);
                OnView.Rects.RectsV.PosModeMouseDown(Mouse(p), view, OnViewMode.RawPos);
                Call(view, "OnMouseMove", Mouse(new Point(p.X + dx, p.Y + dy)));
                Call(view, "OnMouseUp", Mouse(new Point(p.X + dx, p.Y + dy)));
            }
            // View pixels per position unit. A drag of (40, -20) pixels moves the point by 40 /
            // zoom and -20 / zoom, truncated, so at a zoom of 2 the point becomes (20, -10).
            var zoom = ((Pos)Free.GetOperateData(RawsData.AddPos)).PrimeZoom * ViewState.ViewZoom;
            Drag(rects[(int)OnView.Rects.PoprtMode.Point], 40, -20);
            Assert.Equal(new Point((int)(40 / zoom), (int)(-20 / zoom)), Free.CurrentPos.Point);
            Drag(rects[(int)OnView.Rects.PoprtMode.Zoom], 0, 30);
            // Dragging the zoom handle, and below it the fade handle, downward brings the value
            // under 100.
            Assert.True(Free.CurrentPos.Zoom < 100);
            Drag(rects[(int)OnView.Rects.PoprtMode.Alpha], 0, 30);
            Assert.True(Free.CurrentPos.Alpha < 100);
            // The Freezer's current position equals the Pos of cube 0, the cube clicked above.
            Assert.Equal(Free.CurrentPos, Row.GetRaws(RawsMode.Joint)[0].Pos);

            // 数値入力: MenusC.RawPos1 copies the dialog's inputs through PosSet on OK.
            using (var dlg = new PosSetForm(Free.CurrentPos))
            {
                Field<NumericUpDown>(dlg, "nX").Value = 12;
                Field<NumericUpDown>(dlg, "nY").Value = 7;
                Field<NumericUpDown>(dlg, "nZoom").Value = 150;
                Field<NumericUpDown>(dlg, "nAlpha").Value = 40;
                // PosSet fills the dialog's pos from its inputs; assigning that back is what the
                // menu does on OK.
                dlg.PosSet();
                Free.CurrentPos = dlg.pos;
            }
            var set = Free.CurrentPos;
            // The Y typed as 7 is stored as -7, so the dialog and Pos count Y in opposite
            // directions; reopening the dialog shows 7 again.
            Assert.Equal((12f, -7f, 150f, 40f), (set.PointX, set.PointY, set.Zoom, set.Alpha));
            using (var dlg = new PosSetForm(set))
                Assert.Equal(7m, Field<NumericUpDown>(dlg, "nY").Value);

            // Ctrl+C copies the current position. Clicking cube 1, whose first frame is 2, then
            // shows that cube's untouched default position.
            Key(Keys.C | Keys.Control);
            ClickCube(1);
            Assert.Equal(2, Free.OperatePoint.Frame);
            Assert.Equal(Pos.Default, Free.CurrentPos);
            // Ctrl+V pastes the copied position onto cube 1. Ctrl+X then resets it to the default
            // and leaves the cut value in IceForm.Clip.
            Key(Keys.V | Keys.Control);
            Assert.Equal(set, Free.CurrentPos);
            Key(Keys.X | Keys.Control);
            Assert.Equal(Pos.Default, Free.CurrentPos);
            Assert.Equal(set, IceForm.Clip);
        }

        // ---------------- save and load ----------------

        [Fact]
        public void SaveLoad_RoundTrip()
        {
            Show();
            // The source sits in a subfolder of the folder the .ln is saved to, and the reload
            // must find it there again.
            Directory.CreateDirectory(Path.Combine(dir, "img"));
            SourceSet.RawScSet(Row, Psd(Path.Combine("img", "src.psd")));
            var p = Row.Pos; p.PointX = 1; p.Zoom = 200; Row.Pos = p;
            // Cube lengths become 2, 4 and 2, so the tray is 8 frames long: frames 0-1 red, 2-5
            // lime and 6-7 blue.
            Row.GetRaws(RawsMode.Joint)[1].Len = 4;
            Free.Raw.ViewSet.FPS = 12;
            var ln = Free.Raw.LoadFile = Path.Combine(dir, "t.ln");
            // Save button with 上書き: writes to the tray's own file without a dialog.
            SaveLoad.Raw_Save(Free.Raw, true);
            // The saved text is kept to check that saving the reloaded tray writes the same text.
            var saved = File.ReadAllText(ln);

            // Opening the file adds a new tab, so Free.Raw now holds the reloaded tray, not the
            // one that was saved.
            IceDrop.DropStartJudg(ln);
            Assert.Equal(2, IceForm.TrTab.TabCount);
            var back = Free.Raw;
            Assert.Equal(ln, back.LoadFile);
            Assert.Equal(12f, back.ViewSet.FPS);
            Assert.Equal(8, back.Len);
            Assert.Equal(3, ((IceBank)Row.MainBank).Datas.Count);
            SaveLoad.Raw_Save(back, true);
            Assert.Equal(saved, File.ReadAllText(ln));
            // Frame 5 falls inside the lengthened middle cube, so it shows lime.
            Same(Rgb[1], Composite(5));
        }

        [Fact]
        public void OldFormatLine_Loads()
        {
            Show();
            var ln = Path.Combine(dir, "old.ln");
            // Each section opens with a header line and closes with its end marker, and each key
            // is followed by its values.
            File.WriteAllLines(ln, new[]
            {
                "Line------", "Name", "old",
                "Cube------", "Len", "3", "CubeEnd------",
                "Cube------", "Block", "2", "Len", "1", "CubeEnd------",
                "Position---", "Point", "4", "-2", "Zoom", "50", "PosEnd---",
                "LineEnd------",
                "Project------", "FPS", "8", "Core", "320", "240", "ProjectEnd------",
            });
            SaveLoad.Raw_Load(ln);
            // This format loads as an OldLine rather than a tray.
            var old = Assert.IsType<OldLine>(Free.Raw);
            Assert.Equal("old", old.Name);
            // The first cube gives only Len 3; the second gives Block 2 and Len 1.
            Assert.Equal(new[] { 3, 1 }, old.Cubes.Select(c => c.Len));
            Assert.Equal(2, old.Cubes[1].Block);
            Assert.Equal((new Point(4, -2), 50f), (old.Pos.Point, old.Pos.Zoom));
            Assert.Equal((8f, 320), (old.ViewSet.FPS, old.ViewSet.W));
            Free.Refresh();
            Assert.Empty(painted);
        }

        // ---------------- output ----------------

        [Fact]
        public void Output_PerFrameAndPerChild_OverCut()
        {
            Show();
            SourceSet.RawScSet(Row, Psd());
            var outDir = Path.Combine(dir, "out");
            Directory.CreateDirectory(outDir);
            // Stale files: a06 and a07 follow straight on from the six frames to be written, while
            // a09 lies past the missing a08.
            foreach (var n in new[] { "a06", "a07", "a09" }) File.WriteAllText(Path.Combine(outDir, n + ".png"), "");
            // The finally block below resets OutputForm's static IsFrame and OverCut, which the
            // dialog changes, so later tests start from the same values.
            try
            {
                // OutputForm, as MenuRS 出力設定 → 設定フォーム → OK takes it.
                using (var of = new OutputForm(Free.Raw))
                {
                    of.FolderName = outDir;
                    Field<TextBox>(of, "tbName").Text = "a";
                    // The dialog is filled as a user would fill it before OK. The OutPutData built
                    // from it stays on the tray after the dialog is disposed.
                    Field<RadioButton>(of, "radioButton1").Checked = true;
                    Field<CheckBox>(of, "cbOverCut").Checked = true;
                    Free.Raw.OutData = new Datas.OutPutData(of);
                }
                RangeOut.OutPut_First(Free.Raw);
                // The frames give a00 to a05. With OverCut, the following numbers a06 and a07 are
                // removed while the run continues, and a09, past the gap, stays.
                Assert.Equal(new[] { "a00", "a01", "a02", "a03", "a04", "a05", "a09" }, Names(outDir));
                // Each written frame carries its cube's colour, two frames per cube.
                for (int f = 0; f < 6; f++)
                    using (var b = new Bitmap(Path.Combine(outDir, "a0" + f + ".png")))
                        Assert.Equal(Rgb[f / 2].ToArgb(), b.GetPixel(b.Width / 2, b.Height / 2).ToArgb());

                // One image per child (the row's three cubes), numbered from 01.
                Free.Raw.OutData.IsFrame = false;
                Row.OutData = new Datas.OutPutData(Datas.OutPutMode.Normal) { OutFolder = outDir, MyHead = "c" };
                // c04 follows directly on the three child images and is gone afterwards, as only
                // c01 to c03 remain.
                File.WriteAllText(Path.Combine(outDir, "c04.png"), "");
                RangeOut.OutPut_First(Row);
                Assert.Equal(new[] { "c01", "c02", "c03" }, Names(outDir).Where(n => n[0] == 'c'));
                using (var b = new Bitmap(Path.Combine(outDir, "c03.png")))
                    Assert.Equal(Rgb[2].ToArgb(), b.GetPixel(b.Width / 2, b.Height / 2).ToArgb());

                // An old-format line with no cubes, turned into a tray by the freezer menu's 新ライン変換,
                // put out per child with OverCut: no children, nothing written, no error.
                var ln = Path.Combine(dir, "empty.ln");
                File.WriteAllLines(ln, new[] { "Line------", "Name", "empty", "LineEnd------", "Project------", "FPS", "8", "ProjectEnd------" });
                SaveLoad.Raw_Load(ln);
                var cms = new ContextMenuStrip();
                // Freeze2 fills the menu for the Freezer. Clicking the item by its text runs the
                // conversion on the loaded OldLine.
                MenuF.Freeze2(cms, Free);
                cms.Items.OfType<ToolStripMenuItem>().First(i => i.Text == "新ライン変換").PerformClick();
                Assert.Empty(Row.GetRaws(RawsMode.Joint));
                Row.OutData = new Datas.OutPutData(Datas.OutPutMode.Normal) { OutFolder = outDir, MyHead = "e" };
                RangeOut.OutPut_First(Row);
                Assert.DoesNotContain(Names(outDir), n => n[0] == 'e');
            }
            finally { OutputForm.IsFrame = false; OutputForm.OverCut = true; }
        }

        /// <summary>
        /// File names without extension, sorted, so that whole folder listings can be compared.
        /// </summary>
        static string[] Names(string d) => Directory.GetFiles(d).Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToArray();
    }
}

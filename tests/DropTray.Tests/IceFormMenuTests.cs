/*
 * Drives the main window through its own handlers, menus and dialogs. Each test gets a fresh
 * IceForm, shown and pumped before use, and a new random folder under the temp path for the PSDs
 * and other files it writes. The form, its top bar, its lists and its settings are reached through
 * statics, so a test that changes them restores them in a finally block, and Dispose clears the
 * watch and deletes the settings file. Private members and dialogs are reached by reflection,
 * timers and Application.Idle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DropTray.Datas.Sc;
using DropTray.Files;
using DropTray.Raws;
using DropTray.Raws.Joint;
using DropTray.Rawser;
using IceDatas;
using Xunit;

namespace DropTray.Tests
{
    /// <summary>The main window's proxy, watch, row menus, list tab, settings dialogs, tray palette.</summary>
    public class IceFormMenuTests : IDisposable
    {
        readonly IceForm form;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test writes into its own empty
        /// folder.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public IceFormMenuTests()
        {
            form = new IceForm();
            form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            IceForm.Watch = null;
            form.Dispose();
            // closing the window saves Setting.itps beside the exe
            File.Delete(ProjectPath.MainSettingPath);
        }

        /// <summary>
        /// Runs the message loop in 20 ms rounds until done is true or ms milliseconds pass, then
        /// returns either way, so callers still assert; the default 5000 ms allows about 250
        /// rounds.
        /// </summary>
        static void Pump(Func<bool> done, int ms = 5000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < end) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
        }

        /// <summary>A one-layer w x h PSD filled with one colour (b, g, r).</summary>
        string Psd(string name, byte b, byte g, byte r, int w = 4, int h = 4)
        {
            var psd = new PsdBytes(w, h);
            // One layer covering the whole canvas, each pixel stored as B, G, R, A with alpha 255,
            // so a red file starts 0, 0, 255, 255.
            psd.Layers.Add(new PsdBytes.Layer { Name = "a", W = w, H = h, Bgra = PsdBytes.Fill(w, h, b, g, r, 255) });
            var path = Path.Combine(dir, name);
            File.WriteAllBytes(path, psd.ToArray());
            return path;
        }

        static JointRaw Row => (JointRaw)IceForm.MyRaw.GetRaws(RawsMode.Joint).First(r => r is JointRaw);

        /// <summary>
        /// Walks banks depth first in Datas order down to their images; a non-bank image is its own
        /// only leaf, and non-image datas in a bank are dropped.
        /// </summary>
        static IEnumerable<IceImage> Leaves(IceImage img)
        {
            if (img is IceBank bank) return bank.Datas.OfType<IceImage>().SelectMany(Leaves);
            return new[] { img };
        }

        // ---- watch / renew ----

        [Fact]
        public void ChangedSourceFileReloadsThroughWatcher()
        {
            var path = Psd("src.psd", 0, 0, 255);
            // made before watching: the watcher sees the whole folder, and a change of another file there
            // holds IceSub's button lock while its DoEvents drops the source's queued change
            var green = File.ReadAllBytes(Psd("green.psd", 0, 255, 0));
            var row = Row;
            Assert.True(SourceSet.RawScSet(row, path));
            Assert.Equal(new byte[] { 0, 0, 255, 255 }, Leaves(row.MainBank).First().Data.Take(4));

            IceWatch.WatchCreate(path).EnableRaisingEvents = true;
            System.Threading.Thread.Sleep(1100);
            // The green bytes were read before watching began, so the only change the watcher sees
            // here is this write to the source.
            File.WriteAllBytes(path, green);
            // Index 1 is the green byte of the first pixel; it turns 255 only once the reload has
            // run, which is given up to 15 s.
            Pump(() => Leaves(row.MainBank).First().Data[1] == 255, 15000);
            Assert.Equal(new byte[] { 0, 255, 0, 255 }, Leaves(row.MainBank).First().Data.Take(4));

            // a renew whose load fails gives the button lock back
            IceForm.Watch.EnableRaisingEvents = false;
            File.WriteAllBytes(path, green.Take(40).ToArray());
            // Watching is off, so RenewStart is called directly and must throw on the cut file.
            Assert.ThrowsAny<Exception>(() => RawBankRenew.RenewStart(IceForm.MyRaw, path, true));
            Assert.False(IceSub.BtLockOn());
            IceSub.BtLockOff();
        }

        /// <summary>The output image of frame 0, collected as RangeOut.OutPut_First collects it.</summary>
        static Bitmap OutputFrame()
        {
            var list = new List<IceData>();
            // Frame 0 of the top bar is collected in output mode; the first IceView in the list
            // gives the image, and First throws when none is collected.
            IceForm.MyRaw.DataCollect(0, 0, list, null, new CollectMode(true) { OutPut_Frame = true });
            return list.OfType<IceView>().First().Img;
        }

        // ---- proxy ----

        [Fact]
        public void ProxyIsLayeredPsdAtViewSizeAndBecomesTheSource()
        {
            var row = Row;
            SourceSet.RawScSet(row, Psd("src.psd", 0, 0, 255));
            // ProxyCreate.Start after its save dialog, with the path the dialog would give
            var proxy = Path.Combine(dir, "proxy.psd");
            // BankCreate is private, so it is invoked by reflection on the block read from the
            // row, with the path the save dialog would give.
            var bank = (IceBank)typeof(DropTray.Files.Out.ProxyCreate).GetMethod("BankCreate", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { DropTray.Images.CreateReadBlock.LetsGo(row, true, true) });
            ImageConvert.PsdFileCreateD.FileWrite(bank, new PsdConvert.PsdHeader(IceForm.MyProj.ViewSize), proxy);
            row.ThisSource.ProxyPath = proxy;

            var psd = new PsdConvert.PsdData(proxy);
            Assert.Equal(IceForm.MyProj.ViewSize, psd.Size);
            Assert.Contains(psd.Layers, l => l.W == 4 && l.FullData.Take(4).SequenceEqual(new byte[] { 0, 0, 255, 255 }));
            Assert.Equal(proxy, row.SourcePath);
        }

        [Fact]
        public void NewPaperIsBlankPsdWithBlackMarginAtViewSizeOverZoom()
        {
            // ImageOut.NewPsdCreate after its save dialog, with the path the dialog would give
            var bmp = (Bitmap)typeof(DropTray.Files.Out.ImageOut).GetMethod("OutBlank_Image", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { 2f });
            // A zero-size data, then the blank image at the origin, so the PSD gets a zero-width
            // layer 0 and the image as layer 1.
            var bank = new IceBank();
            bank.Datas.Add(new ZeroSizeData());
            bank.Datas.Add(new IceByte(bmp, Point.Empty));
            var path = Path.Combine(dir, "paper.psd");
            ImageConvert.PsdFileCreateD.FileWrite(bank, new PsdConvert.PsdHeader(bmp.Size), path);

            var psd = new PsdConvert.PsdData(path);
            // The argument 2f halves the full size, e.g. a full width of 1000 gives a 500-wide
            // paper.
            Assert.Equal(new Size(IceForm.MyProj.FullWidth / 2, IceForm.MyProj.FullHeight / 2), psd.Size);
            Assert.Equal(0, psd.Layers[0].W);
            var ly = psd.Layers[1];
            Assert.Equal(new byte[] { 0, 0, 0, 255 }, ly.FullData.Take(4));
            // Alpha of the pixel 3 right and 3 down from the centre: for W 100 and H 60 the index
            // is (33 × 100 + 53) × 4 + 3 = 13415; it is 0 there, while the corner pixel is opaque
            // black.
            Assert.Equal(0, ly.FullData[((ly.H / 2 + 3) * ly.W + ly.W / 2 + 3) * 4 + 3]);
        }

        // ---- row menus, rubber band, keys ----

        static ToolStripMenuItem Item(ToolStripItemCollection items, string text) =>
            items.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(i.DropDownItems.OfType<ToolStripMenuItem>())).First(i => i.Text == text);

        [Fact]
        public void RowMenuHidesRowAndRubberBandSelects()
        {
            var row = Row;
            var cms = new ContextMenuStrip();
            IceForm.MyRaw.GetMenus(cms, new MapPoint(Freeze.MapName.Head));
            Item(cms.Items, "非表示").PerformClick();
            Assert.True(row.Invisible);
            row.Invisible = false;

            // a left drag from cube 1 to cube 2 through the Freezer's own mouse handlers
            IceForm.Free.SetRects();
            var cubes = row.GetRaws(RawsMode.Joint);
            // Two pixels inside the top-left corners of cubes 1 and 2, so each point lies within
            // its cube's rectangle.
            Point a = cubes[1].ContRect.Location + new Size(2, 2), b = cubes[2].ContRect.Location + new Size(2, 2);
            // The protected mouse handlers of Control are invoked on the Freezer in down, move, up
            // order, as a real left drag would reach them.
            foreach (var (on, p) in new[] { ("OnMouseDown", a), ("OnMouseMove", b), ("OnMouseUp", b) })
                typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(IceForm.Free, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
            // The band from a to b meets only cubes 1 and 2, so cube 0 stays unselected.
            Assert.Equal(new[] { false, true, true }, cubes.Select(c => c.Selected));
        }

        [Fact]
        public void DigitKeyOverCubeSetsItsNumber()
        {
            var cubes = Row.GetRaws(RawsMode.Joint);
            // a click on the content at frame 3 of row 0, then the key as IceForm_KeyDown hands it on
            Freeze.FrClicker.MarkersSetUp(IceForm.Free, new MapPoint(Freeze.MapName.Content) { Frame = 3, Row = 0 });
            IceKey.KeyMain.Down_Start(new KeyEventArgs(Keys.D3), IceForm.Free);
            // Frame 3 lies in the second of the three cubes, so only that one takes the number 3;
            // the others keep 0.
            Assert.Equal(new byte[] { 0, 3, 0 }, cubes.Select(c => c.Number));
        }

        // ---- list tab, launcher ----

        [Fact]
        public void ProjectFolderListsLnFilesAndLauncherRunsAppByExtension()
        {
            var proj = Directory.CreateDirectory(Path.Combine(dir, "proj")).FullName;
            File.WriteAllText(Path.Combine(proj, "a.ln"), "");
            UserProjList.MyAdd(proj);
            try
            {
                IceForm.DataList.SelectedItem = "proj";
                UserProjList.DataList_DoubleClick();
                Assert.Contains("a.ln", IceForm.DataList.Items.Cast<object>());

                // back at the top, a second project folder of the same name under another parent
                // (PathsForm hands it to MyAdd) is listed by its full path and opens
                IceForm.DataList.SelectedItem = "<Top Directory>";
                UserProjList.DataList_DoubleClick();
                var other = Directory.CreateDirectory(Path.Combine(dir, "y", "proj")).FullName;
                File.WriteAllText(Path.Combine(other, "b.ln"), "");
                UserProjList.MyAdd(other);
                IceForm.DataList.SelectedItem = other;
                UserProjList.DataList_DoubleClick();
                Assert.Equal(other, UserProjList.CurrentFolder);
                Assert.Contains("b.ln", IceForm.DataList.Items.Cast<object>());

                var app = Path.Combine(dir, "app.sh");
                // The script writes its first argument into a file named after it plus ".ran", so
                // that file appearing shows the launcher ran it on doc.
                File.WriteAllText(app, "#!/bin/sh\necho \"$1\" > \"$1.ran\"\n");
                // chmod marks the script executable, so this part runs only where a chmod command
                // exists.
                System.Diagnostics.Process.Start("chmod", "+x " + app).WaitForExit();
                var doc = Path.Combine(dir, "doc.zzz");
                File.WriteAllText(doc, "");
                ExStarter.MyAdd(".zzz", app);
                Assert.True(ExStarter.FileStart(doc));
                // The script may finish after FileStart returns, so the test waits up to 5 s for
                // its file.
                Pump(() => File.Exists(doc + ".ran"));
                Assert.True(File.Exists(doc + ".ran"));
            }
            finally
            {
                // The later entry is removed first, so index 0 still names the first folder.
                UserProjList.MyRemove(1, false);
                UserProjList.MyRemove(0, false);
                ExStarter.MyRemove(".zzz");
                UserProjList.CurrentFolder = ProjectPath.IceTopFolder;
            }
        }

        // ---- size/fps and environment settings ----

        [Fact]
        public void SettingDialogsChangeAndSaveTheirFiles()
        {
            string view = ProjectPath.DefaultViewPath, main = ProjectPath.MainSettingPath;
            try
            {
                // a double-click on the fps label opens the size/fps dialog: width 320, 12 fps, OK
                const BindingFlags bf = BindingFlags.NonPublic | BindingFlags.Instance;
                var label = (Label)typeof(IceForm).GetField("labelFPS", bf).GetValue(form);
                // The dialog is up while the double-click handler runs, so its answer comes from a
                // timer tick on the UI thread.
                var t = new Timer { Interval = 100 };
                t.Tick += (s, e) =>
                {
                    t.Stop();
                    var vf = Application.OpenForms.OfType<Forms.ViewSettingForm>().Single();
                    // The inputs come in the order the dialog creates them: width, height, fps,
                    // then the blanks, so 0 is width and 2 is fps.
                    var nums = vf.Controls.OfType<NumericUpDown>().ToList();
                    nums[0].Value = 320; nums[2].Value = 12;
                    ((Button)vf.AcceptButton).PerformClick();
                };
                t.Start();
                typeof(Control).GetMethod("OnMouseDoubleClick", bf).Invoke(label, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0) });
                Assert.StartsWith("12fps", label.Text);
                Assert.Equal(320, IceForm.MyProj.W);
                // The new values reach both the open project and the saved default that
                // ViewParams.Default returns.
                Assert.Equal(320, Datas.ViewParams.Default.W);
                Assert.Equal(12f, Datas.ViewParams.Default.FPS);
                Assert.True(File.Exists(view));

                var cf = new Forms.ConfSetting();
                cf.Controls.OfType<CheckBox>().First(c => c.Text == "オートトレース").Checked = true;
                cf.SettingsOperate();
                Assert.True(IceParam.AutoTrace);
                Assert.Contains("AutoTraceOn", File.ReadAllLines(main));
            }
            finally
            {
                IceParam.AutoTrace = false;
                File.Delete(view); File.Delete(main);
                typeof(Datas.ViewParams).GetField("_project", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
        }

        // ---- tray palette ----

        [Fact]
        public void PaletteSettingIsAppliedToTheOutput()
        {
            var row = Row;
            // PalletRun works on banks: the cube's share must be a folder, not a single layer
            var psd = new PsdBytes(4, 4);
            // PSD lists layers bottom to top: section type 3 closes a group and type 1 opens it,
            // so the end marker comes first and "g" last, putting layer "a" inside folder "g".
            psd.Layers.Add(new PsdBytes.Layer { Name = "</Layer group>", Section = 3 });
            psd.Layers.Add(new PsdBytes.Layer { Name = "a", W = 4, H = 4, Bgra = PsdBytes.Fill(4, 4, 0, 0, 255, 255) });
            psd.Layers.Add(new PsdBytes.Layer { Name = "g", Section = 1 });
            var path = Path.Combine(dir, "src.psd");
            File.WriteAllBytes(path, psd.ToArray());
            SourceSet.RawScSet(row, path);
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), OutputFrame().GetPixel(OutputFrame().Width / 2, OutputFrame().Height / 2));

            // the row menu's palette dialog (PalletUsing.PalletSettingFormShow), answered while it is up
            var cms = new ContextMenuStrip();
            IceForm.MyRaw.GetMenus(cms, new MapPoint(Freeze.MapName.Head));
            // Runs on each idle; until the palette form is open it does nothing, then picks
            // BlackOnly in its last combo box and clicks accept.
            EventHandler answer = (s, e) =>
            {
                var f = Application.OpenForms.OfType<Utility.Forms.PalletSettingForm>().FirstOrDefault();
                if (f == null) return;
                f.Controls.OfType<ComboBox>().Last().SelectedItem = ImageConvert.PalletRuns.PalletFilterCode.BlackOnly;
                f.AcceptButton.PerformClick();
            };
            // Hooked before the click, since the click shows the dialog and returns only after it
            // closes; unhooked right after.
            Application.Idle += answer;
            Item(cms.Items, "パレット設定画面").PerformClick();
            Application.Idle -= answer;
            var bmp = OutputFrame();
            // With BlackOnly the red centre comes out fully transparent.
            Assert.Equal(0, bmp.GetPixel(bmp.Width / 2, bmp.Height / 2).A);
        }

        [Fact]
        public void PaletteNamedWithEightLettersIsFoundInThePaletteFolder()
        {
            // palette1.itpn listing skin.itpd in the palette folder beside the exe
            var folder = ProjectPath.PalletFolder;
            // made records whether the palette folder was absent, so finally removes only a folder
            // this test created.
            bool made = !Directory.Exists(folder);
            Directory.CreateDirectory(folder);
            var pd = new ImageCD.PalletData.PalletData_ForTray { LoadFile = Path.Combine(folder, "skin.itpd") };
            pd.Lines.Add(new ImageCD.PalletData.ColorRowLine { Name = "face" });
            ImageCD.PalletData.PalletData_SaveLoad.DataSave(pd);
            File.WriteAllLines(Path.Combine(folder, "palette1.itpn"), new[] { "skin" });
            try
            {
                // the palette list as read at start; Recipe.Go_DataCreate asks for the row's palette by name
                Images.PalletUsing.Load();
                var pp = Images.PalletUsing.PalletCreate("palette1");
                Assert.NotNull(pp);
                // The palette by that name holds the colour lines of skin.itpd, here the one line
                // "face".
                Assert.Equal(new[] { "face" }, pp.ColorLines.Select(l => l.Name));
            }
            finally
            {
                File.Delete(pd.LoadFile);
                File.Delete(Path.Combine(folder, "palette1.itpn"));
                if (made) Directory.Delete(folder);
                Images.PalletUsing.Load();
            }
        }
    }
}

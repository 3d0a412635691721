/*
 * Drives the Cooperate windows end to end through reflection, calling their protected and private
 * handlers directly instead of sending real input. F reads a field or property by name and Call
 * invokes a method by name and argument count; both search from the runtime type up through its
 * base types. Drop, DropFile and Mouse build the event arguments that are passed in. Each test
 * opens a form or control, gives it drops, clicks and drags, checks its data through F, and
 * disposes the window in a finally block. FolderPsd and TempDir supply small PSD files in fresh
 * temporary folders, and tests that write under program folders delete those files afterwards.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cooperate.OM;
using Xunit;

namespace DropTray.Tests
{
    public class CooperateTests
    {
        /// <summary>
        /// Includes static and non-public members as well as public instance ones, so F and Call
        /// can reach private fields, private event handlers and static fields such as thisForm.
        /// </summary>
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// At each level of the type chain a field is tried before a property of the same name, and
        /// the first level that has either one wins, so a member declared on a derived type hides a
        /// member of that name further up. When no level has the name, MissingMemberException names
        /// the runtime type, so a renamed member fails at once instead of returning null.
        /// </summary>
        static object F(object o, string n)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(n, All);
                if (f != null) return f.GetValue(o);
                var p = t.GetProperty(n, All);
                if (p != null) return p.GetValue(o);
            }
            throw new MissingMemberException(o.GetType().Name, n);
        }

        /// <summary>
        /// Methods are matched by name and parameter count only, not by parameter types, so if two
        /// overloads have the same count, the first one reflection lists is called. An exception
        /// thrown inside the invoked method reaches the test wrapped in TargetInvocationException.
        /// Null may be passed as a sender, as the Click calls below do.
        /// </summary>
        static object Call(object o, string n, params object[] a)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethods(All).FirstOrDefault(x => x.Name == n && x.GetParameters().Length == a.Length);
                if (m != null) return m.Invoke(o, a);
            }
            throw new MissingMemberException(o.GetType().Name, n);
        }

        /// <summary>
        /// The data is stored under the given format name, so a handler that asks for that format
        /// finds it. The point is (0, 0), no keys are held, all effects are allowed and Copy is the
        /// starting effect.
        /// </summary>
        static DragEventArgs Drop(string format, object data)
            => new DragEventArgs(new DataObject(format, data), 0, 0, 0, DragDropEffects.All, DragDropEffects.Copy);

        /// <summary>Raises the control's DragDrop event with one dropped file.</summary>
        static void DropFile(Control c, string path) => Call(c, "OnDragDrop", Drop(DataFormats.FileDrop, new[] { path }));

        /// <summary>
        /// Delta is 0. Without b and clicks this is a single left click at (x, y) in the receiving
        /// control's own coordinates.
        /// </summary>
        static MouseEventArgs Mouse(int x, int y, MouseButtons b = MouseButtons.Left, int clicks = 1)
            => new MouseEventArgs(b, clicks, x, y, 0);

        /// <summary>
        /// Each call makes a new randomly named folder under the temp path. Nothing deletes it, so
        /// files written there remain after the run.
        /// </summary>
        static string TempDir() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        /// <summary>16x16: "bg"; folder "grp" { "a", "b" }.</summary>
        static string FolderPsd(string dir = null, string name = "src.psd")
        {
            // Records go in file order. The "</Layer set>" record with Section 3 comes before a
            // folder's children, and the record with Section 1 comes after them and carries the
            // folder's name. So a and b end up inside grp, while bg stays at the top level beside
            // it. Fill gives W×H pixels of the four bytes passed, in Bgra order.
            var psd = new PsdBytes(16, 16);
            psd.Layers.Add(new PsdBytes.Layer { Name = "bg", W = 16, H = 16, Bgra = PsdBytes.Fill(16, 16, 0, 0, 255, 255) });
            psd.Layers.Add(new PsdBytes.Layer { Name = "</Layer set>", Section = 3 });
            psd.Layers.Add(new PsdBytes.Layer { Name = "a", W = 8, H = 8, Bgra = PsdBytes.Fill(8, 8, 0, 255, 0, 255) });
            psd.Layers.Add(new PsdBytes.Layer { Name = "b", X = 8, Y = 8, W = 8, H = 8, Bgra = PsdBytes.Fill(8, 8, 255, 0, 0, 255) });
            psd.Layers.Add(new PsdBytes.Layer { Name = "grp", Section = 1 });
            var path = Path.Combine(dir ?? TempDir(), name);
            File.WriteAllBytes(path, psd.ToArray());
            return path;
        }

        #region OneManege

        /// <summary>The form with the panel at menu position i turned in through its left column.</summary>
        static (OneManegeForm form, object lcl, Control panel) OmOpen(int i)
        {
            // The form is shown before anything is read, so its controls exist when MenuRects and
            // MainOn are taken.
            var form = new OneManegeForm();
            form.Show();
            var lcl = F(form, "lcl");
            // MenuRects holds one rectangle per menu entry. The click lands 5 pixels inside entry
            // i on lcl's Left control, and the panel this brings in is then the first control
            // inside MainOn. The tests use index 0 for OmStartControl and indexes 2, 3 and 4 for
            // the source, disassemble and brush panels.
            var rect = ((System.Drawing.Rectangle[])F(lcl, "MenuRects"))[i];
            Call(F(lcl, "Left"), "OnMouseClick", Mouse(rect.X + 5, rect.Y + 5));
            var main = (Panel)F(lcl, "MainOn");
            return (form, lcl, main.Controls[0]);
        }

        [Fact]
        public void OmStart_ButtonOpensProgramFolderThroughExplorerStandIn()
        {
            // The log goes in a fresh folder, so File.Exists below stays false until something
            // writes it.
            var log = Path.Combine(TempDir(), "explorer.log");
            var path = Environment.GetEnvironmentVariable("PATH");
            // The stubs folder is resolved five levels above the test binary's folder and put
            // first on PATH with ':' as the separator, the Unix form, so an explorer program there
            // is found before any other. The test expects the path handed to explorer to appear in
            // the file named by EXPLORER_STUB_LOG.
            var stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs"));
            Environment.SetEnvironmentVariable("PATH", stubs + ":" + path);
            Environment.SetEnvironmentVariable("EXPLORER_STUB_LOG", log);
            var (form, lcl, panel) = OmOpen(0);
            try
            {
                Assert.IsType<OmStartControl>(panel);
                // The handler is called with a null sender. The program it launches runs as
                // another process, so the log may appear only after this call returns.
                Call(panel, "btExp_Click", null, EventArgs.Empty);
                // Polls up to 50 times with 100 ms sleeps, about 5 seconds in all. If the log
                // never appears, ReadAllText below throws FileNotFoundException before the
                // assertion is reached.
                for (int i = 0; i < 50 && !File.Exists(log); i++) System.Threading.Thread.Sleep(100);
                // Trim removes any line end the log carries after the path.
                Assert.Equal(DalnoBex.SysPath.AppliFolder, File.ReadAllText(log).Trim());
            }
            finally
            {
                // PATH and the log variable are restored even when an assertion fails, so later
                // tests in the same process see the usual environment.
                form.Dispose();
                Environment.SetEnvironmentVariable("PATH", path);
                Environment.SetEnvironmentVariable("EXPLORER_STUB_LOG", null);
            }
        }

        [Fact]
        public void OmSourceAndSelect_DropGridPreviewOpenAllSendDragSaveLoad()
        {
            // bsd is the file the select panel's save writes under the program folder. The finally
            // block deletes it so the next run starts without it.
            var (form, lcl, src) = OmOpen(2);
            var bsd = Path.Combine(DalnoBex.SysPath.AppliFolder, "test.bsd");
            try
            {
                var psd = FolderPsd();
                // Dropping the file onto the source panel loads it as the panel's Data, which
                // keeps the path.
                DropFile(src, psd);
                var data = F(src, "Data");
                Assert.Equal(psd, F(data, "Path"));
                var blocker = (Control)F(src, "Blocker");
                // The blocker is painted once before its rows and cube rectangles are read.
                blocker.Refresh();
                // the top row holds bg and grp
                var lines = F(data, "Lines");
                Assert.Equal(1, Call(lines, "RowCount"));
                // Index 1 of row 0 is grp, the cube after bg. Its Rect is in blocker coordinates,
                // and each click lands 2 pixels inside it.
                var cube = (System.Drawing.Rectangle)F(((IList)Call(lines, "GetCubes", 0))[1], "Rect");
                // The last argument chooses the behaviour: false only makes grp the viewed item,
                // while true opens the folder so its children form a second row, which RowCount 2
                // confirms.
                Call(blocker, "ScBlocker_MouseDown", Mouse(cube.X + 2, cube.Y + 2), false);
                Assert.Equal("grp", ((ImageCD.CipeData)F(data, "ViewCipe")).Name);
                Call(blocker, "ScBlocker_MouseDown", Mouse(cube.X + 2, cube.Y + 2), true);
                Assert.Equal(2, Call(lines, "RowCount"));
                // A click on the head rectangle switches the view back to the whole bank.
                var head = (System.Drawing.Rectangle)F(data, "HeadRect");
                Call(blocker, "ScBlocker_MouseDown", Mouse(head.X + 2, head.Y + 2), false);
                Assert.Same(F(data, "Bank"), F(data, "ViewCipe"));

                // Submit passes the loaded file to the select panel C1, whose Stock list then
                // holds one item with the same path. GetSaveString of that item's tree is expected
                // to be "1".
                Call(src, "btSubmit_Click", null, EventArgs.Empty);
                var sel = (Control)F(lcl, "C1");
                var all = F(sel, "Data");
                var stock = F(all, "Stock");
                var stockB = F(all, "StockB");
                var item = ((IList)F(stock, "List"))[0];
                Assert.Equal(psd, F(item, "Path"));
                Assert.Equal("1", Call(F(item, "Tree"), "GetSaveString"));

                // Save writes the stock to test.bsd, which must then contain the PSD path.
                Call(F(sel, "btSave"), "OnClick", EventArgs.Empty);
                Assert.Contains(psd, File.ReadAllText(bsd));
                // Replays a drag from Stock to StockB. SelectDragWrap has no public constructor,
                // so Activator builds it from (item, stock) using the All flags, and it travels
                // under the "select" format to StockB's Cont. Afterwards the item has left Stock
                // and is the very same object at the head of StockB.
                Call(F(sel, "Drag"), "Catch_DragDrop", F(stockB, "Cont"),
                    Drop("select", Activator.CreateInstance(item.GetType().Assembly.GetType("Cooperate.OM.SelectDragWrap"), All, null, new[] { item, stock }, null)));
                Assert.Empty((IList)F(stock, "List"));
                Assert.Same(item, ((IList)F(stockB, "List"))[0]);

                // Load reads test.bsd back, so Stock again holds an item with the original path.
                Call(F(sel, "btLoad"), "OnClick", EventArgs.Empty);
                Assert.Equal(psd, F(((IList)F(stock, "List"))[0], "Path"));
                // A copy of the saved file with the path replaced checks that dropping a .bsd onto
                // the select panel loads it the same way Load does.
                var copy = Path.Combine(TempDir(), "copy.bsd");
                File.WriteAllText(copy, File.ReadAllText(bsd).Replace(psd, "other.psd"));
                DropFile(sel, copy);
                Assert.Equal("other.psd", F(((IList)F(stock, "List"))[0], "Path"));
            }
            finally { form.Dispose(); File.Delete(bsd); }
        }

        [Fact]
        public void OmDisassemble_DroppedPngSplitsIntoColourPngsOrPsd()
        {
            var (form, lcl, dis) = OmOpen(3);
            try
            {
                var dir = TempDir();
                var png = Path.Combine(dir, "pic.png");
                // A new 4×2 Bitmap starts fully transparent, so only the two set pixels carry
                // colour, and the expected output names only blue and red.
                using (var b = new System.Drawing.Bitmap(4, 2))
                {
                    b.SetPixel(0, 0, System.Drawing.Color.Red);
                    b.SetPixel(1, 0, System.Drawing.Color.Blue);
                    b.Save(png);
                }
                // The drop writes one PNG per colour into a _colors folder beside the dropped
                // file. The names are sorted because GetFiles returns no fixed order.
                DropFile(dis, png);
                Assert.Equal(new[] { "blue.png", "red.png" }, Directory.GetFiles(Path.Combine(dir, "_colors")).Select(Path.GetFileName).OrderBy(x => x));
                using (var red = new System.Drawing.Bitmap(Path.Combine(dir, "_colors", "red.png")))
                    Assert.Equal(255, red.GetPixel(0, 0).A + red.GetPixel(1, 0).A);
                var upper = Path.Combine(TempDir(), "pic.PNG"); // an upper-case extension is taken too
                File.Copy(png, upper);
                DropFile(dis, upper);
                Assert.Equal(new[] { "blue.png", "red.png" }, Directory.GetFiles(Path.Combine(Path.GetDirectoryName(upper), "_colors")).Select(Path.GetFileName).OrderBy(x => x));

                ((RadioButton)((IList)F(F(dis, "pop"), "list"))[1]).Checked = true;
                ((CheckBox)F(dis, "cbAllOut")).Checked = true;
                // With the second radio entry in pop and cbAllOut checked, the same drop writes a
                // single _colors.psd beside the file instead of PNGs.
                DropFile(dis, png);
                var psd = new PsdConvert.PsdData(Path.Combine(dir, "_colors.psd"));
                // The count is the seven colour layers plus the folder's two records, its "</Layer
                // set>" divider and the "pic" record: 7 + 2 = 9.
                Assert.Equal(9, psd.Layers.Count); // folder "pic" with the seven layers
                // The picture has no purple pixel, so with cbAllOut a layer is written even for
                // colours the image lacks.
                Assert.Contains(psd.Layers, l => l.Name == "purple");
                DropFile(dis, upper);
                Assert.Equal(9, new PsdConvert.PsdData(Path.Combine(Path.GetDirectoryName(upper), "_colors.psd")).Layers.Count);
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void OmBrush_DrawsAndErasesOnMaskWithBlurPreview()
        {
            var (form, lcl, bks) = OmOpen(4);
            try
            {
                var core = F(bks, "Core");
                var pb = (PictureBox)F(bks, "pictureBox1");
                // The test keeps this array, so the strokes below must write into this same
                // instance for the counts to change.
                var mask = (byte[])F(F(core, "data"), "Bt");
                var r = (System.Drawing.Rectangle)F(core, "myrect");
                // Every stroke lands in the middle of myrect, the mask's area on the picture box.
                var at = Mouse(r.X + r.Width / 2, r.Y + r.Height / 2);
                Call(pb, "OnMouseEnter", EventArgs.Empty);
                System.Threading.Thread.Sleep(60);
                // The handlers are called in the order real input produces them: enter, move,
                // down, up, with a 60 ms pause after entering.
                Call(pb, "OnMouseMove", at);
                Call(pb, "OnMouseDown", at);
                Call(pb, "OnMouseUp", at);
                // One dab at the centre must set more than 100 mask bytes to 255. painted keeps
                // that count for the comparison at the end.
                int painted = mask.Count(x => x == 255);
                Assert.True(painted > 100);

                ((CheckBox)F(bks, "cbErase")).Checked = true;
                // With cbErase checked, the same dab at the same spot clears every byte, so the
                // erase reaches at least as far as the paint did.
                Call(pb, "OnMouseDown", at);
                Call(pb, "OnMouseUp", at);
                Assert.Equal(0, mask.Count(x => x != 0));

                ((CheckBox)F(bks, "cbErase")).Checked = false;
                // The dab is repeated without erasing, so the mask again holds painted bytes at
                // 255. The equal count checked below also shows that repainting the spot gives the
                // same coverage.
                Call(pb, "OnMouseDown", at);
                Call(pb, "OnMouseUp", at);
                ((CheckBox)F(bks, "cbBKS")).Checked = true;
                Call(pb, "OnMouseDown", Mouse(r.X + 2, r.Y + 2)); // no strokes while the blur is shown
                Assert.Equal(painted, mask.Count(x => x == 255));
                // The preview (GetBksImage) shows its timing in a MessageBox, so the blur it draws is taken directly.
                var data = F(core, "data");
                var blur = (byte[])Call(data, "GetBksBytesF", mask, new System.Drawing.Size(800, 600), 30);
                // The blur spreads the dab: more bytes are non-zero than were painted, while fewer
                // stay at the full 255.
                Assert.True(blur.Count(x => x != 0) > painted && blur.Count(x => x == 255) < painted);
            }
            finally { form.Dispose(); }
        }

        #endregion

        #region CoopTest windows

        /// <summary>
        /// thisForm is a private static field of SourcePageForm that holds the page window. It is
        /// read after ThisShow or a double-click opens the page, and the finally blocks dispose the
        /// page through this getter.
        /// </summary>
        static Form SourcePage() => (Form)typeof(Cooperate.SourcePageForm).GetField("thisForm", All).GetValue(null);

        [Fact]
        public void FileStock_ListsDropsAsExistingOrLost_DoubleClickOpensSourcePage()
        {
            var fs = new Cooperate.FS.FileStockControl();
            try
            {
                var psd = FolderPsd();
                // One existing PSD and one path that does not exist are dropped together.
                Call(fs, "OnDragDrop", Drop(DataFormats.FileDrop, new[] { psd, psd + ".lost" }));
                var list = (IList)F(F(fs, "Data"), "List");
                // Entries are taken from the end of the list, so items it held before do not
                // matter: the found file is second to last and the missing one is last.
                var found = (Control)list[list.Count - 2];
                // GetAruPath returns the path only for a file that exists; the missing one gives
                // null.
                Assert.Equal(psd, Call(found, "GetAruPath"));
                Assert.Null(Call(list[list.Count - 1], "GetAruPath"));

                // A click followed by a double-click on the found entry opens the source page with
                // that file as its LoadPath.
                Call(found, "OnClick", EventArgs.Empty);
                Call(found, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(psd, F(F(F(SourcePage(), "cont"), "Data"), "LoadPath"));
            }
            finally { SourcePage()?.Dispose(); fs.Dispose(); }
        }

        [Fact]
        public void SourcePage_CubesRowsIceBlockReferenceAndView()
        {
            var psd = FolderPsd();
            Cooperate.SourcePageForm.ThisShow(psd);
            var cont = (Control)F(SourcePage(), "cont");
            var data = F(cont, "Data");
            try
            {
                var cubes = ((IList)F(data, "Cubes")).Cast<Control>().ToList();
                // The two top-level cubes are bg and grp.
                Assert.Equal(2, cubes.Count);
                // grp is the cube whose SetImage is an IceBank. Single fails if there is more than
                // one such cube or none.
                var grp = cubes.Single(c => F(c, "SetImage") is IceDatas.IceBank);
                // Double-clicking grp opens the folder as a row of two cubes, a and b.
                Call(grp, "OnDoubleClick", EventArgs.Empty);
                var row = ((IList)F(data, "Lines"))[0];
                Assert.Equal(2, ((IList)F(row, "Cubes")).Count);

                var head = (Control)F(row, "Head");
                // The row head, placed in a DataObject under "IceBlock", must be accepted as a
                // drop by CheckArgs, a non-public static method of DropTray.Files.IceDrop. That
                // type is looked up in the assembly that holds IceBank.
                var block = new DataObject("IceBlock", head);
                var ice = new DragEventArgs(block, 0, 0, 0, DragDropEffects.All, DragDropEffects.Copy);
                Assert.True((bool)typeof(IceDatas.IceBank).Assembly.GetType("DropTray.Files.IceDrop").GetMethod("CheckArgs", All).Invoke(null, new object[] { ice }));
                Assert.Same(head, block.GetData("IceBlock"));

                // Double-clicking the head adds a reference line to LinesS. Clicking that line's
                // head then writes its Refer's GetRefResult into StateLabel.
                Call(head, "OnDoubleClick", EventArgs.Empty);
                var refHead = (Control)F(((IList)F(data, "LinesS"))[0], "Head");
                Call(refHead, "OnClick", EventArgs.Empty);
                Assert.Equal(Call(F(refHead, "Refer"), "GetRefResult"), ((Label)F(data, "StateLabel")).Text);

                // The view button is turned on before the cube is clicked, so the click makes that
                // cube active and opens the sub view, which is then painted once.
                Call(F(data, "ViewButton"), "OnClick", EventArgs.Empty);
                Call(cubes[0], "OnClick", EventArgs.Empty);
                Assert.Same(cubes[0], F(data, "ActiveCube"));
                var view = (Control)F(data, "MyView");
                Assert.True((bool)F(data, "SubViewActive"));
                view.Refresh();

                // a second file loaded leaves no cube of the first one selected
                Cooperate.SourcePageForm.ThisShow(FolderPsd());
                Assert.Null(F(data, "ActiveCube"));
            }
            finally { (F(data, "MyView") as Control)?.FindForm()?.Dispose(); SourcePage().Dispose(); }
        }

        [Fact]
        public void BankRecom_DroppedPsdsAreHeads_HeadDraggedToGridMakesLine_CellClickPreviews()
        {
            // BankRecomControl is not public, so Activator creates it with the non-public
            // constructor allowed. MockForm hosts it so it can be shown.
            var ctl = (UserControl)Activator.CreateInstance(typeof(Cooperate.CoopTest).Assembly.GetType("Cooperate.BR.BankRecomControl"), true);
            var form = new DalnoBex.MockForm(ctl);
            form.Show();
            try
            {
                var data = F(ctl, "Data");
                var dataL = F(ctl, "DataL");
                var heads = (IList)F(data, "HeadsL");
                // the left panel paints the heads it holds once the drop has been handled
                Application.DoEvents();
                var painted = -1;
                ((Control)F(dataL, "Left")).Paint += (s, e) => painted = heads.Count;
                // Dropping one PSD adds exactly one head to HeadsL. The second DoEvents lets the
                // repaint run, so painted holds the head count at paint time, which is 1.
                Call(ctl, "OnDragDrop", Drop(DataFormats.FileDrop, new[] { FolderPsd() }));
                Application.DoEvents();
                Assert.Single(heads);
                Assert.Equal(1, painted);

                // the head's core dragged over the grid and dropped on its first free cell
                var core = F(heads[0], "ThisCore");
                var right = (Control)F(dataL, "RightP");
                var map = F(data, "BrMap");
                // Every pixel of RightP is tried row by row, with index i giving (i % Width, i /
                // Width), until TryContPoint accepts one. For example, on a panel 100 wide, i =
                // 205 is (5, 2). First throws if no point on the grid is accepted.
                var cell = Enumerable.Range(0, right.Width * right.Height).Select(i => new System.Drawing.Point(i % right.Width, i / right.Width))
                    .First(p => (bool)Call(map, "TryContPoint", p.X, p.Y, null));
                // The drag point is 2 pixels into that cell, shifted by RightP's position in the
                // control and converted to screen coordinates, which is what DragEventArgs
                // carries.
                var screen = ctl.PointToScreen(new System.Drawing.Point(right.Left + cell.X + 2, right.Top + cell.Y + 2));
                // CoreWord is the data format under which the grid expects a head's core.
                var word = (string)typeof(Cooperate.CoopTest).Assembly.GetType("Cooperate.BR.RootDrag").GetProperty("CoreWord", All).GetValue(null);
                var drag = new DragEventArgs(new DataObject(word, core), 0, screen.X, screen.Y, DragDropEffects.All, DragDropEffects.Link);
                // DragOver must keep Link as the effect over a free cell. The drop then appends a
                // line to LinesR.
                Call(ctl, "OnDragOver", drag);
                Assert.Equal(DragDropEffects.Link, drag.Effect);
                Call(ctl, "OnDragDrop", drag);
                var lines = (IList)F(data, "LinesR");
                var line = lines[lines.Count - 1];
                // The new line's head core must refer to the same bank as the dragged core, and
                // the line holds one cube per child of grp, so 2.
                Assert.Same(Call(core, "GetBank"), Call(F(F(line, "Head"), "ThisCore"), "GetBank"));
                Assert.Equal(2, ((IList)F(line, "Cubes")).Count);

                // Cube rectangles are in the coordinates of the Right panel, which receives the
                // mouse down and up. The click makes that line the selected one.
                var cube = (System.Drawing.Rectangle)F(((IList)F(line, "Cubes"))[0], "Rect");
                var panel = (Control)F(dataL, "Right");
                Call(panel, "OnMouseDown", Mouse(cube.X + 2, cube.Y + 2));
                Call(panel, "OnMouseUp", Mouse(cube.X + 2, cube.Y + 2));
                Assert.Same(line, Call(F(data, "SlctData"), "GetLine"));
                ((Control)F(dataL, "MyView")).Refresh();
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void SecondSourceRecombination_DroppedPsdGivesDocumentLayersRoute_RouteOnGrid_OutputTestWritesPsd()
        {
            // 出力テスト writes to SysPath2's fixed Windows folder; with CI's MONO_IOMAP=all Mono maps its backslashes
            // to folders below the working directory, so that folder is made with forward slashes here.
            var dash = DalnoBex.SysPath2.DashBoard;
            var dir = Path.Combine(Environment.CurrentDirectory, Environment.GetEnvironmentVariable("MONO_IOMAP") == "all" ? dash.Replace('\\', '/') : dash);
            // root is the first backslash-separated part of the folder path, under the working
            // directory. had records whether root already existed, so the finally block deletes
            // only a tree this test created.
            var root = Path.Combine(Environment.CurrentDirectory, dash.Split('\\')[0]);
            bool had = Directory.Exists(root);
            Directory.CreateDirectory(dir);
            // SsrStart opens the window without returning it, so the last open form of that type
            // is taken.
            Cooperate.CoopTest.SsrStart();
            var form = Application.OpenForms.Cast<Form>().Last(f => f is Cooperate.SSR.SecondSourceRecombinationForm);
            try
            {
                // anim { f1 { a, b }, f2 { c, d } }, bg
                var psd = new PsdBytes(16, 16);
                psd.Layers.Add(new PsdBytes.Layer { Name = "bg", W = 16, H = 16, Bgra = PsdBytes.Fill(16, 16, 9, 9, 9, 255) });
                psd.Layers.Add(new PsdBytes.Layer { Name = "</Layer set>", Section = 3 });
                // Each pass adds a divider, two 8×8 layers and the closing folder record, and the
                // anim record after the loop closes the divider added before the loop. The file
                // therefore holds 11 records: bg, the outer divider, 2 × 4 for f1 and f2, and
                // anim.
                foreach (var (f, a, b) in new[] { ("f1", "a", "b"), ("f2", "c", "d") })
                {
                    psd.Layers.Add(new PsdBytes.Layer { Name = "</Layer set>", Section = 3 });
                    psd.Layers.Add(new PsdBytes.Layer { Name = a, W = 8, H = 8, Bgra = PsdBytes.Fill(8, 8, 0, 0, 255, 255) });
                    psd.Layers.Add(new PsdBytes.Layer { Name = b, W = 8, H = 8, Bgra = PsdBytes.Fill(8, 8, 0, 255, 0, 255) });
                    psd.Layers.Add(new PsdBytes.Layer { Name = f, Section = 1 });
                }
                psd.Layers.Add(new PsdBytes.Layer { Name = "anim", Section = 1 });
                var path = Path.Combine(TempDir(), "anim.psd");
                File.WriteAllBytes(path, psd.ToArray());

                var ss = form.Controls[0];
                // Drops searches depth first for the first control that accepts drops. Select runs
                // lazily, so FirstOrDefault stops at the first hit, and a branch with no such
                // control yields null.
                Control Drops(Control c) => c.Controls.Cast<Control>().Select(k => k.AllowDrop ? k : Drops(k)).FirstOrDefault(k => k != null);
                var right = Drops(ss);
                DropFile(right, path);
                // the right panel's click handler belongs to RightClickSection, which holds the window's data and units
                var key = typeof(Control).GetField("MouseClickEvent", All).GetValue(null);
                var sec = ((System.ComponentModel.EventHandlerList)F(right, "Events"))[key].Target;
                var (data, lcl, uni) = (F(sec, "Dat"), F(sec, "Lcl"), F(sec, "Uni"));
                // Single requires exactly one document from the one drop. Its Head is the name of
                // the top folder.
                var doc = ((IList)F(F(data, "Pox"), "List")).Cast<object>().Single();
                Assert.Equal("anim", F(doc, "Head"));
                // The document's top level holds anim and bg. The names are sorted because list
                // order is not what is being checked, and layers[0] must have a rectangle in the
                // right panel's Rectic.
                var layers = ((System.Collections.Generic.List<GeneralR.ICipe>)Call(F(doc, "Cipe"), "InCdatas")).ToList();
                Assert.Equal(new[] { "anim", "bg" }, layers.Select(c => c.Name).OrderBy(n => n));
                Assert.True(((IDictionary)F(F(lcl, "Right"), "Rectic")).Contains(layers[0]));

                Call(F(F(uni, "Rit"), "Img"), "AddRouteFromCipe", layers.Single(c => c.Name == "anim")); // the layer menu's 追加
                var route = ((IList)F(F(data, "Rox"), "List")).Cast<object>().Single();
                // The route's rectangle in Rectic gives the spot for the double-click, sent with
                // clicks set to 2, which lays the route out on the grid.
                var r = (System.Drawing.RectangleF)((IDictionary)F(F(lcl, "Right"), "Rectic"))[route];
                Call(right, "OnMouseDoubleClick", Mouse((int)(r.X + r.Width / 2), (int)(r.Y + r.Height / 2), MouseButtons.Left, 2));
                var band = F(F(lcl, "Cipe"), "TopBand");
                // GetName takes (column, row). Row 0 names the folders f1 and f2, and the rows
                // below name their children, so (0, 1) is a, f1's first child, and (1, 2) is d,
                // f2's second.
                Assert.Equal(new[] { "f1", "f2", "a", "d" }, new[] { (0, 0), (1, 0), (0, 1), (1, 2) }.Select(p => (string)Call(band, "GetName", p.Item1, p.Item2)));

                Call(F(uni, "Cip"), "CreateCipe"); // the grid menu's 出力テスト
                // The output is expected as TestOut.psd in the dashboard folder created above,
                // with f1 and f2 at its top level.
                var outPsd = Psd_O_Cipe(Path.Combine(dir, "TestOut.psd"));
                Assert.Equal(new[] { "f1", "f2" }, outPsd.InCdatas().Select(c => c.Name).OrderBy(n => n));

                // the grid column and the bottom strip (test button, preview) lie one above the other
                var panels = F(lcl, "Panels");
                Assert.True(((Control)F(panels, "C1")).Bottom <= ((Control)F(panels, "C1_Bottom")).Top);
            }
            finally
            {
                // The window is disposed first, and the root is removed only if this test created
                // it.
                form.Dispose();
                if (!had) Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Loads a PSD through PsdTryLoader and converts it into a cipe tree so names can be
        /// compared.
        /// </summary>
        static GeneralR.ICipe Psd_O_Cipe(string path) => ImageCD.Psd_O_Cipe.Convert(PsdConvert.PsdTryLoader.Start(path));

        #endregion
    }
}

/*
 * Tests the SendReturn window by reaching its private core objects through reflection and feeding
 * its map surface made-up mouse and key events. A generated PSD with nested folders loads as a map
 * in which top-level layers form columns and folder contents form rows. The tests then select
 * cells, build send and group regions, save and reopen projects, send regions out as PSD files and
 * read edited files back. Cell takes whole-map cells, which lie one column and one row past the
 * positions stored on cubes and regions: whole-map (4, 2) is cube position (3, 1).
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DropTray.Tests
{
    /// <summary>
    /// The SendReturn window (002 SR) driven through its own units. The units are internal, so they are
    /// reached by name.
    /// </summary>
    public class SendReturnTests : IDisposable
    {
        /// <summary>
        /// Every visibility of both instance and static members, so private members of internal
        /// units can be reached.
        /// </summary>
        const BindingFlags BF = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        readonly Cooperate.SR.SendReturnForm form = new Cooperate.SR.SendReturnForm();
        /// <summary>
        /// The three core parts, taken from the Core of the window's first control: the unit that
        /// runs operations, the map data and the local view state.
        /// </summary>
        readonly object unit, data, lcl;

        public SendReturnTests()
        {
            var core = G(form.Controls[0], "Core");
            unit = G(core, "SrUnit"); data = G(core, "SrData"); lcl = G(core, "SrLocal");
        }

        public void Dispose() { form.Dispose(); Directory.Delete(dir, true); }

        /// <summary>Field or property by a dotted path.</summary>
        static object G(object o, string path)
        {
            // Each segment is looked up on the current object's type and then on its base types,
            // field before property. The first match becomes the object for the next segment. If
            // no type has the member, t ends as null and MissingMemberException names the segment.
            foreach (var n in path.Split('.'))
            {
                var t = o.GetType();
                for (; t != null; t = t.BaseType)
                {
                    var f = t.GetField(n, BF); if (f != null) { o = f.GetValue(o); break; }
                    var p = t.GetProperty(n, BF); if (p != null) { o = p.GetValue(o); break; }
                }
                if (t == null) throw new MissingMemberException(n);
            }
            return o;
        }

        static void S(object o, string path, object v)
        {
            // All but the last segment are resolved with G. The last is set as a field if the
            // object's type has one, otherwise as a property, and that lookup does not search base
            // types for private members.
            int i = path.LastIndexOf('.');
            if (i > 0) { o = G(o, path.Substring(0, i)); path = path.Substring(i + 1); }
            var f = o.GetType().GetField(path, BF);
            if (f != null) f.SetValue(o, v); else o.GetType().GetProperty(path, BF).SetValue(o, v);
        }

        static object C(object o, string path, params object[] a)
        {
            int i = path.LastIndexOf('.');
            if (i > 0) { o = G(o, path.Substring(0, i)); path = path.Substring(i + 1); }
            // First matched on the runtime types of the arguments. If nothing matches, the only
            // method with that name and argument count is taken, which covers parameters typed as
            // a base class or interface; Single throws when two such methods exist.
            var m = o.GetType().GetMethod(path, BF, null, a.Select(x => x.GetType()).ToArray(), null)
                ?? o.GetType().GetMethods(BF).Single(x => x.Name == path && x.GetParameters().Length == a.Length);
            return m.Invoke(o, a);
        }

        /// <summary>
        /// Copies any enumerable into an array so that lists can be counted and compared.
        /// </summary>
        static object[] L(object list) => ((IEnumerable)list).Cast<object>().ToArray();

        /// <summary>
        /// Opaque pixels whose only nonzero colour is red r. The red values 10 to 40 tell the
        /// layers apart after a send and return.
        /// </summary>
        static byte[] Px(int w, int h, byte r) => PsdBytes.Fill(w, h, 0, 0, r, 255);

        /// <summary>16x16 canvas: bg; folder grp { a, folder sub { c }, b } (top of each list first).</summary>
        string MapPsd()
        {
            // Layers are added bottom first. The Section 3 entries mark where a folder's contents
            // start from the bottom, and the Section 1 entries carry the folder names on top. Read
            // top down, the stack is grp { a, sub { c }, b } over bg, with b, c and a placed at x
            // 0, 4 and 8.
            var psd = new PsdBytes(16, 16);
            psd.Layers.Add(new PsdBytes.Layer { Name = "bg", W = 16, H = 16, Bgra = Px(16, 16, 10) });
            psd.Layers.Add(new PsdBytes.Layer { Name = "</Layer set>", Section = 3 });
            psd.Layers.Add(new PsdBytes.Layer { Name = "b", W = 4, H = 4, Bgra = Px(4, 4, 20) });
            psd.Layers.Add(new PsdBytes.Layer { Name = "</Layer set>", Section = 3 });
            psd.Layers.Add(new PsdBytes.Layer { Name = "c", X = 4, W = 4, H = 4, Bgra = Px(4, 4, 30) });
            psd.Layers.Add(new PsdBytes.Layer { Name = "sub", Section = 1 });
            psd.Layers.Add(new PsdBytes.Layer { Name = "a", X = 8, W = 4, H = 4, Bgra = Px(4, 4, 40) });
            psd.Layers.Add(new PsdBytes.Layer { Name = "grp", Section = 1 });
            var path = Path.Combine(dir, "map.psd");
            File.WriteAllBytes(path, psd.ToArray());
            return path;
        }

        /// <summary>
        /// DropFileRun returns true when the dropped file is taken in.
        /// </summary>
        void Load() => Assert.True((bool)C(unit, "GnL.Start.DropFileRun", MapPsd()));

        /// <summary>
        /// Each cube as X,Y:Name, with a trailing slash for folder cubes, in list order.
        /// </summary>
        string Cubes(object d = null) => string.Join(" ", L(G(d ?? data, "Cubes")).Select(c => $"{G(c, "X")},{G(c, "Y")}:{G(c, "MyData.Name")}{((bool)G(c, "IsBank") ? "/" : "")}"));

        Control Main => (Control)G(lcl, "Main");

        /// <summary>Mouse event on the map surface, as the window gets it (Down, Move, Up, DoubleClick).</summary>
        void M(string kind, int x, int y, MouseButtons b = MouseButtons.Left) =>
            typeof(Control).GetMethod("OnMouse" + kind, BF).Invoke(Main, new object[] { new MouseEventArgs(b, 1, x, y, 0) });

        void Drag(int x0, int y0, int x1, int y1, MouseButtons b = MouseButtons.Left)
        {
            // A press at the start, a move through the midpoint, moves at the end and a release
            // there, so the surface sees movement across cells.
            M("Down", x0, y0, b); M("Move", x0 + (x1 - x0) / 2, y0 + (y1 - y0) / 2, b); M("Move", x1, y1, b); M("Move", x1, y1, b); M("Up", x1, y1, b);
        }

        /// <summary>Centre of the whole-map cell (x, y) (head column and top row included).</summary>
        Point Cell(int x, int y)
        {
            // GetRegion gives the screen rectangle of the whole-map cell.
            var r = (Rectangle)C(lcl, "Pointer.GetRegion", x, y);
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        void Show() { form.Show(); Application.DoEvents(); }

        /// <summary>Click on one of the window's rect buttons (lcl field name).</summary>
        void Btn(string name, MouseButtons b = MouseButtons.Left)
        {
            var c = (Control)G(lcl, name);
            foreach (var k in new[] { "Down", "Up" })
                typeof(Control).GetMethod("OnMouse" + k, BF).Invoke(c, new object[] { new MouseEventArgs(b, 1, c.Width / 2, c.Height / 2, 0) });
        }

        /// <summary>Clicks the item of the menu the map would open now (after a right press).</summary>
        void Menu(string text)
        {
            // GetAssign builds the menu for the last press, and the item must appear in it exactly
            // once. Meady is then reset and Mode set back to None before the next event.
            var cms = (ContextMenuStrip)C(G(unit, "MN"), "GetAssign");
            cms.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == text).PerformClick();
            C(lcl, "Meady.Reset"); S(lcl, "Mode", Enum.Parse(G(lcl, "Mode").GetType(), "None"));
        }

        /// <summary>
        /// Drags from the centre of one whole-map cell to the centre of another.
        /// </summary>
        void Band(int x0, int y0, int x1, int y1) { var a = Cell(x0, y0); var b = Cell(x1, y1); Drag(a.X, a.Y, b.X, b.Y); }

        static Point Mid(Rectangle r) => new Point(r.X + r.Width / 2, r.Y + r.Height / 2);

        /// <summary>
        /// Finds the one cube whose data has this name; cubes without data never match.
        /// </summary>
        object Cube(string name) => L(G(data, "Cubes")).Single(c => ((ImageCD.CipeData)G(c, "MyData"))?.Name == name);

        /// <summary>Red of the first pixel of a layer cube.</summary>
        byte Red(string name) => ((ImageCD.CipeByte)G(Cube(name), "MyData")).Data[2];

        /// <summary>Saves through the Save button over the project path (the path Save As would give).</summary>
        string Save()
        {
            var tsd = Path.Combine(dir, "proj.tsd");
            // With LoadPath set, the Save button writes proj.tsd in the test folder, and later
            // sends write their files into that same folder.
            S(data, "LoadPath", tsd);
            Btn("BtSave");
            return tsd;
        }

        /// <summary>Right press on a whole-map cell, then the menu item.</summary>
        void RightMenu(int x, int y, string item) { var c = Cell(x, y); M("Down", c.X, c.Y, MouseButtons.Right); M("Up", c.X, c.Y, MouseButtons.Right); Menu(item); }

        /// <summary>
        /// The number of rows the map shows; rows inside a closed folder are not counted.
        /// </summary>
        int ViewRows() => (int)C(unit, "FL.Info.GetViewCount");

        /// <summary>
        /// The column of the current view point.
        /// </summary>
        int VpX() => (int)C(lcl, "VP.GetX");

        /// <summary>
        /// Keys go through the map surface's OnPreviewKeyDown.
        /// </summary>
        void Key(Keys k) => typeof(Control).GetMethod("OnPreviewKeyDown", BF).Invoke(Main, new object[] { new PreviewKeyDownEventArgs(k) });

        [Fact]
        public void NewMapFromPsd_TopLayersColumnsFoldersRows()
        {
            Load();
            // bg, alone at the bottom level, takes column 0 and the folder grp takes column 1. Its
            // contents a, sub, c and b fill rows 1 to 4 in order, with c under the closed folder
            // sub.
            Assert.Equal("0,0:bg 1,0:grp/ 1,1:a 1,2:sub/ 1,3:c 1,4:b", Cubes());
            // One value per row of column 1, matching nesting depth: grp 0, a 1, sub 1, c 2 and b
            // 1.
            Assert.Equal(new byte[] { 0, 1, 1, 2, 1 }, (byte[])C(data, "Floor.GetFloor"));
            Assert.Equal(new Size(16, 16), G(data, "MySize"));
        }

        [Fact]
        public void SaveTsdWithPieces_OpensTheSame()
        {
            Load(); Show();
            // One send region and one group region, so the saved project holds pieces of both
            // kinds. The pieces go as .it files into a folder named after the project.
            Band(0, 0, 1, 1); Btn("BtCSend");
            Band(1, 0, 1, 1); Btn("BtCGroup");
            var tsd = Save();
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(dir, "proj"), "*.it"));

            using (var f2 = new Cooperate.SR.SendReturnForm())
            {
                var u2 = G(G(f2.Controls[0], "Core"), "SrUnit"); var d2 = G(G(f2.Controls[0], "Core"), "SrData");
                // A second window opens the saved project. Its cubes, pixel byte sums, region
                // rectangles, floors and size must all match the first window's.
                Assert.True((bool)C(u2, "GnL.Start.DropFileRun", tsd));
                var before = Cubes();
                // The sum of each cube's pixel bytes, null for cubes without pixel data.
                var bytes = L(G(data, "Cubes")).Select(c => ((ImageCD.CipeByte)G(c, "MyData")).Data?.Sum(b => b)).ToArray();
                var rects = L(G(data, "SendList")).Concat(L(G(data, "Groups")).Select(g => G(g, "Region"))).Select(r => C(r, "GetPointRect")).ToArray();
                Assert.Equal(before, Cubes(d2));
                Assert.Equal(bytes, L(G(d2, "Cubes")).Select(c => ((ImageCD.CipeByte)G(c, "MyData")).Data?.Sum(b => b)).ToArray());
                Assert.Equal(rects, L(G(d2, "SendList")).Concat(L(G(d2, "Groups")).Select(g => G(g, "Region"))).Select(r => C(r, "GetPointRect")).ToArray());
                Assert.Equal((byte[])C(data, "Floor.GetFloor"), (byte[])C(d2, "Floor.GetFloor"));
                Assert.Equal(G(data, "MySize"), G(d2, "MySize"));
            }
        }

        [Fact]
        public void CanvasSizeThroughSizeBox()
        {
            Load(); Show();
            Assert.Equal(new Size(16, 16), ((GeneralR.SizeTexter)G(lcl, "Sizer")).GetSize);
            // a double-click on the size box opens the size dialog (SizeChagner); a click on its box's left half
            // opens a drop-down text box that gets "64" and Return, its right half "48" and Return, then OK
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                t.Stop();
                // MockForm is the open dialog; its first control holds the size editor sv and the
                // OK button.
                var sc = Application.OpenForms.OfType<DalnoBex.MockForm>().Single().Controls[0];
                var sv = (Control)G(sc, "sv");
                // A click near the left edge of sv edits the width and one near the right edge the
                // height. Each opens a drop-down text box that takes the value followed by Return.
                foreach (var (x, text) in new[] { (5, "64"), (sv.Width - 5, "48") })
                {
                    typeof(Control).GetMethod("OnMouseClick", BF).Invoke(sv, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0) });
                    // Mono keeps its tool strips, the open drop-down among them, in ToolStripManager.toolstrips
                    var tb = ((System.Collections.Generic.List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BF).GetValue(null))
                        .Select(w => w.Target).OfType<ToolStripDropDown>().Last(d => d.Visible)
                        .Items.OfType<ToolStripControlHost>().Single().Control.Controls.OfType<TextBox>().Single();
                    tb.Text = text;
                    typeof(Control).GetMethod("OnKeyDown", BF).Invoke(tb, new object[] { new KeyEventArgs(Keys.Return) });
                    Application.DoEvents();
                }
                // The dialog's only button closes it, which lets the double-click call return.
                sc.Controls.OfType<Button>().Single().PerformClick();
            };
            t.Start();
            typeof(Control).GetMethod("OnDoubleClick", BF).Invoke(G(lcl, "Sizer"), new object[] { EventArgs.Empty });
            var size = new Size(64, 48);
            Assert.Equal(size, G(data, "MySize"));
            Assert.Equal(size, ((GeneralR.SizeTexter)G(lcl, "Sizer")).GetSize);
            // A region sent after the resize must come out as a PSD with the new 64x48 canvas.
            Band(0, 0, 1, 1); Btn("BtCSend");
            var sd = L(G(data, "SendList")).Single();
            S(sd, "Option.HeadName", "sized");
            Save();
            // The region is sent by calling SD.SR.Send on it directly, without a click on its
            // rectangle.
            C(unit, "SD.SR.Send", sd, false);
            var psd = new PsdConvert.PsdData(Path.Combine(dir, "sized.psd"));
            Assert.Equal(new Size(64, 48), psd.Size);
        }

        [Fact]
        public void Selection_CellBandColumnsRows()
        {
            Load(); Show();
            var c = Cell(2, 2);
            // A click on one cell stores it as the select point.
            M("Down", c.X, c.Y); M("Up", c.X, c.Y);
            Assert.Equal(new Point(2, 2), G(lcl, "SelectPoint"));
            // the band ends on the closed folder "sub", so its hidden row (c) is taken in
            Band(0, 0, 2, 3);
            Assert.Equal(new Rectangle(0, 0, 1, 3), C(lcl, "SelectRegion.GetPointRect"));
            // A band along the top row selects columns: whole-map columns 1 to 2 become (0, 1),
            // and the cell selection is cleared.
            Band(1, 0, 2, 0);
            Assert.Equal(new Point(0, 1), C(lcl, "Slct.TopRegion.GetData"));
            Assert.True((bool)G(lcl, "SelectRegion.IsEmpty"));
            // A band down the head column selects rows: whole-map rows 2 to 4 become (1, 3), and
            // the column selection is cleared.
            Band(0, 2, 0, 4);
            Assert.Equal(new Point(1, 3), C(lcl, "Slct.HeadRegion.GetData"));
            Assert.True((bool)G(lcl, "Slct.TopRegion.IsEmpty"));
        }

        [Fact]
        public void SendAndGroupRegions_MenusDoubleClickRect()
        {
            Load(); Show();
            Band(0, 0, 2, 2);
            // BtCSend turns the selection into one send region and empties the selection.
            Btn("BtCSend");
            var sd = L(G(data, "SendList")).Single();
            Assert.True((bool)G(lcl, "SelectRegion.IsEmpty"));
            // Pending painting runs before the region's label and send rectangles are read.
            Application.DoEvents();
            var head = (Rectangle)G(sd, "HeadRect");
            Assert.False(((Rectangle)G(sd, "SdRect")).IsEmpty);

            // double-click on its label turns it off and on
            var h = Mid(head);
            // The first double-click turns HighActive off and the second turns it back on.
            M("Down", h.X, h.Y); M("Up", h.X, h.Y); M("DoubleClick", h.X, h.Y);
            Assert.False((bool)G(sd, "HighActive"));
            M("DoubleClick", h.X, h.Y);
            Assert.True((bool)G(sd, "HighActive"));

            // label menu: group on, settings, delete
            M("Down", h.X, h.Y, MouseButtons.Right);
            // A right press on the label comes first, so the label's menu is the one the item is
            // clicked from.
            Menu("グループオン");
            Assert.True((bool)G(sd, "GroupOn"));
            M("Down", h.X, h.Y, MouseButtons.Right);
            Menu("設定");
            // The settings item turns the unit's panel flag on.
            Assert.True((bool)G(unit, "Prm.PanelTurn"));

            // Rect mode: drag the right edge one column further
            Btn("BtRect");
            // A move onto the right edge of Drawer, a press, a move over whole-map column 3 and a
            // release widen the region by one column, to point rect (0, 0, 2, 1).
            var dr = (Rectangle)G(sd, "Drawer");
            var e = new Point(dr.Right - 2, dr.Y + dr.Height / 2);
            var to = Cell(3, 1);
            M("Move", e.X, e.Y); M("Down", e.X, e.Y); M("Move", to.X, e.Y); M("Up", to.X, e.Y);
            Assert.Equal(new Rectangle(0, 0, 2, 1), C(sd, "GetPointRect"));
            // A second press on BtRect leaves rect mode.
            Btn("BtRect");

            M("Down", h.X, h.Y, MouseButtons.Right);
            Menu("削除");
            Assert.Empty(L(G(data, "SendList")));

            // Group regions are made and deleted the same way, through their own label.
            Band(0, 0, 1, 1);
            Btn("BtCGroup");
            var gp = L(G(data, "Groups")).Single();
            Application.DoEvents();
            var gh = Mid((Rectangle)G(gp, "HeadRect"));
            M("Down", gh.X, gh.Y, MouseButtons.Right);
            Menu("削除");
            Assert.Empty(L(G(data, "Groups")));
        }

        [Fact]
        public void SendWritesRegionPsd_ReturnReadsItBack()
        {
            Load(); Show();
            Band(0, 0, 2, 2); Btn("BtCSend");
            var sd = L(G(data, "SendList")).Single();
            // HeadName names the written file, here part.psd in the project folder.
            S(sd, "Option.HeadName", "part"); // the name the name box would give
            Save(); Application.DoEvents();
            // Pressing the send rectangle writes the region; the release is sent at (0, 0), away
            // from the region.
            M("Down", Mid((Rectangle)G(sd, "SdRect")).X, Mid((Rectangle)G(sd, "SdRect")).Y); M("Up", 0, 0);
            var psd = new PsdConvert.PsdData(Path.Combine(dir, "part.psd"));
            // Layers come back bottom first: bg, grp's unnamed end marker, a, then grp. sub and b
            // lie outside the region.
            Assert.Equal("bg,no name,a,grp", string.Join(",", psd.Layers.Select(l => l.Name)));

            // edited outside: bg and a repainted, then Return
            var ed = new PsdBytes(16, 16);
            ed.Layers.Add(new PsdBytes.Layer { Name = "bg", W = 16, H = 16, Bgra = Px(16, 16, 99) });
            ed.Layers.Add(new PsdBytes.Layer { Name = "</Layer set>", Section = 3 });
            ed.Layers.Add(new PsdBytes.Layer { Name = "a", X = 8, W = 4, H = 4, Bgra = Px(4, 4, 77) });
            ed.Layers.Add(new PsdBytes.Layer { Name = "grp", Section = 1 });
            File.WriteAllBytes(Path.Combine(dir, "part.psd"), ed.ToArray());
            // Before Return the map still holds the loaded colours.
            Assert.Equal(10, Red("bg"));
            var rt = Mid((Rectangle)G(sd, "RtRect"));
            // Pressing the return rectangle reads part.psd back into the region's cubes. bg and a
            // take the edited reds, while b, outside the region, keeps 20.
            M("Down", rt.X, rt.Y); M("Up", 0, 0);
            Assert.Equal(99, Red("bg"));
            Assert.Equal(77, Red("a"));
            Assert.Equal(20, Red("b"));
        }

        [Fact]
        public void ReturnIntoFolderWithCubelessFolderRow()
        {
            Load(); Show();
            // open "sub" and delete its cube: "c" now sits under an empty cell inside "grp",
            // which the send writes as a folder of its own between "a" and "b"
            var sub = Cell(0, 3);
            // A click and double-click on the head of row sub open that folder, so that its own
            // cube at whole-map (2, 3) can then be deleted from the menu.
            M("Down", sub.X, sub.Y); M("Up", sub.X, sub.Y); M("DoubleClick", sub.X, sub.Y);
            RightMenu(2, 3, "削除");
            // The band covers the whole map, columns 0 to 2 and rows 0 to 5.
            Band(0, 0, 2, 5); Btn("BtCSend");
            var sd = L(G(data, "SendList")).Single();
            S(sd, "Option.HeadName", "col");
            Save(); Application.DoEvents();
            var s = Mid((Rectangle)G(sd, "SdRect")); var rt = Mid((Rectangle)G(sd, "RtRect"));
            M("Down", s.X, s.Y); M("Up", 0, 0);
            M("Down", rt.X, rt.Y); M("Up", 0, 0); // Return of the unedited file gives every cube its own layer back
            // The deleted folder stays gone, c keeps row 3 and every colour is unchanged.
            Assert.Equal("0,0:bg 1,0:grp/ 1,1:a 1,3:c 1,4:b", Cubes());
            Assert.Equal(40, Red("a"));
            Assert.Equal(30, Red("c"));
            Assert.Equal(20, Red("b"));
        }

        [Fact]
        public void CubesAndRows()
        {
            Load(); Show();
            // A new layer at whole-map (3, 1) and a new folder at (3, 2) appear as unnamed cubes
            // at (2, 0) and (2, 1), the folder marked with a slash.
            RightMenu(3, 1, "レイヤー作成");
            RightMenu(3, 2, "フォルダ作成");
            Assert.Contains("2,0: 2,1:/", string.Join(" ", L(G(data, "Cubes")).Select(c => $"{G(c, "X")},{G(c, "Y")}:{((bool)G(c, "IsBank") ? "/" : "")}")));
            // Turning the folder into a layer and deleting the first cube leaves one plain layer
            // at (2, 1) in column 2.
            RightMenu(3, 2, "レイヤーに変更");
            RightMenu(3, 1, "削除");
            Assert.Equal(new[] { "2,1,False" }, L(G(data, "Cubes")).Where(c => (int)G(c, "X") == 2).Select(c => $"{G(c, "X")},{G(c, "Y")},{G(c, "IsBank")}"));

            // right-drag "a" from (2,2) to (4,2): the press readies it, the drop moves it
            var a = Cube("a"); var from = Cell(2, 2); var to = Cell(4, 2);
            // A right press on a named cube readies a drag rather than opening a menu.
            M("Down", from.X, from.Y, MouseButtons.Right);
            Assert.Equal("CubeDragReady", G(lcl, "Mode").ToString());
            // The drop carries the cube under the format srCube. The drag handlers take screen
            // coordinates, hence PointToScreen, and whole-map (4, 2) lands as cube position (3,
            // 1).
            var drop = new DataObject("srCube", a); var sc = Main.PointToScreen(to);
            foreach (var k in new[] { "main_DragOver", "main_DragDrop" })
                C(G(unit, "Drager"), k, Main, new DragEventArgs(drop, 0, sc.X, sc.Y, DragDropEffects.Move, DragDropEffects.Move));
            Assert.Equal("3,1", $"{G(a, "X")},{G(a, "Y")}");

            // rows: open the closed folder row "sub" by double-clicking its head, filter, insert, delete
            Assert.Equal(4, ViewRows());
            // Four rows show while sub is closed. Opening it shows c's row as well, and closing it
            // hides that row again.
            var sub = Cell(0, 3);
            M("Down", sub.X, sub.Y); M("Up", sub.X, sub.Y); M("DoubleClick", sub.X, sub.Y);
            Assert.Equal(5, ViewRows());
            M("Down", sub.X, sub.Y); M("Up", sub.X, sub.Y); M("DoubleClick", sub.X, sub.Y);
            Assert.Equal(4, ViewRows());
            RightMenu(0, 2, "フィルテスト");
            // Filtering on whole-map row 2 stores row 1 in FiltList.
            Assert.Equal(1, G(L(G(data, "FiltList")).Single(), "Row"));
            // Whole-map row 5 lies one past the last shown row; inserting there adds a row and
            // deleting removes it again.
            RightMenu(0, 5, "行を挿入");
            Assert.Equal(5, ViewRows());
            RightMenu(0, 5, "行を削除");
            Assert.Equal(4, ViewRows());
            // the row one past the last can get a new row but has nothing to delete
            var end = Cell(0, 5);
            M("Down", end.X, end.Y, MouseButtons.Right); M("Up", end.X, end.Y, MouseButtons.Right);
            // Nothing exists at that row, so its menu offers only insert.
            Assert.Equal(new[] { "行を挿入" }, ((ContextMenuStrip)C(G(unit, "MN"), "GetAssign")).Items.Cast<ToolStripItem>().Select(i => i.Text));
        }

        [Fact]
        public void FramesStepAndPlay()
        {
            Load(); Show();
            var c = Cell(1, 1);
            // Selecting a cell in column 1 puts the view point on column 0.
            M("Down", c.X, c.Y); M("Up", c.X, c.Y);
            Assert.Equal(0, VpX());
            Key(Keys.Right); Assert.Equal(1, VpX());
            Key(Keys.Right); Assert.Equal(0, VpX()); // wraps over the two columns
            Key(Keys.Left); Assert.Equal(1, VpX());

            // Prev: the 41 ms timer steps the columns while the window runs
            Btn("BtPrev");
            // Messages are pumped for up to five seconds, until the timer has shown both column 0
            // and column 1; BtPrev then stops the preview.
            var t0 = DateTime.Now; var seen = new System.Collections.Generic.HashSet<int>();
            while (seen.Count < 2 && (DateTime.Now - t0).TotalSeconds < 5) { Application.DoEvents(); seen.Add(VpX()); System.Threading.Thread.Sleep(5); }
            Btn("BtPrev");
            Assert.Equal(2, seen.Count);

            // each column is shown for its length in ticks: Frames[0] = 2, column 1 unset -> the default
            S(lcl, "DefaultFrame", 4); // the number the default-frame box gives
            // Column 0 gets length 2; column 1 has no entry and takes DefaultFrame 4.
            S(data, "Frames", new byte[] { 2 });
            var steps = new System.Collections.Generic.List<int>();
            var prev = G(unit, "Frm.Prev");
            // With ChargeTime 0 and a start on column 1, the first tick moves to column 0. Column
            // 0 then stays for three ticks and column 1 for five, one tick more than each length,
            // which gives 0,0,0,1,1,1,1,1,0,0,0,1 over twelve ticks.
            S(prev, "ChargeTime", 0); C(lcl, "VP.SetX", 1);
            for (int i = 0; i < 12; i++) { C(prev, "Tick"); steps.Add(VpX()); }
            Assert.Equal("0,0,0,1,1,1,1,1,0,0,0,1", string.Join(",", steps));
        }

        [Fact]
        public void OutputWholeMapAndSimpleTest()
        {
            Load(); Show();
            Save();
            // Output: the whole map as one region; the name is what the name box would give
            var all = Activator.CreateInstance(G(data, "SendList").GetType().GetGenericArguments()[0], true);
            // The region, built by its type's nonpublic constructor, spans from column 0 to the
            // last column and from row 0 to the last of the full row count, closed folders
            // included.
            C(all, "SetData", 0, 0, (int)C(unit, "FL.Info.GetXCount") - 1, (int)C(unit, "FL.Info.GetFullCount") - 1);
            S(all, "Option.HeadName", "whole");
            C(unit, "SD.SR.Send", all, false);
            var psd = new PsdConvert.PsdData(Path.Combine(dir, "whole.psd"));
            // All layers come out bottom first, with an unnamed end marker before each folder's
            // contents.
            Assert.Equal("bg,no name,b,no name,c,sub,a,grp", string.Join(",", psd.Layers.Select(l => l.Name)));

            // シンプルテスト: one flattened layer per column
            var opt = Activator.CreateInstance(G(data, "OutSend").GetType(), true);
            // The simple output runs step by step: DataSet, Prepare with the name, PrepareLabel
            // with the unit's state, then Operation.
            S(opt, "HeadName", "simple");
            // SimpleOutStreet is found by name in the assembly that holds SD.Out.
            var street = Activator.CreateInstance(G(unit, "SD.Out").GetType().Assembly.GetType("Cooperate.SR.Sndr.SimpleOutStreet"), true);
            C(street, "DataSet", data, lcl, unit); C(street, "Prepare", opt); C(street, "PP.PrepareLabel", C(unit, "Rel.GetState"));
            C(street, "Operation");
            var simple = new PsdConvert.PsdData(Path.Combine(dir, "simple.psd"));
            Assert.Equal(2, simple.Layers.Count);
            var l0 = simple.Layers[0];
            // Column 0 is bg at its full 16x16 size, with red 10 in byte 2 of its first pixel.
            Assert.Equal("16,16,10", $"{l0.W},{l0.H},{l0.FullData[2]}");
            // Column 1 merges b at x 0, c at x 4 and a at x 8, each 4x4, into one 12x4 layer.
            Assert.Equal("12,4", $"{simple.Layers[1].W},{simple.Layers[1].H}"); // the folder column flattened into one layer
        }
    }
}

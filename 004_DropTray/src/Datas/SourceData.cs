/*
 * Keeps up to three paths for one source in Pathes, with Active choosing the slot seen through
 * ActivePath and Worker choosing the slot WorkPath reads. When Worker is Srole.Last, WorkPath
 * falls back to the active slot. WorkSet and ProxySet fill slots 1 and 2, and they switch Worker
 * or Active to those slots only for non-null values. Source_Write2 and Source_Read2 share a marker
 * format closed by "SourceEnd---". The same object also drives a small slot drawing and a
 * drop-down viewer.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DropTray.Datas.Sc;
using DropTray.Files;
using DropTray.Raws;
using DropTray.Raws.Joint;
using DalnoBex;

namespace DropTray.Datas
{
    class SourceDataPrime
    {
        public SourceDataPrime()
        {

        }
    }
    class SourceData : SourceDataPrime
    {
        internal Srole Active;
        /// <summary>
        /// Srole.Last marks that no separate work slot is chosen.
        /// </summary>
        internal Srole Worker = Srole.Last;
        internal string[] Pathes = new string[3];
        public SourceData()
        {
            
        }
        public SourceData(string st) => Pathes[0] = st;
        public string ActivePath
        {
            // Active indexes Pathes directly, so its integer value has to stay within the three
            // slots.
            get => Pathes[(int)Active];
            set => Pathes[(int)Active] = value;
        }
        public string WorkPath
        {
            get
            {
                if (Worker != Srole.Last)
                    return Pathes[(int)Worker];
                return Pathes[(int)Active];
            }
        }
        public void WorkSet(string value)
        {
            Pathes[1] = value;
            if (value != null) Worker = Srole.Work;
        }
        public void ProxySet(string value)
        {
            Pathes[2] = value;
            // The ProxyPath setter below does the same as this method.
            if (value != null) Active = Srole.Proxy;
        }
        public string ProxyPath
        {
            set
            {
                Pathes[2] = value;
                if (value != null)
                    Active = Srole.Proxy;
            }

        }
        public static void Source_Write2(StreamWriter sw, SourceData src, string load)
        {
            sw.WriteLine("Source---");
            int ac = (int)src.Active;
            // Active is written only when it is not zero and Worker only when it is not Last,
            // which are the values a fresh SourceData starts with, so the reader restores the
            // omitted ones through those defaults.
            if (ac != 0)
            {
                sw.WriteLine("Active");
                sw.WriteLine(ac.ToString());
            }
            if(src.Worker != Srole.Last)
            {
                sw.WriteLine("Reader");
                sw.WriteLine(((int)src.Worker).ToString());
            }
            // Each non-null slot is written as a positional label (First, Second, Third) followed
            // by its path; null slots are skipped and come back as null on load.
            for (int i = 0; i < src.Pathes.Length; i++)
            {
                if (src.Pathes[i] != null)
                {
                    string st = "Unknown";
                    if (i == 0) st = "First";
                    else if (i == 1) st = "Second";
                    else if (i == 2) st = "Third";
                    sw.WriteLine(st);
                    string str = src.Pathes[i];
                    SaveLoad.PathWrite(sw, load, str);
                }
            }
            sw.WriteLine("SourceEnd---");
        }
        /// <summary>
        /// ソース情報を読み取る。
        /// </summary>
        /// <param name="sr"></param>
        /// <param name="load"></param>
        /// <returns></returns>
        public static SourceData Source_Read2(StreamReader sr, string load)
        {
            SourceData sd = new SourceData();
            for (string st = sr.ReadLine(); st != null; st = sr.ReadLine())
            {
                // A value line that is missing or not an integer is swallowed by the empty catch,
                // and the field keeps its default.
                if (st == "Active")
                    try { sd.Active = (Srole)(int.Parse(sr.ReadLine())); }
                    catch { }
                if (st == "Reader")
                    try { sd.Worker = (Srole)int.Parse(sr.ReadLine()); }
                    catch { }
                // "Work" and "Read" are also accepted as labels for slots 0 and 1.
                if (st == "First" || st == "Work")
                    sd.Pathes[0] = SaveLoad.PathRead(sr, load);
                if (st == "Second" || st == "Read")
                    sd.Pathes[1] = SaveLoad.PathRead(sr, load);
                if (st == "Third")
                    sd.Pathes[2] = SaveLoad.PathRead(sr, load);
                if (st == "SourceEnd---")
                    break;
            }
            return sd;
        }
        public void CubeDraw(Graphics g, Rectangle rect)
            => ScDrawing.Minis(g, (Rectangle)rect, Pathes, (int)Active, (int)Worker);
        public void SourceView(Rectangle rect, Control ctrl)
        {
            var uc = new ScViewPanel(this);
            var pan = new Panel();
            uc.Parent = pan;
            ToolStripControlHost host = new ToolStripControlHost(pan);
            host.Margin = Padding.Empty;
            host.Padding = Padding.Empty;
            host.Padding = new Padding(2);
            host.BackColor = SystemColors.Control;
            ToolStripDropDown tsd = new ToolStripDropDown();
            tsd.Margin = Padding.Empty;
            tsd.Padding = Padding.Empty;
            tsd.Items.Add(host);
            tsd.BackColor = System.Drawing.Color.Blue;
            // The drop-down opens 5 pixels left of the rectangle's left edge and 3 pixels below
            // its bottom, converted from ctrl's client coordinates to screen coordinates.
            var p = new Point(rect.Left - 5, rect.Bottom + 3);
            p = ctrl.PointToScreen(p);
            tsd.Show(p);
        }
        /// <summary>
        /// 外部から見えない内実装
        /// </summary>
        public void testshow()
            => new MockForm(new ScViewPanel(this)).Show();
    }
}

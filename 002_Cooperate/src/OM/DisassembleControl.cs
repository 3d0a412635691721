/*
 * Takes a dropped .png or .bmp image, splits it into colour layers with a Disasem core, and writes
 * the layers as separate PNG files or as one PSD. On each drop, GetOptions copies the option
 * controls into a DaData. GetOperatedCore then picks and runs the scan, GetPather prepares the
 * output folder, and ToPng or ToPsd writes the result. Lom reports progress at each stage. Files
 * dropped on the control itself or on the drop box both go through DropStart.
 */
using DalnoBex;
using GeneralR;
using ImageCD;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Cooperate.OM
{
    public partial class DisassembleControl : UserControl
    {
        /// <summary>
        /// Index 1 selects PSD output; index 0 selects PNG.
        /// </summary>
        RadioBox pop = new RadioBox(new string[] { ".png", ".psd" });

        /// <summary>
        /// Index 1 chooses the proportional core (Hirei).
        /// </summary>
        RadioBox rb2 = new RadioBox(new string[] { "完全一致", "比例一致" });

        /// <summary>
        /// Index 0 sets Alpha255, which turns on AlphaMax in the core.
        /// </summary>
        RadioBox rb3 = new RadioBox(new string[] { "255", "元に比例" });

        DropRunBox Dox = new DropRunBox();

        Disasem.LoadMap Lom = new Disasem.LoadMap();

        public DisassembleControl()
        {
            InitializeComponent();
            PartsSet();
            EventSet();
        }

        void PartsSet()
        {
            pop.DockOn(pnlPoP);
            Dox.DockOn(pnlDrop);
            Dox.SetAction(DropStart);

            Lom.DockOn(pnlLoad);

            rb2.DockOn(panel2);
            rb3.DockOn(panel3);
        }

        void EventSet()
        {
            this.AllowDrop = true;
            this.DragEnter += (s, e) => { e.EnterDefault(); };
            // A null path from TryGetOneDropFile is caught by the first check in DropStart.
            this.DragDrop += (s, e) => { DropStart(e.TryGetOneDropFile()); };
        }

        void DropStart(string path)
        {
            if (path == null)
            { return; }

            // Only .png and .bmp files load. Anything else, or a failed load, returns null and the
            // drop ends silently.
            Bitmap bmp = ImageLoad.FromPathCheckEx(path, new string[] { ".png", ".bmp" });
            if (bmp == null)
            { return; }


            Lom.Start();


            Disasem.DaData da = GetOptions(path);
            // ImgSize must be set before output, because every layer's bytes are rebuilt at this
            // size.
            da.ImgSize = bmp.Size;
            Disasem.DisAssemCore core = GetOperatedCore(bmp, da);
            PathFactory paf = GetPather(da);
            // If the folder cannot be created, the drop ends here after the scan has already run,
            // and nothing is written.
            if (paf == null)
            { return; }

            Lom.Check("スキャン完了");

            if (da.PsdOut)
            { ToPsd(core, paf,da); }
            else
            { ToPng(core, paf, da); }
        }

        /// <summary>
        /// Each layer is saved as its own .png. Layers without data are skipped unless AllOut is
        /// set, in which case they are saved as blank images.
        /// </summary>
        void ToPng(Disasem.DisAssemCore core, PathFactory pd, Disasem.DaData data)
        {
            foreach (var item in core.GetLayers())
            {
                string name = item.Name;
                byte[] bt = item.Data;

                using (Bitmap b = ChangeBitmap(bt, data.ImgSize, data))
                {
                    if (b == null)
                    { continue; }

                    string path = pd.GetNewPath(name, ".png");
                    b.Save(path);
                };
            }

            Lom.Check("png完了");
        }

        /// <summary>
        /// All layers go into one bank named after the source file. Insert(0) stores them in
        /// reverse of the core's order. Layers with null data are included, still null, only when
        /// AllOut is set.
        /// </summary>
        void ToPsd(Disasem.DisAssemCore core, PathFactory pd, Disasem.DaData data)
        {
            List<Disasem.DisassemLayer> cs = core.GetLayers();

            CipeBankPS cbp = new CipeBankPS();
            cbp.ProjectSize = data.ImgSize;

            CipeBank cbk = new CipeBank();
            cbk.Name = data.FileHead;
            cbp.Datas.Add(cbk);

            foreach (var item in cs)
            {
                string name = item.Name;
                byte[] bt = item.Data;

                if (bt != null || data.AllOut)
                {
                    CipeByte cip = new CipeByte();
                    cip.Data = bt;
                    cip.Name = name;
                    cip.Size = data.ImgSize;

                    cbk.Datas.Insert(0, cip);
                }
            }

            Lom.Check("ケイプ変換完了");

            // GetPather does not add the subfolder for PSD output. The PSD is named after SubDir
            // and written in the source file's folder.
            string path = pd.GetNewPath(data.SubDir, ".psd");
            Cipe_O_Psd.FileWrite(cbp, path);

            Lom.Check("psd完了");
        }

        /// <summary>
        /// Returns null only when data is missing and AllOut is off. A new Bitmap(w,h) is 32-bit
        /// ARGB and starts fully transparent. With Bit24Out, the image is drawn over white into a
        /// 24-bit copy and the original is disposed, so the caller owns only the returned bitmap.
        /// </summary>
        Bitmap ChangeBitmap(byte[] bt, Size s, Disasem.DaData data)
        {
            Bitmap b = null;

            #region null判定
            if (bt == null)
            {
                if (!data.AllOut)
                { return null; }
                b = new Bitmap(s.Width, s.Height);
            }
            else
            { b = bt.ToBitmap(s); }
            #endregion

            if (data.Bit24Out && b != null)
            {
                Bitmap b24 = new Bitmap(b.Width, b.Height, PixelFormat.Format24bppRgb);
                using (Graphics tg = Graphics.FromImage(b24))
                using (Bitmap a = b)
                {
                    Rectangle dr = new Rectangle(0, 0, b24.Width, b24.Height);
                    tg.FillRectangle(DrawTool.WhiteBrush, dr);
                    tg.DrawImage(a, dr);
                    return b24;
                }
            }
            return b;
        }

        Disasem.DaData GetOptions(string path)
        {
            Disasem.DaData data = new Disasem.DaData();
            data.FilePath = path;
            data.FileHead = Path.GetFileNameWithoutExtension(path);
            data.SubDir = "_colors";

            if (pop.SelectedIndex == 1)
            { data.PsdOut = true; }


            if (rb2.SelectedIndex == 1)
            { data.Hirei = true; }


            if (rb3.SelectedIndex == 0)
            { data.Alpha255 = true; }


            byte ib;
            // The threshold is applied only when the box is checked and the text parses as 0–255.
            // Otherwise Ikichi keeps the value DaData starts with.
            if (cbIkichi.Checked && byte.TryParse(tbIkichi.Text, out ib))
            {
                data.Ikichi = ib;
            }


            if (cbAllOut.Checked)
            { data.AllOut = true; }
            if (cb24bit.Checked)
            { data.Bit24Out = true; }

            return data;
        }

        #region 整理
        Disasem.DisAssemCore GetOperatedCore(Bitmap img, Disasem.DaData data)
        {
            // DisAssembleCoreB is assignable to DisAssembleCoreA, so both modes share this
            // variable and its AlphaMax setting.
            Disasem.DisAssembleCoreA core = data.Hirei ? new Disasem.DisAssembleCoreB() : new Disasem.DisAssembleCoreA();
            if (data.Alpha255)
            { core.AlphaMax = true; }

            // The dictionary setup and AlphaMax are set before ScanStart, which scans the image
            // with them.
            core.DefaultDicSet();

            core.ScanStart(img);

            return core;
        }

        /// <summary>
        /// PNG output goes into a SubDir subfolder beside the source; for example, dir/a.png writes
        /// to dir/_colors. PSD output stays in the source folder. Returns null when
        /// MyPath.CheckAndCreateDir reports failure.
        /// </summary>
        PathFactory GetPather(Disasem.DaData data)
        {
            string path = data.FilePath;
            if (path == null)
            { throw new Exception(); }

            string dir = Path.GetDirectoryName(path);
            string sub = data.SubDir;

            if (!sub.IsNothing() && !data.PsdOut)
            {
                dir = Path.Combine(dir, sub);
            }
 
            if(!MyPath.CheckAndCreateDir(dir))
            {
                return null;
            }


            PathFactory pd = new PathFactory();
            pd.SetSide(dir, ".dummy");
            return pd;
        }
        #endregion
    }
}

/*
 * Saves the project. Operation_Normal reuses LoadPath; when no path is set, it asks for one in a
 * save dialog. FileSaveRun makes sure an image folder named after the file exists beside it, then
 * writes through SaveWriter. It then records the path and reports status.
 */
using Cooperate.MyRoot;
using ImageCD;
using System.Windows.Forms;
using System.IO;

namespace Cooperate.SR.Svldr
{
    class SaveOperateUnit
    {
        SrData data;
        SrLocal lcl;
        SrUnit unit;

        internal SaveOperateUnit(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
            lcl = local;
            unit = uni;
        }

        internal void Operation_Normal()
        {
            string path = data.LoadPath;
            if (path != null) FileSaveRun(path);
            else Operation_New();
        }

        internal void Operation_New()
        {
            string path = Dialog_And_GetPath();
            if (path != null) FileSaveRun(path);
        }

        string Dialog_And_GetPath()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            // The dialog offers only .tsd files and suggests a default file name.
            sfd.Filter = "tsdファイル|*.tsd";
            sfd.FileName = "SendTest";
            string st = GetDefaultDir();
            if (st != null) sfd.InitialDirectory = st;

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // A cancelled dialog returns null, and the caller then saves nothing.
                return sfd.FileName;
            }
            return null;
        }

        /// <summary>
        /// The starting folder is that of the loaded project, else that of LoadPsdFile, else null,
        /// so the dialog's own default is used.
        /// </summary>
        string GetDefaultDir()
        {
            string load = data.LoadPath;
            if (load != null)
            {
                return Path.GetDirectoryName(load);
            }
            string loadpsd = data.LoadPsdFile;
            if (loadpsd != null)
            {
                return Path.GetDirectoryName(loadpsd);
            }
            return null;
        }

        private void FileSaveRun(string path)
        {
            string pathDir = Path.GetDirectoryName(path);
            string name = Path.GetFileNameWithoutExtension(path);
            string imgDir = Path.Combine(pathDir, name);
            // The folder is made before writing, because SaveWriter hands it to its StorageWriter;
            // "dir/proj.tsd" uses "dir/proj".
            if (!Directory.Exists(imgDir)) Directory.CreateDirectory(imgDir);
            SaveWriter st = new SaveWriter(data, lcl, path, imgDir);
            st.WriteOperation();
            // Storing the path lets the next Operation_Normal overwrite this file without a
            // dialog.
            data.LoadPath = path;
            unit.Rel.State("ファイル保存完了");
        }
    }

}

/*
 * Loads a saved project from a path that exists. LoadReader parses the file, and
 * unit.GnL.Reset.FromLoad applies the result. Only when that returns true is the view reloaded,
 * the path stored and a success status shown; otherwise an error status is shown.
 */
using Cooperate.MyRoot;
using System.Windows.Forms;
using System.IO;

namespace Cooperate.SR.Svldr
{
    class LoadOperateUnit
    {
        SrData data;
        SrLocal lcl;
        SrUnit unit;

        internal LoadOperateUnit(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
            lcl = local;
            unit = uni;
        }

        internal void Operation(string path)
        {
            if (path == null) return;
            if (!File.Exists(path)) return;

            // LoadPath changes only on success, so a failed load keeps the previous path as the
            // save target.
            if (FileReadRun(path))
            {
                unit.Rel.MainReload_AllRefresh();
                data.LoadPath = path;
                unit.Rel.State("ファイル読み込み完了");
            }
            else unit.Rel.State("読み込み中にエラー発生");
        }

        bool FileReadRun(string path)
        {
            string pathDir = Path.GetDirectoryName(path);
            string name = Path.GetFileNameWithoutExtension(path);
            // Image files sit in a folder beside the project, named after it; "dir/proj.tsd" uses
            // "dir/proj", as SaveOperateUnit does.
            string imgDir = Path.Combine(pathDir, name);
            LoadReader lr = new LoadReader(path, imgDir);
            lr.ReadOperation();
            return unit.GnL.Reset.FromLoad(lr.GetData());
        }
    }

}

/*
 * Reads Windows Forms drag-and-drop data. It tests whether a drag carries a file list or another
 * named format, and sets the drop effect to Copy only for file drops. It can extract either the
 * first existing dropped file or every dropped file, with folders expanded one level. Paths that
 * do not exist on disk are skipped rather than reported.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace DalnoBex
{
    public static class DragAnalyze
    {
        public static bool IsFileDrop(DragEventArgs e) => e.Data.GetDataPresent(DataFormats.FileDrop, false);

        public static bool IsWordDrop(DragEventArgs e,string st) => e.Data.GetDataPresent(st);

        /// <summary>
        /// ファイルドロップしてるかだけを判定
        /// </summary>
        public static void CursorChange(this DragEventArgs e)
        {
            if (IsFileDrop(e))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        public static object ObjChange(DragEventArgs e, string st) => e.Data.GetData(st);

        public static string GetOneDropFile(DragEventArgs e)
        {
            // Returns the first path, in drop order, that is an existing file. Dropped folders are
            // passed over, and null means there was no file list or no file in it.
            string[] dropfiles = e.Data.GetData(DataFormats.FileDrop, false) as string[];
            if (dropfiles == null) return null;
            foreach (string file in dropfiles)
            {
                if (File.Exists(file))
                {
                    return file;
                }
            }
            return null;
        }

        /// <summary>
        /// ドロップされたすべてのファイルを返す
        /// </summary>
        public static string[] GetDropFiles(DragEventArgs e)
        {
            string[] dropfiles = e.Data.GetData(DataFormats.FileDrop, false) as string[];
            if (dropfiles == null) return null;

            var files = new List<string>();

            foreach (string file in dropfiles)
            {
                // A dropped folder adds only its direct files, not its subfolders. A path that is
                // neither a file nor a folder is dropped. Without a file list the result is null;
                // otherwise it is an array that may be empty.
                if (File.Exists(file)) files.Add(file);
                else if (Directory.Exists(file)) files.AddRange(Directory.GetFiles(file, "*", SearchOption.TopDirectoryOnly));
            }
            return files.ToArray();
        }

        public static string TryGetOneDropFile(this DragEventArgs e)
        {
            if (IsFileDrop(e))
            {
                return GetOneDropFile(e);
            }
            return null;
        }

    }
}

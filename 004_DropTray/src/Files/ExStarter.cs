/*
 * Opens files and folders for the tray, using an optional extension-to-program table that
 * overrides the shell association. FileStart tries the table first through FileStart_Ex and falls
 * back to Process.Start on the file itself. MyAdd fills the table, and Applies_Read calls it while
 * reading settings. GetSaveTexts writes the table back as alternating extension and program lines,
 * ending with the "<ApplyPaths_End>" marker that Applies_Read stops at. Folder errors are shown in
 * IceForm.State instead of being thrown.
 */
using DropTray.Freeze;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace DropTray.Files
{
    static internal class ExStarter
    {
        /// <summary>
        /// Keys are extensions with the leading dot, as Path.GetExtension returns them, and values
        /// are program paths; the table stays null until the first MyAdd.
        /// </summary>
        private static Dictionary<string, string> AppList;

        public static bool FileStart(string file)
        {
            if (!File.Exists(file)) return false;
            if (AppList != null && FileStart_Ex(file))
                return true;

            try
            {
                Process.Start(file);
                return true;
            }
            catch { }
            return false;
        }

        private static bool FileStart_Ex(string file)
        {
            string ex = Path.GetExtension(file);
            string app = null;
            // A missing key leaves app null, so this returns false and FileStart falls back to the
            // shell association.
            AppList.TryGetValue(ex, out app);
            if (app != null && File.Exists(app))
            {
                try
                {
                    // The file is quoted so that a path with spaces reaches the program as one
                    // argument.
                    Process.Start(app, "\"" + file + "\"");
                    return true;
                }
                catch { }
            }
            return false;
        }

        public static void Explorer(string path)
        {
            if (!Directory.Exists(path))
            {
                IceForm.State.Text = "フォルダが存在しません";
                return;
            }
            try { Process.Start(path); }
            catch { IceForm.State.Text = "フォルダ表示エラー"; }
        }

        public static void LineFile_Open(string path)
        {
            // If the .ln file is already open, its tab is selected instead of loading it a second
            // time; the match is exact string equality on the path.
            foreach (System.Windows.Forms.TabPage tp in IceForm.TrTab.Controls)
                if (tp.Controls[0] is Freezer)
                {
                    Freezer fr = tp.Controls[0] as Freezer;
                    string lnpath = fr.Raw.LoadFile;
                    if (path == lnpath)
                    {
                        IceForm.TrTab.SelectedTab = tp;
                        return;
                    }
                }

            SaveLoad.Raw_Load(path);
        }

        public static void MyAdd(string ex, string path)
        {
            // Null or empty extensions and null paths are ignored, and an existing key is
            // overwritten.
            if (ex == null || ex.Length == 0) return;
            if (path == null) return;
            if (AppList == null) AppList = new Dictionary<string, string>();
            AppList[ex] = path;
        }

        public static void MyRemove(string key)
        {
            if (AppList == null) return;
            if (!AppList.ContainsKey(key)) return;

            AppList.Remove(key);
        }

        public static string[] GetKeys()
        {
            if (AppList == null) return new string[0];
            List<string> tank = new List<string>(AppList.Keys);
            return tank.ToArray();
        }

        public static string[] GetValues()
        {
            if (AppList == null) return new string[0];
            List<string> tank = new List<string>(AppList.Values);
            return tank.ToArray();
        }

        #region Save
        public static void Applies_Read(StreamReader sr)
        {
            for (string line = sr.ReadLine(); line != null; line = sr.ReadLine())
            {
                // Entries are read in pairs until the end marker: a non-empty line is the
                // extension and the line after it is its program path.
                if (line == "<ApplyPaths_End>") return;

                if (line.Length != 0)
                    MyAdd(line, sr.ReadLine());
            }
        }
        public static string[] GetSaveTexts()
        {
            // Without a table nothing is written, not even the markers.
            if (AppList == null) return new string[0];
            List<string> tank = new List<string>();
            tank.Add("<ApplyPaths>");
            foreach (string ex in AppList.Keys)
            {
                tank.Add(ex);
                tank.Add(AppList[ex]);
            }
            tank.Add("<ApplyPaths_End>");
            return tank.ToArray();
        }
        #endregion

    }
}

/*
 * Drives the folder browser shown in IceForm.DataList, which lists user project folders and the
 * .ln files and subfolders of CurrentFolder, and navigates between them on double-click. After
 * CurrentFolder changes, Refresh recomputes the mode (Top, Project or Under) from where the folder
 * sits. It then rebuilds the list with marker entries such as "<Top Directory>" and "<Parent>".
 * The double-click handler maps the selected text back to a folder, or opens an .ln file through
 * ExStarter. Projects_Read loads the project list, and GetSaveTexts saves it between the
 * "<UserProjects>" markers.
 */
using DropTray.Freeze;
using DropTray.Raws;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace DropTray.Files
{
    static internal class UserProjList
    {
        /// <summary>
        /// ModeChange recomputes this on each Refresh; ListWrite and DataList_DoubleClick both
        /// branch on it, so the list a user clicks was built under the same mode.
        /// </summary>
        static private SelectMode mode = SelectMode.Top;
        enum SelectMode { Top = 0, Project = 1, Under = 2, LastUse = 3}

        static private List<string> projects = new List<string>();
        /// <summary>
        /// Maps each display name shown in Top mode to its full project path; TopSearch rebuilds it
        /// and DataSelect_Top reads it.
        /// </summary>
        static private Dictionary<string, string> dic = new Dictionary<string, string>();
        /// <summary>
        /// Null until FirstCheck sets it to the application folder.
        /// </summary>
        static public string CurrentFolder;

        #region Operate
        static public void FirstCheck()
        {
            if (CurrentFolder == null)
            {
                CurrentFolder = ProjectPath.IceTopFolder;
            }
            Refresh();
        }

        public static void Refresh()
        {
            ModeChange();
            ListWrite();
        }

        static void ModeChange()
        {
            // Order matters: the application folder is Top even if it also sits in the project
            // list. Reading OtherPath here also creates that folder.
            if (CurrentFolder == ProjectPath.IceTopFolder)
            { mode = SelectMode.Top; }

            else if (projects.Contains(CurrentFolder) || CurrentFolder == ProjectPath.OtherPath)
            { mode = SelectMode.Project; }

            else
            { mode = SelectMode.Under; }

        }

        static void ListWrite()
        {
            var list = IceForm.DataList;
            list.Items.Clear();
            // The Explorer entry always comes first, so the double-click handler catches it before
            // any mode-specific handling.
            list.Items.Add(WORD_EXP);

            switch (mode)
            {
                case SelectMode.Top:
                    TopSearch(list);
                    break;
                case SelectMode.Project:
                    Project_Search(list);
                    break;
                case SelectMode.Under:
                    Project_Search(list, true);
                    break;
            }


        }

        static void TopSearch(ListBox list)
        {
            list.Items.Add(__EMPTY__);
            list.Items.Add(__BrdrD__);
            dic.Clear();
            foreach (string path in projects)
            {
                string name = Path.GetFileName(path);
                // Two projects with the same folder name would collide in dic. The later one is
                // therefore shown and keyed by its full path; for two folders both named "work",
                // the second appears as its full path.
                if (dic.ContainsKey(name)) name = path;
                // Missing folders are shown with an "X " prefix and left out of dic, so
                // double-clicking them does nothing.
                if (Directory.Exists(path))
                    dic.Add(name, path);
                else
                    name = "X " + name;

                list.Items.Add(name);
            }

            list.Items.Add(__EMPTY__);
            list.Items.Add(WORD_OTHER);
        }

        static void Project_Search(ListBox list, bool under = false)
        {
            //ドロップ判定をずらすために挿入

            if(under)list.Items.Add(WORD_UP);
            else list.Items.Add(__EMPTY__);

            list.Items.Add(WORD_TOP);
            if (!Directory.Exists(CurrentFolder)) return;

            if (!under)
            {
                //フォルダのリスト
                list.Items.Add(__BrdrD__);
                // Only subfolders that directly contain at least one .ln file are listed, and
                // subfolders that cannot be read are skipped.
                string[] folders = Directory.GetDirectories(CurrentFolder, "*", SearchOption.TopDirectoryOnly);
                foreach (string folder in folders)
                {
                    //ドロップファイルが見つかる時
                    string[] lns;
                    try { lns = Directory.GetFiles(folder, "*.ln", SearchOption.TopDirectoryOnly); }
                    catch (UnauthorizedAccessException) { continue; }
                    if (0 < lns.Length)
                    {
                        string name = Path.GetFileName(folder);
                        list.Items.Add(name);
                    }
                }

                list.Items.Add(__EMPTY__);
            }

            //下中身のリスト
            list.Items.Add(__BrdrF__);
            string[] files = Directory.GetFiles(CurrentFolder, "*.ln", SearchOption.TopDirectoryOnly);
            foreach (string file in files)
            {
                string name = Path.GetFileName(file);
                list.Items.Add(name);

            }
        }

        public static void DataList_DoubleClick()
        {
            // Items that are not strings come back as null and are ignored.
            var item = IceForm.DataList.SelectedItem as String;
            if (item == null) return;
            if (item == WORD_EXP)
            { ExStarter.Explorer(CurrentFolder); return; }
            string nextFolder = null;

            switch (mode)
            {
                case SelectMode.Top:
                    nextFolder = DataSelect_Top(item);
                    break;
                case SelectMode.Project:
                    //Topが下を参照しないように
                    nextFolder = DataSelect_ProjectUnder(item, mode);
                    break;
                case SelectMode.Under:
                    nextFolder = DataSelect_ProjectUnder(item, mode);
                    break;
            }

            // Null means the selection was not a folder, or an .ln file was opened instead, so the
            // view stays where it is.
            if (nextFolder != null)
            {
                CurrentFolder = nextFolder;
                Refresh();
            }



        }

        static string DataSelect_Top(string item)
        {
            string path = null;

            if (item == WORD_OTHER) return ProjectPath.OtherPath;

            // The lookup uses the text shown, so "X "-prefixed entries and border rows miss and
            // return null.
            if (dic.TryGetValue(item, out path) && Directory.Exists(path))
            {
                return path;
            }

            return null;
        }

        static string DataSelect_ProjectUnder(string item, SelectMode mode)
        {
            if (item == WORD_TOP)
                return ProjectPath.IceTopFolder;

            // "<Parent>" moves up only in Under mode, to the folder that contains CurrentFolder.
            if (item == WORD_UP && mode == SelectMode.Under)
            {
                if (Directory.Exists(CurrentFolder))
                    return Path.GetDirectoryName(CurrentFolder);
            }
            else
            {
                //パス文字ではなかったら最期まで行かない
                char[] invas = Path.GetInvalidFileNameChars();
                // Marker entries contain '<' and '>', which Windows rejects in file names, so they
                // stop here. Any other text is taken as a name inside CurrentFolder: a folder is
                // entered and an .ln file is opened.
                if (item.IndexOfAny(invas) < 0)
                {
                    string path = Path.Combine(CurrentFolder, item);
                    if (Directory.Exists(path))
                        return path;
                    else if (Path.GetExtension(path) == ".ln")
                        ExStarter.LineFile_Open(path);
                }

            }
            return null;
        }


        static string __EMPTY__ { get { return ""; } }
        static string __BrdrD__ { get { return "---フォルダ---"; } }
        static string __BrdrF__ { get { return "---ファイル---"; } }
        static string WORD_EXP { get { return "<__Explorer__>"; } }
        static string WORD_TOP { get { return "<Top Directory>"; } }
        static string WORD_UP { get { return "<Parent>"; } }
        static string WORD_OTHER { get { return "<Others>"; } }

        public static void Projects_Read(StreamReader sr, string first = null)
        {
            // first lets a caller pass a line it has already read. Entries are added without a
            // refresh, so the list is redrawn only when the caller does so.
            if (first != null) MyAdd(first, false);
            for (string line = sr.ReadLine(); line != null; line = sr.ReadLine())
            {
                if (line == "<UserProjects_End>") return;

                if (line.Length != 0)
                    MyAdd(line, false);
            }
        }

        public static string[] GetSaveTexts()
        {
            // An empty project list writes no section at all, markers included.
            if (projects.Count == 0)
                return new string[0];

            List<string> tank = new List<string>() { "<UserProjects>", };
            tank.AddRange(GetSaveTexts_Core());
            tank.Add("<UserProjects_End>");
            return tank.ToArray();
        }
        public static string[] GetSaveTexts_Core()
        {
            List<string> tank = new List<string>();
            foreach (var pro in projects)
                tank.Add(pro);

            return tank.ToArray();
        }

        public static void MyAdd(string path, bool refresh=true)
        {
            if (path == null) return;
            // Duplicates, paths with invalid characters and relative paths are ignored without
            // notice.
            if (projects.Contains(path)) return;
            char[] invas = Path.GetInvalidPathChars();
            if (-1 < path.IndexOfAny(invas)) return;
            if (!Path.IsPathRooted(path)) return;
            projects.Add(path);

            if(refresh) Refresh();
        }

        public static void MyRemove(int index, bool refresh = true)
        {
            if (index < 0) return;
            // Indexes outside the list are ignored.
            if (projects.Count - 1 < index) return;
            projects.RemoveAt(index);
            if(refresh) Refresh();

        }

        public static void ItemSlide(int index)
        {
            // Moves an entry one place up, and index 0 is ignored because it is already first; for
            // [A, B, C], ItemSlide(2) gives [A, C, B].
            if (index < 1) return;
            if (projects.Count -1 < index) return;
            string path = projects[index];
            projects.Remove(path);
            projects.Insert(index - 1, path);

            Refresh();

        }

        #endregion
    }
}

/*
 * Resolves the folders and settings files the application uses, all placed beside the executable.
 * OtherPath and TempFolder create their folder on access, while PalletFolder and the settings
 * paths are only combined. SaveDefaultFolder and GetSave_FromRaw pick a starting folder for
 * saving. They prefer the loaded file's folder, then the project list's current folder, then
 * OtherPath.
 */
using DropTray.Forms;
using DropTray.Raws;
using DropTray.Rawser;
using System.IO;
using System.Windows.Forms;

namespace DropTray.Files
{
    static internal class ProjectPath
    {
        public static string IceTopFolder
        {get{
                return Path.GetDirectoryName(Application.ExecutablePath);
        }}

        public static string OtherPath
        {
            get
            {
                // Reading this property creates the folder if it is missing, so callers can write
                // into it at once.
                string path= Path.Combine(IceTopFolder, "other");
                if(!Directory.Exists(path)) Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string PalletFolder
        { get { return Path.Combine(IceTopFolder, "palette"); } }

        public static string TempFolder
        {
            get
            {
                string path = Path.Combine(IceTopFolder, "_temp");
                if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string MainSettingPath
        {get{
            return Path.Combine(IceTopFolder, "Setting.itps");
        }}

        public static string PathSettingPath
        {
            get
            {
                return Path.Combine(IceTopFolder, "ProjectPath.itps");
            }
        }

        public static string DefaultViewPath
        {
            get
            {
                return Path.Combine(IceTopFolder, "DefaultProject.itps");
            }
        }
        public static string SaveDefaultFolder
        {
            get
            {
                //設計上結合が強いので残しておく
                string lnPath = IceForm.Free.Raw.LoadFile;
                // The loaded file's folder is used only while it still exists on disk.
                if (lnPath != null)
                {
                    string folder = Path.GetDirectoryName(lnPath);
                    if (Directory.Exists(folder)) return folder;                    
                }
                
                // A project list left at the application folder counts as no choice, so the search
                // falls through to OtherPath.
                if (UserProjList.CurrentFolder != null && UserProjList.CurrentFolder != IceTopFolder)
                    return UserProjList.CurrentFolder;

                return OtherPath;
            }
        }
        static public string GetSave_FromRaw(RawBar ln)
        {
            string LoadPath = ln.GetParentData(RawsData.Load) as string;
            string SourcePath = GetData.ActiveSourcePath(ln, Para.Active);

            // The Load data wins over the active source path when both are set, and either one is
            // reduced to its folder.
            if (LoadPath != null) return Path.GetDirectoryName(LoadPath);
            else if (SourcePath != null) return Path.GetDirectoryName(SourcePath);

            return SaveDefaultFolder;
        }        
    }
}

/*
 * Path helpers: checking that a path string is well formed, creating a folder when it is missing,
 * finding a free numbered name through RenameMaker, opening Explorer on a folder, and indexing
 * paths by file name.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;


namespace DalnoBex
{
    public static class MyPath
    {
        static public bool CheckPath(string path)
        {
            try
            {
                // GetFullPath is called only for its exceptions. Null, empty or malformed input
                // returns false, while the path need not exist.
                Path.GetFullPath(path);
            }
            catch
            {
                return false;
            }

            return true;
        }

        static public bool CheckAndCreateDir(string path)
        {
            if (CheckPath(path))
            {
                if (!Directory.Exists(path))
                {
                    // An exception from creating the folder, such as denied access, is not caught
                    // and reaches the caller.
                    Directory.CreateDirectory(path);
                }
                return true;
            }

            return false;
        }

        static public string GetKakkoPath(string path)
        {
            if (path == null) return null;

            // パスに同名ファイルがあったら通しで名前を変更する終端
            string dir = Path.GetDirectoryName(path);// 親階層名,フルパス
            string name = Path.GetFileNameWithoutExtension(path);// ファイル名の取得　～拡張子 → douga
            string ext = Path.GetExtension(path);// →　.txt

            RenameMaker rm = new RenameMaker(Path.Combine(dir, name), ext);
            var langth = rm.CheckAndGetKakkoPath();
            if (langth == null) return null;

            return langth;
        }

        static public void ExploreOpen(string dir)
        {
            System.Diagnostics.Process.Start("EXPLORER.EXE", $"\"{dir}\"");
        }

        public static Dictionary<string, string> ToPathDic(string[] paths) => ToPathDic(paths, false);

        public static Dictionary<string, string> ToPathDic(string[] paths, bool withoutEx)
        {
            var dic = new Dictionary<string, string>();
            foreach (var path in paths)
            {
                string name;
                if (withoutEx)
                {
                    name = Path.GetFileNameWithoutExtension(path);
                }
                else
                {
                    name = Path.GetFileName(path);
                }
                // When two paths share a name, the later one replaces the earlier, so for a.txt
                // and b\a.txt only the second is kept. With withoutEx, a.txt and a.png also
                // collide.
                dic[name] = path;
            }
            return dic;
        }


    }
}

/*
 * Checks an output folder and file name before saving and turns the result into a message;
 * FileStart opens a file that already exists.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace Cooperate.SR
{
    internal static class SrSub
    {
        private static void memo()
        {
        }

    }
    
    internal static class SrPathCheck
    {
        /// <summary>
        /// Checks run in order and the first failure wins: empty folder gives 2, missing folder 3,
        /// empty name 4, a null extension throws, and invalid characters give 5. After that, the
        /// result is 1 if the file already exists and 0 if not. The extension is appended to head
        /// without a separator, so head out and ex .csv test out.csv.
        /// </summary>
        internal static int CheckPath(string dir,string head,string ex)
        {
            if (dir == null||dir.Length==0)
            {
                return 2;//フォルダを指定してください
            }
            if (!Directory.Exists(dir))
            {
                return 3;//フォルダが存在しません
            }
            if(head == null||head.Length==0)
            {
                return 4;//頭に記名させてください
            }
            if(ex == null) { throw new Exception(); }
            
            if(CheckErrorName(head))
            {
                return 5;//入力内容が不正です
            }

            //上記二つチェック
            if (File.Exists(Path.Combine(dir, head + ex)))
            {
                return 1;//ファイルは上書きされます
            }
            else
            {
                return 0;
            }
        }

        internal static string CheckPath_ToString(string dir, string head,string ex)
        {
            // Codes 0 to 5 each map to their own message, and any other code maps to a generic
            // error text.
            int nb = CheckPath(dir, head, ex);
            switch (nb)
            {
                case 0:return "新しく作成されます";
                case 1:return "上書きされます";
                case 2: return "フォルダが設定されていません";
                case 3: return "フォルダが存在しません";
                case 4: return "上書きされるかどうかを表示します";
                case 5:return "無効な文字列です";
                default:return "不明なエラーを検出しました";
            }
        }
        /// <summary>
        /// ファイル名として無効な名前かどうかのチェック
        /// </summary>
        /// <param name="st"></param>
        /// <returns></returns>
        private static bool CheckErrorName(string st)
        {
            var bp = Path.GetInvalidFileNameChars();
            // True if st contains any character that Path forbids in file names, such as the slash
            // in a/b.
            if(st.IndexOfAny(bp) >= 0)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// ファイル開始
        /// </summary>
        /// <param name="path"></param>
        internal static void FileStart(string path)
        {
            if(File.Exists(path))
            {
                System.Diagnostics.Process.Start(path);
            }
        }
    }
    
}

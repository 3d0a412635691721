/*
 * Collects command-line paths whose extension IceDrop recognizes into a shared static list, and
 * opens each of them later. DropStartCheck classifies the first argument and queues it without
 * opening it. SetFromCommandLine queues every argument after the program path. StartOperate
 * replays the queue through IceDrop.DropStartJudg with CheckOnly false, and GetPalletPath returns
 * the first queued path.
 */
using DropTray.Datas;
using DropTray.Files;
using DropTray.Freeze;
using DropTray.Raws;
using DropTray.Raws.Joint;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace DropTray.Files
{
    /// <summary>
    /// Error marks a null path or one with no matching extension; None means no argument was given
    /// or it was not accepted into the list.
    /// </summary>
    public enum StartRunForms { Error, Ice, Pallet, None}
    static public class DropStarter
    {
        /// <summary>
        /// SetOne creates this on the first accepted path, so StartOperate and GetPalletPath treat
        /// null as empty.
        /// </summary>
        static private List<string> tank;

        //形式チェックのみ
        static public StartRunForms DropStartCheck()
        {
            string str = GetDropStringOne();
            if (str!=null && SetOne(str))
                return GetPattren(str);
            return StartRunForms.None;
        }

        static StartRunForms GetPattren(string path)
        {
            if (path == null) return StartRunForms.Error;

            string ex = Path.GetExtension(path);
            // The extension comparison is exact and case-sensitive, so ".LN" falls through to
            // Error.
            if (ex == ".ln") return StartRunForms.Ice;
            if (ex == ".itpd" || ex == ".itpn") return StartRunForms.Pallet;

            return StartRunForms.Error;

        }

        internal static string GetDropStringOne()
        {
            string[] cmds = Environment.GetCommandLineArgs();
            // Index 0 is the program path, so a single element means nothing was passed.
            if (cmds.Length <= 1) return null;
            return cmds[1];
        }

        //コマンドラインからのセットメイン場
        internal static void SetFromCommandLine(string[] cmds)
        {
            if(1<cmds.Length)
                for (int a = 1; a < cmds.Length; a++)
                    SetOne(cmds[a]);

        }

        //指定したパスが自分の領域で起動するパスか判定してタンクに追加する
        internal static bool SetOne(string path)
        {
            // With CheckOnly true this only asks whether an action exists for the extension;
            // nothing is opened here.
            if (IceDrop.DropStartJudg(path, true))
            {                
                if(tank == null) 
                    tank = new List<string>();
                // DropStartCheck and IceForm_Shown both queue the command line; a path opens once.
                if (tank.Contains(path)) return true;

                tank.Add(path);
                return true;
            }

            return false;
        }
        internal static void StartOperate()
        {
            if (tank == null) return;
            foreach (string path in tank)
                IceDrop.DropStartJudg(path, false);
        }

        static public string GetPalletPath()
        {
            if (tank == null) return null;
            if (tank.Count == 0) return null;
            return tank[0];
        }

    }

}

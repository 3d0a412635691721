/*
 * Decides what happens when something is dropped onto a Freezer view or passed at startup. A
 * dropped file with a recognized extension opens directly: .ln loads a line file, and .itpd or
 * .itpn shows a palette form. Other files and "IceBlock" data go to SourceSet.RawScSet for the row
 * header or the top area under the cursor. DropStarter also calls DropStartJudg, using its
 * CheckOnly mode to test paths before queuing them.
 */
using DropTray.Datas;
using DropTray.Datas.Sc;
using DropTray.Files;
using DropTray.Forms;
using DropTray.Freeze;
using DropTray.Raws;
using DropTray.Raws.Joint;
using DropTray.Rawser;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DropTray.Files
{
    static internal class IceDrop
    {
        //形式チェック
        internal static bool CheckArgs(DragEventArgs e)
        {
            //ファイルドロップは通常通り返す
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) return true;
            // Only file drops and "IceBlock" data are accepted; anything else, "water" data
            // included, yields false.
            if (e.Data.GetDataPresent("IceBlock")) return true;
            if (e.Data.GetDataPresent("water")) return false;
            return false;

        }

        internal static bool FreezeDrop(Freezer fr, DragEventArgs e)
        {
            bool valid = false;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string path = GetPath(e);
                if (path == null) return false;
                valid = FreezeDrop_File(fr, e, path);
            }
            else if (e.Data.GetDataPresent("IceBlock"))
            {
                object path = e.Data.GetData("IceBlock");
                if (path == null) return false;
                valid = RawDrop_ScObject(fr, e, path);
            }
            return valid;
        }

        private static string GetPath(DragEventArgs e)
        {
            // When several files are dropped, only the first is used.
            string[] ss = e.Data.GetData(DataFormats.FileDrop, false) as string[];
            if (ss.Length == 0) return null;
            return ss[0];

        }

        private static bool FreezeDrop_File(Freezer fr,  DragEventArgs e, string path)
        {
            // A recognized extension opens as a whole file; only unrecognized files go on to be
            // attached at the drop point.
            if (DropStartJudg(path, false))
                return true;

            return RawDrop_ScObject(fr, e, path);
        }

        private static bool RawDrop_ScObject(Freezer fr, DragEventArgs e, object path)
        {          
            // Drag coordinates are in screen space, so they are converted to the Freezer's client
            // space before hit testing.
            Point pointer = fr.PointToClient(new Point(e.X, e.Y));
            MapPoint mp = FrClicker.GetFramePoint(fr, pointer);
            // A point that hits no map (the default value) is handled like the header area.
            if (mp.Map == default(MapName) || mp.Map == MapName.Head)
                return HeaderDrop_Sc(fr.Raw, pointer, path);
            if (mp.Map == MapName.Top)
                return TopDrop_Sc(fr.Raw, path);
            return false;
        }

        //sc親ラインセット
        private static bool HeaderDrop_Sc(RawBar tray, Point pointer, object path)
        {
            // Only visible JointRaw rows can take a source; rows with a zero-width header are
            // skipped, and the first header containing the point wins.
            RawBar[] raws = tray.GetRaws(RawsMode.Views).
                Where(rw => rw is JointRaw).ToArray();
            foreach (RawBar raw in raws)
            {
                if (raw.HeadRect.Width == 0) continue;
                if (raw.HeadRect.Contains(pointer))
                    return SourceSet.RawScSet(raw, path);
            }
            return false;
        }
        private static bool TopDrop_Sc(RawBar tray, object path)
        {
            // A top drop applies only when the tray is the MainTray; otherwise the result is
            // false.
            MainTray main = tray as MainTray;
            return main != null && SourceSet.RawScSet(main, path);
        }

        //再起動ドロップチェック
        internal static bool DropStartJudg(string path, bool CheckOnly=false)
        {
            // The action is chosen by extension alone; the path is not checked for existence here.
            Action<string> act = _ActAssign(Path.GetExtension(path));

            if (act != null)
            {
                if (CheckOnly) return true;
                else act(path);
                return true;
            }
            return false;

        }

        private static Action<string> _ActAssign(string ex)
        {
            if (ex == ".ln") return (path) => SaveLoad.Raw_Load(path);
            if (ex == ".itpd" || ex == ".itpn") return (path) => PalletViewAgent.ShowForm(path);
            return null;
        }

    }
}

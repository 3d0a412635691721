/*
 * Opens a file with its associated application and watches its folder so IceForm.Free.Raw reloads
 * when files there change. WatchCreate builds a FileSystemWatcher for the file's directory, stores
 * it in IceForm.Watch and hooks watcher_Changed, but leaves it stopped; callers then set
 * EnableRaisingEvents. Events run on IceForm.MainForm's thread. Each change to a file other than a
 * .ln file calls MainWatchChange and then refreshes the view.
 */
using System.Windows.Forms;
using System.IO;

using DropTray.Raws;
using DropTray.Rawser;
using DalnoBex;
using DropTray.OnView;

namespace DropTray.Files
{
    static class IceWatch
    {
        #region アプリケーション起動

        /// <summary>
        /// ファイル起動のみ
        /// </summary>
        /// <param name="runFile"></param>
        public static void FileRunAndWatch(string runFile)
        {
            FileRunAndWatch(runFile,null,false);
        }

        /// <summary>
        /// ファイル起動と、チェックファイルの参照をオン
        /// </summary>
        /// <param name="runFile"></param>
        /// <param name="watchstart"></param>
        /// <param name="checkFile"></param>
        public static void FileRunAndWatch(string runFile, string checkFile, bool watchstart)
        {
            // Null or missing files return silently, and the empty catch swallows any error from
            // launching or from the watcher.
            if (runFile == null) return;
            if (!File.Exists(runFile)) return;

            
            try
            {
                // Watching starts only after a successful launch; the TcWatch indicator is then
                // switched on and repainted.
                if (ExStarter.FileStart(runFile))
                {
                    //起動
                    if (watchstart)
                    {
                        if (checkFile == null) checkFile = runFile;
                        //監視開始 「checkFile」を監視する
                        WatchCreate(checkFile).EnableRaisingEvents = true;

                        IceForm.TcWatch.On = true;
                        IceForm.TcWatch.Invalidate();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// 連想アプリケーションだけ起動・トレース参照
        /// </summary>
        /// <param name="rw"></param>
        public static void CheckAndWatch(RawBar rw)
        {
            //ウォッチ対象ができてるとき
            var w = IceForm.Watch;
            // An existing watcher is only re-enabled. Otherwise a watcher is built for rw's active
            // source path, or the indicator is switched off when there is no such path.
            if (w == null)
            {
                var activePath = GetData.ActiveSourcePath(rw, Para.Active);
                
                if (activePath != null)
                {
                    WatchCreate(activePath).EnableRaisingEvents = true;
                }
                else
                {
                    IceForm.TcWatch.On = false;
                }
            }
            else
            {
                w.EnableRaisingEvents = true;
            }
        }

        /// <summary>
        /// ウォッチ開始用
        /// </summary>
        /// <returns></returns>
        public static FileSystemWatcher WatchCreate(string file)
        {

            // No Filter is set, so a change to any file in the directory raises events, not only
            // to file itself; each call overwrites IceForm.Watch.
            FileSystemWatcher watcher;

            //監視対象ファイル格納
            watcher = new FileSystemWatcher(Path.GetDirectoryName(file))
            {
                SynchronizingObject = IceForm.MainForm        //コントロールを作成したスレッドのみでCtrl.Invokeが不要になる
                , IncludeSubdirectories = false               //Subディレクトリも見る?
                , NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.CreationTime //ファイルが作成された時/更新されたとき

                , EnableRaisingEvents = false                 //開始させない時はfalse
            };

            watcher.Changed += watcher_Changed;

            IceForm.Watch = watcher;
            IceForm.TcWatch.Enabled = true;

            return watcher;
        }

        static void watcher_Changed(object sender, FileSystemEventArgs e)
        {
            var path = e.FullPath;

            // The extension test is case-sensitive, so .LN files still trigger a reload.
            if (Path.GetExtension(path) == ".ln") return;

            // The renew flag passed is the inverse of IceParam.DefaultRenewSelect.
            IceForm.Free.Raw.MainWatchChange(path, !IceParam.DefaultRenewSelect);

            IceForm.ReView(ViewReflect.Freeze);
        }

        #endregion
    }
}

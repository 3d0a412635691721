/*
 * Writes SaveData to files through MyStream. Write always rewrites the file. WriteRemoval deletes
 * the file for empty data; otherwise it skips the write when the data matches what MyLoadRun last
 * recorded for that path, and records the new data after writing.
 */
using System;
using System.IO;

namespace DalnoBex
{
    public static class MySaveRun
    {
        /// <summary>
        /// Null arguments throw. IO errors during the write reach the caller.
        /// </summary>
        public static void Write(string path, SaveData data)
        {
            if (path == null) throw new Exception();
            if (data == null) throw new Exception();

            try
            {
                using (var sw = MyStream.GetWriter(path))
                {
                    data.WriteToOther(sw);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Empty data deletes the file, and the write cache is set to the empty data.
        /// </summary>
        public static void WriteRemoval(string path, SaveData data)
        {
            if (path == null) throw new Exception();
            if (data == null) throw new Exception();


            if (data.CheckEmpty())
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                MyLoadRun.NewKeeping(path, data);
                return;
            }

            WriteCore(path, data);

        }

        private static void WriteCore(string path, SaveData data)
        {
            // Only the cached copy is compared, not the file itself, so a file changed by other
            // means is not rewritten while the data equals the cache.
            if (MyLoadRun.EpualCheck(path, data)) return;

            try
            {
                using (var sw = MyStream.GetWriter(path))
                {
                    data.WriteToOther(sw);
                    // The cache is updated only after the lines are written, so an exception
                    // during writing leaves the old entry.
                    MyLoadRun.NewKeeping(path, data);
                }
            }
            catch
            {
                throw;
            }
        }

    }

}

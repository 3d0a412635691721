/*
 * Creates and clears scratch files under the application's _temp folder. GetTempStream opens a new
 * write-only file at a path chosen by GetTempFilePath, and AllDelete removes the whole folder with
 * its contents.
 */
using System;
using System.IO;

namespace DalnoBex
{
    internal static class IceTemp
    {
        public static void test()
        {
            using (Stream stream = GetTempStream())
            using (new StreamWriter(stream))
            {
            }
        }

        public static void test2()
        {
            using (var ms = new MemoryStream())
            {
                ms.WriteByte(255);
                using (new StreamReader(ms))
                {
                }
            }

            var other = new MemoryStream();
            other.Dispose();
        }

        private static Stream GetTempStream()
            => new FileStream(GetTempFilePath(), FileMode.Create, FileAccess.Write);

        private static string GetTempFilePath()
        {
            // Tries up to 50 random names from MyRandom.Get(12) and returns the first one that is
            // not already a file. If all 50 exist, a plain Exception is thrown.
            for (int i = 0; i < 50; i++)
            {
                string name = MyRandom.Get(12);
                string path = Path.Combine(SysPath.IceTempFolder, name);
                if (!File.Exists(path)) return path;
            }
            throw new Exception();
        }

        public static void AllDelete()
        {
            string dir = SysPath.IceTempFolder;
            if (!Directory.Exists(dir)) return;

            Directory.Delete(dir, true);
        }
    }
}

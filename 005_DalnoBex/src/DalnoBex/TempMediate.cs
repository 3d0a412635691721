/*
 * Opens temporary files and file streams with fixed modes.
 */
using System.IO;

namespace DalnoBex
{
    public static class TempMediate
    {
        public static string GetIceTempOne() => null;

        public static BinaryWriter GetTempWriter(out string path)
        {
            // GetTempFileName already creates an empty, uniquely named file in the user temp
            // folder. FileMode.Create then truncates it, and the caller owns both the writer and
            // the file.
            path = Path.GetTempFileName();
            return new BinaryWriter(new FileStream(path, FileMode.Create, FileAccess.Write));
        }

        public static void Seek(string path)
        {
            if (path == null) return;

            File.Exists(path);
        }
    }

    public static class StreamFactory
    {
        /// <summary>
        /// Open mode throws FileNotFoundException for a missing file, unlike MyStream.GetReadFs,
        /// which creates one.
        /// </summary>
        public static FileStream FsForRead(string path)
            => new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);

        private static StreamReader SrFromPath(string path)
            => new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read));

        private static FileStream FsForTempW(string path)
            => new FileStream(path, FileMode.Create, FileAccess.Write);

        private static FileStream FsForWrite(string path)
            => new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write);
    }
}

/*
 * Opens files for line reading and writing. A reader on a missing path creates an empty file, and
 * a writer truncates any existing file. StreamReader and StreamWriter use UTF-8 by default.
 */
using System.IO;

namespace DalnoBex
{
    public static class MyStream
    {
        public static FileStream GetReadFs(string path)
            => new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read);

        public static FileStream GetWriteFs(string path)
            => new FileStream(path, FileMode.Create, FileAccess.ReadWrite);

        public static StreamReader GetReader(string path)
            => new StreamReader(GetReadFs(path));

        public static StreamWriter GetWriter(string path)
            => new StreamWriter(GetWriteFs(path));

    }

}

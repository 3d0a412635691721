/*
 * Turns text into line arrays and writes strings, line arrays or bytes to files, reporting failure
 * as false instead of throwing. The array comparison here is what MyLoadRun uses to decide whether
 * saved data has changed.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DalnoBex
{
    public static class MySave
    {
        #region StreamReaderなどから配列を得る

        public static string[] GetArray(StringBuilder sb) => GetArray(sb.ToString());

        public static string[] GetArray(string all) => GetArray(new StringReader(all));

        /// <summary>
        /// Reads until ReadLine returns null, so a trailing line break adds no empty element and an
        /// empty source gives an empty array.
        /// </summary>
        public static string[] GetArray(TextReader sr)
        {
            List<string> tmp = new List<string>();
            while(true)
            {
                var line = sr.ReadLine();
                if (line == null) break;
                tmp.Add(line);
            }
            return tmp.ToArray();
        }

        #endregion

        public static string[] GetArrayFromFile(string path)
        {
            // The reader is disposed after all lines are read. A missing file is created empty by
            // MyStream and yields an empty array.
            using (var sr = MyStream.GetReader(path)) return GetArray(sr);
        }

        public static bool Try(string path, string[] data)
        {
            if (path.IsNothing()) return false;

            // An empty array deletes the file instead of leaving a zero-length one; a missing file
            // already counts as success.
            if (data.Length == 0)
            {
                try
                {
                    RemoveMode(path);
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            try
            {
                File.WriteAllLines(path, data);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static void RemoveMode(string path)
        {
            if(File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public static bool Try(string path, string data)
        {
            if (path.IsNothing()) return false;

            try
            {
                File.WriteAllText(path, data);
                return true;
            }
            catch
            {
                return false;
            }

        }

        public static bool Try(string path, byte[] data)
        {
            if (path.IsNothing()) return false;

            try
            {
                File.WriteAllBytes(path, data);
                return true;
            }
            catch
            {
                return false;
            }

        }

        public static bool ArrayCompare(SaveData a, SaveData b)
        {
            if (a == null || b == null) return false;

            return ArrayCompare(a.GetArray(), b.GetArray());
        }

        public static bool ArrayCompare(string[] a, string[] b)
        {
            // Null on either side counts as different, even when both are null. Otherwise lengths
            // are compared first, then each line with ordinal string equality.
            if (a == null || b == null) return false;
            if (a.Length != b.Length) return false;

            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i]) return false;
            }
            return true;
        }

    }

}

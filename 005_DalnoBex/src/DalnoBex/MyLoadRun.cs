/*
 * Keeps, per file path, the last content read or written, so unchanged data can be detected before
 * saving. ReadKeepable loads a file into a SaveData and stores it, NewKeeping stores data after a
 * write, and EpualCheck compares new data line by line with the stored entry. SaveData holds its
 * lines in one StringBuilder that is filled through a writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DalnoBex
{
    public static class MyLoadRun
    {
        private static Dictionary<string, SaveData> dic = new Dictionary<string, SaveData>();

        public static SaveData ReadKeepable(string path)
        {
            if (path == null) throw new Exception();

            if (File.Exists(path))
            {
                // Any exception while reading makes the method return null, the same result as a
                // missing file. The cache then keeps its previous entry for this path.
                try
                {
                    SaveData output = new SaveData();

                    using (var sr = MyStream.GetReader(path))
                    using (var sw = output.GetWriter())
                    {
                        var line = sr.ReadLine();
                        while (line != null)
                        {
                            // Blank lines are left out, so the stored copy can differ from the
                            // file on disk.
                            if (line.Length != 0)
                            {
                                sw.WriteLine(line);
                            }
                            line = sr.ReadLine();
                        }
                    }

                    dic[path] = output;

                    return output;
                }
                catch
                {

                }
            }

            return null;
        }

        public static bool EpualCheck(string path, SaveData data)
        {
            if (path == null) throw new Exception();
            if (data == null) throw new Exception();

            // Without a stored entry for the path the result is false, so the first save of a path
            // is never skipped.
            if (dic.TryGetValue(path, out var old))
            {
                if (MySave.ArrayCompare(data, old))
                {
                    return true;
                }
            }

            return false;
        }

        public static void NewKeeping(string path, SaveData data)
        {
            if (path == null) throw new Exception();
            if (data == null) throw new Exception();

            dic[path] = data;
        }

    }

    public class SaveData
    {
        private StringBuilder dats = new StringBuilder();

        public StringWriter GetWriter() => new StringWriter(dats);

        public StringReader GetReader() => new StringReader(dats.ToString());

        public string[] GetArray() => MySave.GetArray(dats);

        public void WriteToOther(StreamWriter sw)
        {
            var alls = GetArray();
            foreach (var li in alls)
            {
                sw.WriteLine(li);
            }
        }

        public bool CheckEmpty() => GetArray().IsNothing();

    }


}

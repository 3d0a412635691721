/*
 * PalletName builds one palette from several PalletData sets plus appended data. Loader.TryLoad
 * finds an .itpn file by its header below a top folder. OnNameLoad reads the file and turns each
 * non-blank line into a file name. It resolves the names against the palette's top folder, looking
 * in the top level first and then in subfolders. It then loads each .itpd file into the list and
 * each .itpa file into the body's Apnd. A message box reports how many listed lines did not end up
 * as a loaded file.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;


namespace ImageCD.PalletData
{
    /// <summary>
    /// パレットから追加データから構成される
    /// </summary>
    public class PalletName : PalletPrime
    {
        /// <summary>
        /// Builds a new list on each access by joining the lines of each data set in list order.
        /// </summary>
        public override List<ColorRowLine> ColorLines
        {
            get
            {
                var list = new List<ColorRowLine>();
                foreach(var c in this.datas)
                {
                    list.AddRange(c.Lines);
                }
                return list;
            }
        }
        public List<PalletData> datas = new List<PalletData>();
        public PalletAppendData Apnd = new PalletAppendData();

        public static class Loader
        {
            /// <summary>
            /// Returns null with a message when the folder is missing, and null with no message
            /// when no .itpn file matches the header.
            /// </summary>
            public static PalletName TryLoad(string topDir, string header)
            {
                if (!Directory.Exists(topDir))
                {
                    MessageBox.Show("パレット用フォルダが存在しません");
                    return null;
                }
                var dic = DalnoBex.MyPath.ToPathDic(Directory.GetFiles(topDir, "*.itpn", SearchOption.AllDirectories), true);
                if (dic.ContainsKey(header))
                {
                    var name = dic[header];
                    var p = new PalletName();
                    // OnNameLoad gets p so that .itpa entries go into p.Apnd while .itpd data
                    // becomes p.datas.
                    p.datas = OnNameLoad(name , p);
                    return p;
                }
                return null;
            }
            /// <summary>
            /// .itpn ファイル解釈
            /// </summary>
            public static List<PalletData> OnNameLoad(string path , PalletName body = null)
            {
                var list = new List<PalletData>();
                var heads = new List<string>();
                int left = 0;
                using (var sr = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    string st = sr.ReadLine();
                    while (st != null)
                    {
                        // パスを確認
                        if (st.Length != 0)
                        {
                            // Counts every non-blank line, including lines ToitodHeads rejects, so
                            // those are reported as not loaded.
                            left++;
                            var type = ToitodHeads(st);
                            if (type != null)
                            {
                                heads.Add(type);
                            }
                        }
                        st = sr.ReadLine();
                    }
                }
                // A null top folder gives an empty list, so every counted line is reported.
                var itpds = ItpdPathList(IceConnect.TryGetPalletTop(path), heads);
                foreach (var itpd in itpds)
                {
                    var exte = Path.GetExtension(itpd);
                    if(exte == ".itpd")
                    {
                        var datum = PalletData_SaveLoad.DataLoad(itpd);
                        list.Add(datum);
                    }
                    else if(exte == ".itpa")
                    {
                        if(body != null)
                        {
                            // With no body, .itpa files are skipped but still counted as loaded.
                            AppendSaveLoad.ReadAppend(itpd, body.Apnd);
                        }
                    }
                }
                // Example: 5 non-blank lines, 4 of which resolve to files, gives left = 1 and a
                // message about one file.
                left -= itpds.Count;
                if(0 < left)
                {
                    MessageBox.Show(left.ToString() + "個のファイルが読み込まれませんでした", Path.GetFileName(path));
                }
                return list;
            }
            static string ToitodHeads(string st)
            {
                var type = Path.GetExtension(st);
                if(type == ".itpd") return st;
                if(type == ".itpa") return st;
                // A line without an extension is read as an .itpd name, for example "base" becomes
                // "base.itpd". Other extensions give null.
                if(type.Length == 0) return st+".itpd";
                return null;
            }

            /// <summary>
            /// 既にあるパレットデータのリストから
            /// ヘッダがlistと一致するファイル名を返す
            /// </summary>
            public static List<string> ItpdPathList(string topDir, List<string> heads)
            {
                var list = new List<string>();
                if (topDir == null) return list;
                var dicS = GetItpdPathDic(topDir, false);
                var dicA = GetItpdPathDic(topDir, true);
                // Output keeps the order of heads, and a repeated head is loaded again. Heads are
                // compared with bare file names, so a line containing a folder part finds nothing.
                foreach (var h in heads)
                {
                    // A file in the top folder wins over one with the same name in a subfolder.
                    if (dicS.ContainsKey(h))
                    {
                        list.Add(dicS[h]);
                    }
                    else if (dicA.ContainsKey(h))
                    {
                        list.Add(dicA[h]);
                    }
                }
                return list;
            }
            static Dictionary<string, string> GetItpdPathDic(string top, bool all)
            {
                // The all=true dictionary also contains top-level files, but they are already
                // found by the first lookup.
                var op = all ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                var dic = new Dictionary<string, string>();
                // "*.itp*" lists every palette file; the exact-extension test below keeps only
                // .itpd and .itpa.
                foreach (var f in Directory.GetFiles(top, "*.itp*", op))
                {
                    var type = Path.GetExtension(f);
                    if (type == ".itpd" || type == ".itpa")
                    {
                        var head = Path.GetFileName(f);
                        // Keyed by file name only. Among same-named files in different subfolders,
                        // the one enumerated last is kept.
                        dic[head] = f;
                    }
                }
                return dic;
            }
        }
    }
}

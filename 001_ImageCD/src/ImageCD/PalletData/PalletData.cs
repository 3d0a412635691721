/*
 * Keeps an editable palette as an ordered list of colour lines plus groups, and translates view
 * rows to stored row keys through a per-pattern permutation. It also reads and writes the palette
 * as a line-oriented text block. Saving always emits the version-3 layout inside start and end
 * markers, with each line written as key=colour entries followed by optional tagged values.
 * Loading dispatches on the first line: the start marker leads to the version-2/3 parser, and
 * anything else goes to the marker-free version-1 parser. In the version-2/3 parser, a signature
 * line switches how later colour lines are read. Both parsers finish by calling DoubleCheck on the
 * groups.
 */
using System.Collections.Generic;

using System;

using System.Drawing;

using ImageCD.PalletData.Group;

namespace ImageCD.PalletData
{
    public class PalletData : PalletPrime
    {
        // パレット番号
        public int ViewPtn;

        // 読み込みファイル
        public string LoadFile;

        // 色ライン
        public List<ColorRowLine> Lines = new List<ColorRowLine>();

        public PalletGroupList Groups = new PalletGroupList();

        public override List<ColorRowLine> ColorLines { get { return Lines; } }

        // 色表番号取得
        public ColorRowLine GetLine(int x)
        {
            // Out-of-range indexes give null instead of throwing, which GetColor relies on to
            // return Color.Empty.
            if (-1 < x && x < ColorLines.Count)
                return ColorLines[x];
            else
                return null;
        }

        // 色取得
        public Color GetColor(int index, int row, bool convert = true)
        {
            ColorRowLine line = this.GetLine(index);
            if (line != null)
            {
                // convert false means row is already a stored key, such as a negative change key
                // passed straight through.
                if (convert)
                    row = _RowConvert(row);
                return line.GetColor(row);
            }

            return Color.Empty;
        }


        // 色書込
        public void SetColor(Color c, int x, int row, bool convert = true)
        {
            // x may equal Lines.Count, which appends a new line; anything beyond that, or
            // negative, throws. Lines can therefore grow only one at a time.
            if (x < 0 || Lines.Count < x)
            {
                throw new Exception();
            }

            if (x == Lines.Count)
            {
                Lines.Add(new ColorRowLine());
            }


            ColorRowLine line = Lines[x];

            if (convert)
                row = _RowConvert(row);

            // A transparent colour removes the cell, because Set drops alpha 0. Only the last line
            // is dropped when it becomes empty, so the other lines' indexes never shift and an
            // empty line in the middle stays.
            if (c.A == 0)
            {
                line.Set(row, Color.Empty);

                if (x == Lines.Count - 1 && line.Keys.Count == 0)
                {
                    Lines.RemoveAt(x);
                }
            }
            else
            {
                line.Set(row, c);
            }
        }


        /// <summary>
        /// Maps a view row to a stored key for pattern 1 or 2, and with reverse maps a stored key
        /// back. Pattern 1 is 1→3, 2→1, 3→2, so the reverse of 3 is 1; pattern 2 permutes rows 1–5.
        /// Rows outside the table, including 0 and negative change keys, pass through unchanged, as
        /// does every row under any other ViewPtn value.
        /// </summary>
        public int _RowConvert(int prime, bool reverse = false)
        {
            if (ViewPtn == 0)
            {
                return prime;
            }

            Dictionary<int, int> dic = null;

            if (ViewPtn == 1)
            {
                dic = new Dictionary<int, int>()
                {
                { 1, 3 },
                { 2, 1 },
                { 3, 2 }
                };
            }
            else if (ViewPtn == 2)
            {
                dic = new Dictionary<int, int>()
                {

                { 1, 5 },
                { 2, 3 },
                { 3, 1 },
                { 4, 2 },
                { 5, 4 },
                };
            }

            if (dic != null)
            {
                if (reverse)
                {
                    // The reverse search scans values. Each permutation holds every value once, so
                    // at most one key matches.
                    foreach (int p in dic.Keys)
                    {
                        if (dic[p] == prime)
                        {
                            return p;
                        }
                    }
                }
                else
                {
                    if (dic.ContainsKey(prime))
                    {
                        return dic[prime];
                    }
                }
            }

            return prime;
        }

        /// <summary>
        /// True only for an in-range index whose line is a BorderCRL.
        /// </summary>
        public bool IsBorder(int index)
        {
            return (-1 < index && index < ColorLines.Count &&
                ColorLines[index] is BorderCRL);
        }

        // 最大行を変更
        int max = 3;
        /// <summary>
        /// max is a floor for MaxRow and starts at 3. Raising sets it to one past the current
        /// MaxRow, and since MaxRow never returns less than max, each raise adds at least one row.
        /// Lowering subtracts one, down to 1, but MaxRow still reports at least one past the
        /// highest stored row.
        /// </summary>
        public void MaxChange(bool up)
        {
            if (up)
            {
                max = MaxRow() + 1;
            }
            else
            {
                max -= 1;
                if (max < 1)
                    max = 1;
            }
        }

        // 最大行
        public int MaxRow()
        {
            int result = 0;

            foreach (ColorRowLine line in Lines)
            {
                foreach (int row in line.Keys)
                {
                    // Keys are converted back to view rows so the count matches what is shown, and
                    // +1 turns the highest row into a row count. Under pattern 2, stored key 4
                    // maps back to view row 5, giving 6. Negative keys yield 0 or less and have no
                    // effect.
                    int rc = _RowConvert(row, true) + 1;

                    if (rc > result)
                        result = rc;
                }
            }

            return Math.Max(max, result);
        }


        public int LinesCount()
        {
            return Lines.Count;
        }

        public bool IsEmpty()
        {
            return (Lines.Count == 0);
        }
    }

    public class PalletData_ForTray : PalletData
    {
        /// <summary>
        /// The raw text lines of the append block. SecretAppend is their parsed form and is
        /// refreshed only by AppendReload.
        /// </summary>
        public string[] AppendText;
        public PalletAppendData SecretAppend;

        /// <summary>
        /// Rejoins the lines with line breaks and parses them through AppendSaveLoad.ReadAppend
        /// into a fresh object, so SecretAppend replaces the old parse. Null text clears it.
        /// </summary>
        public void AppendReload()
        {
            var input = AppendText;
            if (input == null)
            {
                SecretAppend = null;
                return;
            }

            var sb = new System.Text.StringBuilder();
            foreach (var line in input)
            {
                sb.AppendLine(line);
            }

            var sr = new System.IO.StringReader(sb.ToString());
            var result = new PalletAppendData();
            AppendSaveLoad.ReadAppend(sr, result);
            this.SecretAppend = result;
        }

        /// <summary>
        /// Wraps this palette as the sole entry of a new PalletName and attaches the parsed append
        /// data when present.
        /// </summary>
        public PalletName NameChange()
        {
            var result = new PalletName();
            result.datas.Add(this);
            if (SecretAppend != null)
            {
                result.Apnd = SecretAppend;
            }
            return result;
        }
    }

    // セーブ、ロードロジック
    public static class PalletData_SaveLoad
    {
        // ファイルに書きこめる一塊
        public static readonly string STARTWORD =
            "<PaletteData>";
        public static readonly string ENDWORD =
            "</PaletteData>";

        /// <summary>
        /// A version signature follows the start marker. Only VER3 changes how loaders read colour
        /// lines.
        /// </summary>
        public static readonly string SIGWORD_VER2 = "PLT_VER2";
        public static readonly string SIGWORD_VER3 = "PLT_VER3";

        public static readonly string LN_STARTWORD =
            "<ColorLine>";
        /// <summary>
        /// Marks a border line. Its block carries only an optional name and still closes with
        /// LN_ENDWORD.
        /// </summary>
        public static readonly string LN_EMP_STARTWORD =
            "<EmptyLine>";
        public static readonly string LN_ENDWORD =
            "</ColorLine>";

        public static readonly string GRP_STARTWORD =
            "<ColorGroup>";
        public static readonly string GRP_ENDWORD =
            "</ColorGroup>";

        // セーブ
        public static void DataSave(PalletData pd)
        {
            // Without a remembered path the user is asked for one; cancelling returns without
            // writing anything.
            string path = pd.LoadFile;
            if (path == null)
            {
                var sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.InitialDirectory = DalnoBex.SysPath.PalletFolder;
                sfd.Filter = "パレットファイル|*.itpd";
                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    path = sfd.FileName;
                }
                else
                {
                    return;
                }
            }


            // FileMode.Create truncates an existing file before the new content is written.
            using (var fs = new System.IO.FileStream(
        path,
        System.IO.FileMode.Create,
        System.IO.FileAccess.Write,
        System.IO.FileShare.ReadWrite))
            using (var sw = new System.IO.StreamWriter(fs))
            {
                DataSaveMain(sw, pd);
                // The path is remembered only after DataSaveMain returns, so later saves go to the
                // same file without asking.
                pd.LoadFile = path;
            }
        }

        public static void DataSaveMain(System.IO.StreamWriter sw, PalletData pd)
        {
            sw.WriteLine(STARTWORD);

            sw.WriteLine(SIGWORD_VER3);

            foreach (ColorRowLine line in pd.Lines)
            {
                // This is an exact type match, so BorderCRL lines are written as empty-line
                // blocks. Their colours, alpha and flag are not saved.
                if (line.GetType() == typeof(BorderCRL))
                {
                    sw.WriteLine(LN_EMP_STARTWORD);
                    if (line.Name != null)
                    {
                        sw.WriteLine("Name");
                        sw.WriteLine(line.Name);
                    }
                    sw.WriteLine(LN_ENDWORD);
                }
                else
                {
                    sw.WriteLine(LN_STARTWORD);
                    __SaveOneLine3(sw, line);
                    sw.WriteLine(LN_ENDWORD);
                }
            }

            // Groups and then append text come after all lines. The loader accepts sections in any
            // order, but lines are added in file order, which fixes their indexes.
            foreach (PalletGroup group in pd.Groups)
            {
                sw.WriteLine(GRP_STARTWORD);
                __SaveGroup(sw, group);
                sw.WriteLine(GRP_ENDWORD);
            }

            __SaveAppend(sw, pd);

            sw.WriteLine(ENDWORD);
        }

        /// <summary>
        /// Writes the older positional layout that __LoadOneLine2 reads back. Rows 0 up to the
        /// highest key are written one per line, with 'X' for a gap, followed by tagged change
        /// colours for keys -1 to -4. Keys {1, 3} produce X, colour, X, colour. Colours are written
        /// as ToArgb ints and always carry alpha 255, because the byte-triplet storage drops alpha.
        /// </summary>
        private static void __SaveOneLine(System.IO.StreamWriter sw, ColorRowLine ln)
        {
            // 行数
            int rows = 0;
            foreach (int row in ln.Keys)
            {
                rows = Math.Max(rows, row + 1);
            }

            // ノーマル
            Color c;
            for (int row = 0; row < rows; row++)
            {
                if (ln.TryGet_Color(row, out c))
                {
                    sw.WriteLine(c.ToArgb().ToString());
                }
                else
                {
                    sw.WriteLine("X");
                }
            }

            // 変化
            if (ln.TryGet_Color(-1, out c)) // A
            {
                sw.WriteLine("ChangeA");
                sw.WriteLine(c.ToArgb().ToString());
            }
            if (ln.TryGet_Color(-2, out c)) // B
            {
                sw.WriteLine("ChangeB");
                sw.WriteLine(c.ToArgb().ToString());
            }
            if (ln.TryGet_Color(-3, out c)) // C
            {
                sw.WriteLine("ChangeC");
                sw.WriteLine(c.ToArgb().ToString());
            }
            if (ln.TryGet_Color(-4, out c)) // Sticher
            {
                sw.WriteLine("ChangeS");
                sw.WriteLine(c.ToArgb().ToString());
            }

            if (ln.AlphaActive)
            {
                sw.WriteLine("AlphaChange");
                sw.WriteLine(ln.Alpha.ToString());
            }

            if (ln.Flag != 0)
            {
                sw.WriteLine("Flag");
                sw.WriteLine(ln.Flag.ToString());
            }

            // 名前
            if (ln.Name != null)
            {
                sw.WriteLine("Name");
                sw.WriteLine(ln.Name);
            }
        }

        /// <summary>
        /// Writes every key, including 0 and negative change keys, as 'key=colour', with the colour
        /// text from StringFromColor. Optional AlphaChange, Flag and Name pairs follow, each tag
        /// line preceding its value.
        /// </summary>
        private static void __SaveOneLine3(System.IO.StreamWriter sw, ColorRowLine ln)
        {
            // ノーマル
            foreach (var rt in ln.Keys)
            {
                Color c;
                if (ln.TryGet_Color(rt, out c))
                {
                    string d = DalnoBex.ColorBit.StringFromColor(c);
                    sw.WriteLine(string.Format("{0}={1}", rt, d));
                }
            }

            if (ln.AlphaActive)
            {
                sw.WriteLine("AlphaChange");
                sw.WriteLine(ln.Alpha.ToString());
            }

            if (ln.Flag != 0)
            {
                sw.WriteLine("Flag");
                sw.WriteLine(ln.Flag.ToString());
            }

            // 名前
            if (ln.Name != null)
            {
                sw.WriteLine("Name");
                sw.WriteLine(ln.Name);
            }
        }

        /// <summary>
        /// Start and Len are always written, and Name only when set. The group loaders read back
        /// the same tag/value pairs.
        /// </summary>
        private static void __SaveGroup(System.IO.StreamWriter sw, PalletGroup ln)
        {
            sw.WriteLine("Start");
            sw.WriteLine(ln.Start);

            sw.WriteLine("Len");
            sw.WriteLine(ln.Len);

            if (ln.Name != null)
            {
                sw.WriteLine("Name");
                sw.WriteLine(ln.Name);
            }
        }

        /// <summary>
        /// Only the tray variant carries append text; for plain PalletData nothing is written.
        /// </summary>
        private static void __SaveAppend(System.IO.StreamWriter sw, PalletData prime)
        {
            var pda = prime as PalletData_ForTray;
            if (pda != null)
            {
                var appendText = pda.AppendText;
                if (appendText != null)
                {
                    AppendSaveLoad.StringWrite(sw, appendText);
                }
            }
        }

        // ロード
        public static PalletData DataLoad(string path)
        {
            // A missing file yields an empty palette with LoadFile unset, so the first save
            // prompts for a path.
            if (!System.IO.File.Exists(path))
            {
                return new PalletData();
            }

            using (var fs = new System.IO.FileStream(
        path,
        System.IO.FileMode.Open,
        System.IO.FileAccess.Read,
        System.IO.FileShare.ReadWrite))
            using (var sr = new System.IO.StreamReader(fs))
            {
                PalletData pd = new PalletData();
                DataLoadMain(sr, pd, false);

                pd.LoadFile = path;
                return pd;
            }
        }

        public static void DataLoadMain(System.IO.StreamReader sr, PalletData pd, bool fromTray)
        {
            // Outside the tray path, the first line decides the format. Anything other than the
            // start marker is treated as version 1 and passed on as that parser's first token.
            // From the tray, this first line is fed straight into the loop.
            string st = sr.ReadLine();

            if(!fromTray)
            {
                if (st != STARTWORD)
                {
                    DataLoadMain_Ver1(sr, pd, st);
                    return;
                }
                else
                {
                    st = sr.ReadLine();
                }
            }

            // Defaults to version 2, so data without a signature uses the positional line reader.
            // The signature affects only line blocks that follow it.
            int version = 2;

            for (; st != null; st = sr.ReadLine())
            {
                if (st == ENDWORD)
                {
                    break;
                }
                else if (st == SIGWORD_VER2)
                {
                    continue;
                }
                else if (st == SIGWORD_VER3)
                {
                    version = 3;
                    continue;
                }
                else if (st == LN_STARTWORD || st == LN_EMP_STARTWORD)
                {
                    ColorRowLine line;

                    if(st != LN_EMP_STARTWORD)
                    {
                        switch (version)
                        {
                            case 3:
                                line = __LoadOneLine3(sr);
                                break;
                            case 2:
                            default:
                                line = __LoadOneLine2(sr);
                                break;
                        }
                    }
                    else
                    {
                        line = __LoadOneEmpty(sr);
                    }

                    // Lines are appended in file order, and the loaders shown always return a
                    // line.
                    if (line != null) pd.Lines.Add(line);
                }
                else if (st == GRP_STARTWORD)
                {
                    var group = __LoadGroup(sr);
                    pd.Groups.Add(group);
                }
                else if (st == AppendSaveLoad.STARTWORD)
                {
                    // The block is consumed from the stream in every case, but it is kept and
                    // parsed only when loading into the tray variant.
                    var lines = AppendSaveLoad.StringRead(sr);
                    var pda = pd as PalletData_ForTray;
                    if(pda != null)
                    {
                        pda.AppendText = lines;
                        pda.AppendReload();
                    }
                }
            }
            // Runs after every section is read, whether the end marker or the end of the stream
            // stopped the loop.
            pd.Groups.DoubleCheck();
        }

        /// <summary>
        /// Reads only the Name tag; other lines up to LN_ENDWORD are skipped, so a border gets no
        /// colours from this format.
        /// </summary>
        private static ColorRowLine __LoadOneEmpty(System.IO.StreamReader sr)
        {
            ColorRowLine result = new BorderCRL();
            string si = sr.ReadLine();

            while (si != null)
            {
                if (si == LN_ENDWORD)
                {
                    break;
                }
                else if (si == "Name")
                {
                    result.Name = sr.ReadLine();
                }
                si = sr.ReadLine();
            }
            return result;
        }

        private static ColorRowLine __LoadOneLine2(System.IO.StreamReader sr)
        {
            ColorRowLine ln = new ColorRowLine();

            Dictionary<string, int> dic = new Dictionary<string, int>()
            {
                { "ChangeA", -1 },
                { "ChangeB", -2 },
                { "ChangeC", -3 },
                { "ChangeS", -4 },
            };


            // The row position of the next untagged line, starting at 0.
            int row = 0;

            string si = sr.ReadLine();

            while (si != null)
            {
                if (si == LN_ENDWORD)
                {
                    break;
                }
                else if (si == "ChangeA" ||
                         si == "ChangeB" ||
                         si == "ChangeC" ||
                         si == "ChangeS")
                {
                    Color? c = ReadColor(sr.ReadLine());
                    if (c != null)
                    {
                        int i;
                        if (dic.TryGetValue(si, out i))
                        {
                            ln.Set(i, (Color)c);
                        }
                    }
                }
                else if(si == "AlphaChange")
                {
                    // An unreadable alpha becomes 255, meaning no alpha override.
                    ln.Alpha = ReadByte(sr.ReadLine());
                }
                else if (si == "Flag")
                {
                    ln.Flag = ReadByte(sr.ReadLine());
                }
                else if (si == "Name")
                {
                    ln.Name = sr.ReadLine();
                }
                else
                {
                    // Any untagged line is a positional row. row advances even when the line is
                    // not a number, such as the 'X' gap marker, which keeps later rows aligned. A
                    // parsed colour with alpha 0 is dropped by Set but still takes its row.
                    Color? c = ReadColor(si);
                    if (c != null)
                    {
                        ln.Set(row, (Color)c);
                    }
                    row++;
                }
                si = sr.ReadLine();
            }

            return ln;
        }
        private static ColorRowLine __LoadOneLine3(System.IO.StreamReader sr)
        {
            ColorRowLine ln = new ColorRowLine();

            string si = sr.ReadLine();

            while (si != null)
            {
                if (si == LN_ENDWORD)
                {
                    break;
                }
                else if (si == "AlphaChange")
                {
                    ln.Alpha = ReadByte(sr.ReadLine());
                }
                else if (si == "Flag")
                {
                    ln.Flag = ReadByte(sr.ReadLine());
                }
                else if (si == "Name")
                {
                    ln.Name = sr.ReadLine();
                }

                // There is no else before this check, so tag lines such as 'Name' also pass
                // through GetNumEqual; their value lines were already consumed above. An entry is
                // kept only when its colour is not transparent and its key lies between -4 and 11.
                int rt;
                string cl;
                if (DalnoBex.RgxReadP.GetNumEqual(si, out rt, out cl))
                {
                    Color c = DalnoBex.ColorBit.StringToColor(cl);
                    if (c.A != 0 && PalletRow.CheckSetRange(rt))
                    {
                        ln.Set(rt, c);
                    }
                }

                si = sr.ReadLine();
            }

            return ln;
        }

        private static PalletGroup __LoadGroup(System.IO.StreamReader sr)
        {
            // Start and Len default to 0 and stay there when their value line is missing or not a
            // short. The value line is consumed either way.
            PalletGroup result = new PalletGroup(0, 0);

            string si = sr.ReadLine();

            while (si != null)
            {
                if (si == GRP_ENDWORD)
                {
                    break;
                }
                else if (si == "Name")
                {
                    result.Name = sr.ReadLine();
                }
                else if (si == "Start")
                {
                    try
                    {
                        result.Start = short.Parse(sr.ReadLine());
                    }
                    catch
                    {

                    }
                }
                else if (si == "Len")
                {
                    try
                    {
                        result.Len = short.Parse(sr.ReadLine());
                    }
                    catch
                    {

                    }
                }

                si = sr.ReadLine();
            }

            return result;
        }

        /// <summary>
        /// 色文字列をColorに変換する
        /// </summary>
        private static Color? ReadColor(string st)
        {
            try
            {
                // Parses a signed ARGB int, so the top byte becomes alpha. Unparseable text such
                // as 'X', or null at the end of the stream, yields null.
                int i = int.Parse(st);
                return Color.FromArgb(i);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Any parse failure, including null at the end of the stream, gives 255.
        /// </summary>
        private static byte ReadByte(string st)
        {
            try
            {
                return byte.Parse(st);
            }
            catch
            {
                return 255;
            }
        }

        /// <summary>
        /// Version-1 data has no outer marker, and st holds the current token. The section readers
        /// read ahead and return the token that ended them through ref, so this loop examines it
        /// next without reading again. Lines outside any section are skipped, and either closing
        /// marker or the end of the stream stops the loop.
        /// </summary>
        public static void DataLoadMain_Ver1(System.IO.StreamReader sr, PalletData pd, string st)
        {
            while (st != null)
            {
                if (st == "line" || st == "empty")
                {
                    ColorRowLine line = __LoadOneLine1(sr, ref st);
                    pd.Lines.Add(line);
                }
                else if (st == "group")
                {
                    PalletGroup group = __LoadGroup1(sr, ref st);
                    pd.Groups.Add(group);
                }
                else if (st == "</PalletData>" || st == ENDWORD)
                {
                    break;
                }
                else
                {
                    st = sr.ReadLine();
                }
            }

            pd.Groups.DoubleCheck();
        }

        private static ColorRowLine __LoadOneLine1(System.IO.StreamReader sr, ref string lastWord)
        {
            ColorRowLine ln = new ColorRowLine();
            // 'empty' yields a BorderCRL, but its body is parsed like any line. It can therefore
            // still hold colours, which only GetColor hides.
            if (lastWord == "empty")
            {
                ln = new BorderCRL();
            }

            int row = 0;

            string si = null;

            si = sr.ReadLine();

            while (si != null)
            {
                // Stops at the next section keyword or closing marker without consuming it; the
                // caller gets that token back through lastWord.
                if (si == "line" ||
                    si == "empty" ||
                    si == "group" ||
                    si == ENDWORD ||
                    si == "</PalletData>")
                {
                    break;
                }
                else if (si == "ChangeA" ||
                    si == "ChangeB" ||
                    si == "ChangeC" ||
                    si == "ChangeS")
                {
                    Color? c = ReadColor(sr.ReadLine());
                    if (c != null)
                    {
                        int rt;
                        var dic = new Dictionary<string, int>()
{
{ "ChangeA", -1 },
{ "ChangeB", -2 },
{ "ChangeC", -3 },
{ "ChangeS", -4 },
};

                        if (dic.TryGetValue(si, out rt))
                        {
                            ln.Set(rt, (Color)c);
                        }
                    }
                }
                else if (si == "AlphaChange")
                {
                    ln.Alpha = ReadByte(sr.ReadLine());
                }
                else if (si == "Flag")
                {
                    ln.Flag = ReadByte(sr.ReadLine());
                }
                else if (si == "Name")
                {
                    ln.Name = sr.ReadLine();
                }
                else if (si == "CheekOK")
                {
                    // Version 1 also accepts a bare CheekOK line, which sets flag bit 0 and has no
                    // value line.
                    ln.CheekOK = true;
                }
                else
                {
                    // Positional rows work as in version 2: every untagged line advances row.
                    Color? c = ReadColor(si);
                    if (c != null)
                    {
                        ln.Set(row, (Color)c);
                    }
                    row++;
                }
                si = sr.ReadLine();
            }

            lastWord = si;

            return ln;
        }
        /// <summary>
        /// Ends at another group keyword or a closing marker and hands it back through lastWord.
        /// Start and Len stay 0 when unreadable.
        /// </summary>
        private static PalletGroup __LoadGroup1(System.IO.StreamReader sr, ref string lastWord)
        {
            PalletGroup result = new PalletGroup(0, 0);

            string si = null;

            si = sr.ReadLine();

            while (si != null)
            {
                if (si == "group" ||
                    si == ENDWORD ||
                    si == "</PalletData>")
                {
                    break;
                }
                else if (si == "Name")
                {
                    result.Name = sr.ReadLine();
                }
                else if (si == "Start")
                {
                    try
                    {
                        result.Start = short.Parse(sr.ReadLine());
                    }
                    catch
                    {

                    }
                }
                else if (si == "Len")
                {
                    try
                    {
                        result.Len = short.Parse(sr.ReadLine());
                    }
                    catch
                    {

                    }
                }

                si = sr.ReadLine();
            }
            lastWord = si;

            return result;
        }
    }
}

/*
 * PalletAppendData holds a palette's appended data: a stack of ApDataPrime entries plus
 * single-colour overrides keyed by name, kept apart for line and base. AppendDefault supplies
 * fixed BoostData and ChangeColorData presets under reserved names, which lookups check before the
 * stack, and parses border names. AppendSaveLoad reads the .itpa text format. Each non-blank line
 * is offered to three handlers in turn. Keyword lines consume the line that follows them, and tag
 * lines build entries through AppendWord that read up to their own end tags. NameMemory bundles a
 * PalletName with colour-table, mapping and mask data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ImageCD.PalletData.ApData;

namespace ImageCD.PalletData
{
    /// <summary>
    /// パレットに付随する追加データ
    /// 
    /// pname => パレット名
    /// same => パレット設定
    /// itpd => パレット詳細データ
    /// 　　マージされると行き場が無くなるためname型で運用する
    /// itpa => 追記データ
    /// </summary>
    public class PalletAppendData
    {
        /// <summary>
        /// パレットファイルに付随する追加要素
        /// </summary>
        public List<ApDataPrime> Stack { get; }
            = new List<ApDataPrime>();
        /// <summary>
        /// 個別に持たせる色データ
        /// </summary>
        Dictionary<string , int> ocDicLine = new Dictionary<string, int>();
        /// <summary>
        /// Name to colour int for base colours; SetOneColor overwrites an existing name.
        /// </summary>
        Dictionary<string , int> ocDicBase = new Dictionary<string, int>();
        public string DefaultFlag;

        /// <summary>
        /// Every new instance already holds a default CheekData filed as "chk" and an
        /// EraseColorData with PalletTarget set, filed as "ers".
        /// </summary>
        public PalletAppendData()
        {
            DefaultDataSet();
        }
        void DefaultDataSet()
        {
            CheekData.Default().AddStack(this);
            new EraseColorData(true).AddStack(this);
        }
        void DefaultDataSet_UnUse()
        {
            new ChangeColorData(true, 0).AddStack(this , "chng");
            new ChangeColorData(true, 1).AddStack(this , "chngA");
            new ChangeColorData(true, 2).AddStack(this , "chngB");
            new ChangeColorData(true, 3).AddStack(this , "chngC");
            new ChangeColorData(true, 4).AddStack(this, "bbsts");
            new ChangeColorData(false, 1).AddStack(this , "cchngA");
            new ChangeColorData(false, 2).AddStack(this , "cchngB");
            new ChangeColorData(false, 3).AddStack(this , "cchngC");
            new ChangeColorData(false, 4).AddStack(this,"cbsts");
            new BoostData(false , false).AddStack(this, "bbst");
            new BoostData(true, false).AddStack(this, "cbst");
            new BoostData(false, true).AddStack(this, "bbstl");
            new BoostData(true, true).AddStack(this, "cbstl");
            new BoostData(false, false,true).AddStack(this, "bbstd");
            new BoostData(true, false,true).AddStack(this, "cbstd");
        }

        public bool CheckGetOne(string name , Type t)
        {
            return TryGetOne(name, t) != null;
        }
        /// <summary>
        /// For the Boost and ChangeColor types, a reserved preset name wins over any stack entry of
        /// the same name, and the same static preset object is returned to every palette. Otherwise
        /// the first stack entry whose Name and exact runtime type match is returned, or null.
        /// </summary>
        public ApDataPrime TryGetOne(string name , Type t)
        {
            if(t == AppendDefault.TypeB && AppendDefault.TryGetBoost(name, out var boost))
            {
                return boost;
            }
            if(t == AppendDefault.TypeC && AppendDefault.TryGetChange(name, out var change))
            {
                return change;
            }
            foreach(var c in this.Stack)
            {
                if (c.NameCheck(name) && c.GetType() == t) return c;
            }
            return null;
        }
        /// <summary>
        /// 同じ文字列上なら拾える全部
        /// </summary>
        public List<ApDataPrime> Multi(string name)
        {
            var list = new List<ApDataPrime>();
            if(AppendDefault.TryGetBoost(name,out var boost))
            {
                list.Add(boost);
            }
            if(AppendDefault.TryGetChange(name,out var change))
            {
                list.Add(change);
            }
            foreach (var c in this.Stack) if(c.NameCheck(name)) { list.Add(c); }
            return list;
        }
        public CheekData CheekDefaultData
        {
            get
            {
                // When the stack holds no "chk" CheekData, a fresh default is returned that is not
                // on the stack, so changes made to it are not kept.
                if (TryGetOne("chk", typeof(CheekData)) is not CheekData cd)
                {
                    return CheekData.Default();
                }
                return cd;
            }
        }
        public void SetOneColor(bool isLine, string name , int c)
        {
            var dic = (isLine) ? ocDicLine : ocDicBase;
            dic[name] = c;
        }
        public bool TryGetOneColor(string name , bool isLine, out int c)
        {
            var dic = (isLine) ? ocDicLine : ocDicBase;
            return dic.TryGetValue(name, out c);
        }
    }

    public static class AppendDefault
    {
        /// <summary>
        /// Shared by all palettes; the two flags differ per name.
        /// </summary>
        static Dictionary<string, BoostData> DicBoost = new()
        {
            ["bbst"] = new BoostData(false, false),
            ["cbst"] = new BoostData(true, false),
            ["bbstl"] = new BoostData(false, true),
            ["cbstl"] = new BoostData(true, true),
            ["bbstd"] = new BoostData(false, false, true),
            ["cbstd"] = new BoostData(true, false, true)
        };
        /// <summary>
        /// Row 0 to 4 presets; true or false becomes IsRewirte.
        /// </summary>
        static Dictionary<string , ChangeColorData> DicChange = new()
        {
            ["chng"] =new ChangeColorData(true, 0),
            ["chngA"] = new ChangeColorData(true, 1),
            ["chngB"] =new ChangeColorData(true, 2),
            ["chngC"] = new ChangeColorData(true, 3),
            ["bbsts"] = new ChangeColorData(true, 4),
            ["cchngA"] = new ChangeColorData(false, 1),
            ["cchngB"] =new ChangeColorData(false, 2),
            ["cchngC"] = new ChangeColorData(false, 3),
            ["cbsts"] =new ChangeColorData(false, 4),
        };
        public static bool CheckStraight(string name) => name == "strght";
        /// <summary>
        /// Returns true for every name that starts with "brdr", with r = 0 when the suffix is not
        /// recognised; only names without that prefix return false. For example, "brdrB" gives 2,
        /// "brdr3L" gives PalletRow.GetNum(true, 3) and "brdrX" gives 0 with true.
        /// </summary>
        public static bool OneBorderRgx(string name, out int r)
        {
            var mt = System.Text.RegularExpressions.Regex.Match(name, "^brdr(.*?)$");
            if (mt.Success)
            {
                var key = mt.Groups[1].Value;
                if (key.Length == 1)
                {
                    // "0" and "C" both map to 1.
                    if (key == "0") { r = 1; return true; }
                    if (key == "C") { r = 1; return true; }
                    if (key == "B") { r = 2; return true; }
                    if (key == "R") { r = 3; return true; }
                    if (key == "P") { r = 4; return true; }
                    if (key == "Y") { r = 5; return true; }
                }
                else if (key.Length == 2)
                {
                    // Two characters: a digit 1–9 then S or L. L passes true to GetNum.
                    var mt2 = System.Text.RegularExpressions.Regex.Match(key, "^([1-9])([SL])$");
                    if (mt2.Success
                        && int.TryParse(mt2.Groups[1].Value, out var num))
                    {
                        var bSl = mt2.Groups[2].Value == "L";
                        r = PalletRow.GetNum(bSl, num);
                        return true;
                    }
                }
                r = 0;
                return true;
            }
            r = 0;
            return false;
        }
        public static bool TryGetBoost(string name, out BoostData cd) => DicBoost.TryGetValue(name, out cd);
        public static readonly Type TypeB = typeof(BoostData);
        public static bool TryGetChange(string name, out ChangeColorData cd) => DicChange.TryGetValue(name, out cd);
        public static readonly Type TypeC = typeof(ChangeColorData);
    }

    /// <summary>
    /// .itpa形式の書き出し
    /// </summary>
    public static class AppendSaveLoad
    {
        public static readonly string STARTWORD = "<PaletteAppend>";
        public static readonly string ENDWORD = "</PaletteAppend>";
        /// <summary>
        /// Reads from the current position up to, not including, an exact ENDWORD line or the end
        /// of the stream. A STARTWORD line is not skipped.
        /// </summary>
        public static string[] StringRead(StreamReader sr)
        {
            List<string> sts = new List<string>();
            for (var st = sr.ReadLine(); st != null; st = sr.ReadLine())
            {
                if(st == ENDWORD) break;
                sts.Add(st);
            }
            return sts.ToArray();
        }
        /// <summary>
        /// Wraps the lines in STARTWORD and ENDWORD, which StringRead relies on.
        /// </summary>
        public static void StringWrite(StreamWriter sw, string[] sts)
        {
            sw.WriteLine(STARTWORD);
            foreach(var i in sts) sw.WriteLine(i);
            sw.WriteLine(ENDWORD);
        }
        public static void ReadAppend(string path, PalletAppendData data)
        {
            // A missing file leaves data unchanged without any message. FileShare.ReadWrite lets
            // the file open while another process has it open for writing.
            if (!File.Exists(path)) return;
            using (var sr = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                ReadAppend(sr, data);
            }
        }
        /// <summary>
        /// 今までの奴らの全読み込み
        /// </summary>
        public static void ReadAppend(TextReader sr, PalletAppendData data)
        {
            var st = sr.ReadLine();
            while (st != null)
            {
                if (st.Length != 0)
                {
                    if (st == ENDWORD) break;
                    _App1(st, sr, data);
                    _App2(st, sr, data);
                    _AppD(st, sr, data);
                }
                st = sr.ReadLine();
            }
        }
        /// <summary>
        /// ポイント単体付与
        /// </summary>
        static void _App1(string st, TextReader sr, PalletAppendData data)
        {
            // The next line is stored as it is, including null at the end of the stream.
            if (st == "DefaultFlag")
            {
                data.DefaultFlag = sr.ReadLine();
            }
            if (st == "CheekOld")
            {
                data.CheekDefaultData.ToOld();
            }
            // The && short-circuit reads the next line only for this keyword. That line is
            // consumed even when it is not a byte from 0 to 255, and then nothing is set.
            if (st == "CheekBaseAlpha" && byte.TryParse(sr.ReadLine(), out var cheekBase))
            {
                data.CheekDefaultData.BaseAlphaPer = cheekBase;
            }
            // Both spellings set the pattern alpha from the next line.
            if (st == "CheekPatternAlpha" || st == "CheekPtrnAlpha")
            {
                if (byte.TryParse(sr.ReadLine(), out var cheekPtn))
                {
                    data.CheekDefaultData.PtnAlphaPer = cheekPtn;
                }
            }
        }
        /// <summary>
        /// 厳密チェック付与
        /// </summary>
        static void _App2(string st, TextReader sr, PalletAppendData data)
        {
            if (st == "OneColorLine")
            {
                // The following line holds a name and a colour; see OneColorAction.
                OneColorAction(sr.ReadLine(), (n, c) => data.SetOneColor(true, n, c));
            }
            if (st == "OneColorBase")
            {
                OneColorAction(sr.ReadLine(), (n, c) => data.SetOneColor(false, n, c));
            }
        }
        /// <summary>
        /// ハイブリッド受信
        /// </summary>
        static void _AppD(string st, TextReader sr, PalletAppendData data)
        {
            DalnoBex.MyMatchA.TagAction(st, (word) =>
            {
                ApDataPrime app = AppendWord.TryFactory(word);
                if (app != null)
                {
                    app.DataReadBase(sr);
                    // Filter blocks are filed as ConvertLineData and Hybrid blocks as their
                    // separate parts. Every other type is filed as itself, with the default names
                    // for unnamed Cheek and EraseColor entries.
                    if(app is FilterLineData filt)
                    {
                        filt.AddStackFilt(data);
                    }
                    else if(app is HybridCloudData hyp)
                    {
                        hyp.AddStackHy(data);
                    }
                    else
                    {
                        app.AddStack(data);
                    }
                }
            });
        }
        static void OneColorAction(string st, Action<string, int> action)
        {
            // Splits the line into a success flag, a name and the remaining text. A colour with
            // alpha 0 is not stored.
            var (b, n, rem) = DalnoBex.RgxReadP.GetDouble(st);
            if (b)
            {
                var c = DalnoBex.ColorBit.StringToColor(rem);
                if (c.A == 0) return;
                int colorNum = DalnoBex.ColorBit.ToColorInt(c);
                action(n, colorNum);
            }
        }
    }

    /// <summary>
    /// 改ざんなどが発生しないかメモリ一致をしてみる処理
    /// </summary>
    public class NameMemory
    {
        public PalletName NData { get; set; }

        public NameMemory(PalletName n)
        {
            // A null palette is rejected at construction, so NData starts non-null.
            if (n == null) throw new Exception();
            NData = n;
        }
        /// <summary>
        /// パレットを固定保存し色番号置き換えとマスクで運用
        /// </summary>
        public ColorTable MyTable { get; set; }
        public Dictionary<int , int> Reacter { get; set; }
        public List<GeneralR.ICipe> Masks { get; set; }
    }
}

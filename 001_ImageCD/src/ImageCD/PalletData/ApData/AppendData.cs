/*
 * Turns tagged text blocks of appended palette data into ApDataPrime objects and files them into a
 * PalletAppendData stack. AppendWord maps a tag word to a factory, and TypeDic maps each produced
 * type back to a tag word so that DataReadBase can recognise the closing tag. DataReadBase
 * consumes lines from a shared reader until that end tag. It handles Name and conversion lines
 * itself and passes every other non-blank line to the subclass's EachRead. AddStack then replaces
 * any entry with the same Name and type. HybridCloudData reads nested tags and files each part
 * under its own name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;

namespace ImageCD.PalletData.ApData
{
    /// <summary>
    /// 開始タグ構造から　parserが判定
    /// </summary>
    public static class AppendWord
    {
        /// <summary>
        /// Each call builds a new instance from the factory, so callers never share one. A word
        /// that is not a key, matched with the dictionary's default case-sensitive comparison,
        /// gives null.
        /// </summary>
        public static ApDataPrime TryFactory(string word)
        {
            if (!FactoryDic.TryGetValue(word, out var func))
            {
                return null;
            }
            return func();
        }

        /// <summary>
        /// Cache behind TypeDic, filled on first use.
        /// </summary>
        static Dictionary<Type, string> typeDic;
        /// <summary>
        /// Built once by running every factory and keeping, for each resulting runtime type, the
        /// first key met while enumerating. For example, ChangeColorData is made by both
        /// "ChangeColor" and "ChangeColorCloud", but only one of these names is stored for it.
        /// </summary>
        public static Dictionary<Type, string> TypeDic
        {
            get
            {
                if(typeDic == null)
                {
                    var dic = new Dictionary<Type, string>();
                    foreach (var c in FactoryDic.Keys)
                    {
                        var cc = TryFactory(c);
                        if (cc != null)
                        {
                            Type type = cc.GetType();
                            if (!dic.ContainsKey(type))
                            {
                                dic[type] = c;
                            }
                        }
                    }
                    typeDic = dic;
                }
                return typeDic;
            }
        }
        /// <summary>
        /// A second tag name per type, checked next to TypeDic in DataReadBase, so a block of one
        /// of these three types ends at either spelling of its end tag.
        /// </summary>
        public static Dictionary<Type, string> TypeDicOld = new()
        {
            [typeof(CheekData)] = "CheekData",
            [typeof(BoostData)] = "BoostData",
            [typeof(ChangeColorData)] = "ChangeColorCloud",
        };
        /// <summary>
        /// Keys are the words inside start tags. "Cheek" builds through CheekData.Default() while
        /// "CheekData" uses the plain constructor, so the two spellings may start from different
        /// values. BoostData and ChangeColorData are each reachable by two keys.
        /// </summary>
        static Dictionary<string, Func<ApDataPrime>> FactoryDic = new()
        {
            ["Cheek"] = () => CheekData.Default(),
            ["Boost"] = () => new BoostData(),
            ["EraseLine"] = () => new EraseLineData(),
            ["EraseColor"] = () => new EraseColorData(),
            ["ChangeLine"] = () => new ChangeLineData(),
            ["ChangeColor"] = () => new ChangeColorData(),
            ["ConvertLine"] = () => new ConvertLineData(),
            ["LineFilter"] = () => new FilterLineData(),
            ["Hybrid"] = () => new HybridCloudData(),
            ["ConvTestData"] = () => new ConvTestData(),
            //以下同関数過去バージョン
            ["CheekData"] = ()=>new CheekData(),
            ["BoostData"] = ()=> new BoostData(),
            ["ChangeColorCloud"] = ()=> new ChangeColorData()
        };
    }

    /// <summary>
    /// 追加データセットクラスを継承
    /// </summary>
    public abstract class ApDataPrime
    {
        /// <summary>
        /// Set by a "Name = ..." line or by AddStack. It is the key AddStack uses to replace
        /// entries and that NameCheck compares with ==.
        /// </summary>
        protected string Name { get; set; }
        public bool NameCheck(string name) => Name == name;
        /// <summary>
        /// Set only by TryGetConv from "Curve" or "Ratio" lines; it stays null when no such line
        /// was read.
        /// </summary>
        DalnoBex.ConvData myconv { get;set; }
        /// <summary>
        /// When no conversion was read, a new EmptyConv is returned on each call.
        /// </summary>
        public DalnoBex.ConvData GetConv() => myconv ?? (new DalnoBex.EmptyConv());

        /// <summary>
        /// Expects the start tag to be already consumed and reads until its own end tag or the end
        /// of the stream. It advances the caller's reader, so the caller continues from the line
        /// after the end tag. When the type is missing from either table, the tag name "Unknown" is
        /// used for that check.
        /// </summary>
        public void DataReadBase(TextReader sr)
        {
            var type = AppendWord.TypeDic.TryGetValue(GetType(), out var key) ? key : "Unknown";
            var typeOld = AppendWord.TypeDicOld.TryGetValue(GetType(), out var keyOld) ? keyOld : "Unknown";

            var st = sr.ReadLine();
            while (st != null)
            {
                if(st.Length != 0)
                {
                    // End tags are tested before any content handling, so a closing line never
                    // reaches EachRead.
                    if (DalnoBex.MyMatchB.CheckEndTag(st, type)) break;
                    if (DalnoBex.MyMatchB.CheckEndTag(st, typeOld)) break;
                    // Short-circuit order: a Name line is never tried as a conversion, and only
                    // lines claimed by neither helper reach EachRead.
                    if (!TryGetName(st) && !TryGetConv(st))
                    {
                        EachRead(st, sr);
                    }
                }
                st = sr.ReadLine();
            }
        }
        /// <summary>
        /// 各個データ読み出しへ移行
        /// </summary>
        protected virtual void EachRead(string st, TextReader sr) { }

        /// <summary>
        /// Name読み出し   
        /// </summary>
        protected bool TryGetName(string st)
        {
            // Allows whitespace around "Name" and "=" and trims trailing whitespace from the
            // value: "  Name = chk  " sets Name to "chk". "Name=" with nothing after it does not
            // match and falls through.
            System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex("^[\\s]*Name[\\s]*=[\\s]*(.+?)[\\s]*$");
            if (rgx.IsMatch(st))
            {
                var mt = rgx.Match(st);
                if (mt.Success)
                {
                    Name = mt.Groups[1].Value;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// conv読み出し   
        /// </summary>
        protected bool TryGetConv(string st)
        {
            // Only these two left-hand words are handed to curveAction. The return value at the
            // end decides whether the line counts as consumed.
            string[] words = new string[] { "Curve", "Ratio" };

            void curveAction(string left, string code)
            {
                if (left == "Curve")
                {
                    var scc = new DalnoBex.SineCurver();
                    // The pattern is set before use, so a "B" curve always uses the Normal shape.
                    scc.MyPtn = DalnoBex.SineCurver.ConvPtn.Normal;
                    // 連続移動の中間値を取る
                    if (code == "A")
                    {
                        // Curve A: a fixed ratio of 0.5. Any code other than A or B leaves the
                        // current conversion unchanged.
                        myconv = new DalnoBex.RatioConv(0.5f);
                    }
                    // -cosで加速減速運動
                    if (code == "B")
                    {
                        myconv = new DalnoBex.SineConv(scc);
                    }
                }
                else if (left == "Ratio")
                {
                    // Parsed with the current culture. A value that does not parse keeps the
                    // previous conversion.
                    if (float.TryParse(code, out var num))
                    {
                        myconv = new DalnoBex.RatioConv(num);
                    }
                }
            }
            return DalnoBex.MyMatchA.WordEqualMultiAction(st, words, curveAction);
        }

        /// <summary>
        /// データを スタック に追加する
        /// </summary>
        public void AddStack(PalletAppendData apnd, string name)
        {
            Name = name;
            AddStack(apnd);
        }
        /// <summary>
        /// An unnamed CheekData is filed as "chk" and an unnamed EraseColorData as "ers". Other
        /// types keep their null Name and go through the IsNothing test.
        /// </summary>
        public void AddStack(PalletAppendData apnd)
        {
            if (Name == null)
            {
                if (this is CheekData) Name = "chk";
                if (this is EraseColorData) Name = "ers";
            }
            if (DalnoBex.Extend_None.IsNothing(Name)) return;

            var list = apnd.Stack;
            // listの中でnameが等しいdataというかprimeを削除
            list.RemoveAll(ap => ap.Name == this.Name && ap.GetType() == this.GetType());
            list.Add(this);
        }
    }

    /// <summary>
    /// 一定の色を潰して違う色にしちゃう君
    /// カラーナンバーが基底クラス
    /// </summary>
    public class ChangeLineData : ApDataPrime
    {
        /// <summary>
        /// null検査はせず
        /// </summary>
        public Dictionary<string , byte[]> GetDic()
        {
            // Returns the live dictionary, not a copy.
            return myDic;
        }
        /// <summary>
        /// Keyed by the target string from the line, with byte data of the replacement colour; a
        /// later line for the same target overwrites.
        /// </summary>
        Dictionary<string , byte[]> myDic = new();

        protected override void EachRead(string st, TextReader sr)
        {
            DalnoBex.MyMatchA.DoubleAction(st, SetColor);
        }
        void SetColor(string target, string cString)
        {
            if (target == null || cString == null) return;
            Color color = DalnoBex.ColorBit.StringToColor(cString);
            // Colours with alpha 0 are not stored.
            if (color.A == 0) return;

            _ = DalnoBex.ColorBit.ToColorInt(color);
            byte[] bytes = DalnoBex.ColorBit.ColorToByte(color);

            myDic[target] = bytes;
        }
    }

    /// <summary>
    /// 一定の色をひとまとめにしちゃう君
    /// </summary>
    public class EraseLineData : ApDataPrime
    {
        bool isAll { get; set; }
        /// <summary>
        /// True for every name once AllLineErase was read.
        /// </summary>
        public bool IsTarget(string name) => myDic.Contains(name) || isAll;

        protected override void EachRead(string st, TextReader sr)
        {
            // Must match the whole line exactly, with no surrounding spaces.
            if (st == "AllLineErase")
            {
                isAll = true;
                return;
            }
            // The "Target" form is tried first; otherwise the right-hand side is taken. The set
            // ignores duplicates.
            if (!DalnoBex.MyMatchA.WordEqualAction(st, "Target", (n) => myDic.Add(n)))
            {
                DalnoBex.MyMatchA.RightAction(st, (n) => myDic.Add(n));
            }
        }
        HashSet<string> myDic { get; } = new HashSet<string>();
    }

    /// <summary>
    /// 一定の色をひとまとめにしちゃう君
    /// </summary>
    public class EraseColorData : ApDataPrime
    {
        /// <summary>
        /// null検査はせず
        /// </summary>
        public HashSet<int> GetDic() => myDic;
        /// <summary>
        /// パレットやパレット付属の消しゴム
        /// </summary>
        public bool PalletTarget { get; private set; }
        public bool AllErase { get; private set; }
        /// <summary>
        /// Colours stored as the ints from ToColorInt, compared against that same encoding.
        /// </summary>
        HashSet<int> myDic = new();

        public EraseColorData() { }
        /// <summary>
        /// PalletAppendData files one of these with true as its default "ers" entry.
        /// </summary>
        public EraseColorData(bool b)
        {
            PalletTarget = b;
        }

        protected override void EachRead(string st, TextReader sr)
        {
            if(st == "PaletteErase")
            {
                PalletTarget = true;
                return;
            }
            if (st == "AllErase")
            {
                AllErase = true;
                return;
            }
            // Right-hand form first, "Target" form only when that fails, which is the reverse of
            // EraseLineData's order.
            if (!DalnoBex.MyMatchA.RightAction(st, SetMethod))
            {
                DalnoBex.MyMatchA.WordEqualAction(st, "Target", SetMethod);
            }
        }
        void SetMethod(string s)
        {
            Color c = DalnoBex.ColorBit.StringToColor(s);
            // Alpha-0 colours are skipped.
            if (c.A == 0) return;
            int num = DalnoBex.ColorBit.ToColorInt(c);
            myDic.Add(num);
        }
    }

    /// <summary>
    /// 指定のカラーから指定を×××に色違えさせるだけの奴
    /// コンポジですが上書きするやつ
    /// </summary>
    public class ChangeColorData : ApDataPrime
    {
        /// <summary>
        /// Bが書き込めるかどうか
        /// </summary>
        public bool IsRewirte { get; private set; }
        /// <summary>
        /// 対象が1-4のどれか
        /// </summary>
        public bool RowUse { get; private set; }
        /// <summary>
        /// Defaults to 0 and changes only to a number that PalletRow.CheckChangeRange accepts.
        /// </summary>
        public int Row { get; private set; }

        /// <summary>
        /// null検査はせず
        /// </summary>
        public Dictionary<int, int> GetDic() => myDic;
        /// <summary>
        /// Source colour int to replacement colour int; a later line with the same source wins.
        /// </summary>
        Dictionary<int, int> myDic = new Dictionary<int, int>();

        public ChangeColorData() { }

        /// <summary>
        /// Used for the fixed preset entries in AppendDefault.
        /// </summary>
        public ChangeColorData(bool r, int row)
        {
            IsRewirte = r;
            Row = row;
            RowUse = true;
        }

        protected override void EachRead(string st, TextReader sr)
        {
            if (!DalnoBex.MyMatchA.DoubleAction(st, SetColor))
            {
                DalnoBex.MyMatchA.WordEqualAction(st, "Row", (right) =>
                {
                    // RowUse becomes true for any Row line, even when the number fails to parse or
                    // is out of range; Row then keeps its previous value.
                    RowUse = true;
                    if(int.TryParse(right, out var i))
                    {
                        if (PalletRow.CheckChangeRange(i))
                        {
                            Row = i;
                        }
                    }
                });
            }
        }
        /// <summary>
        /// 単色に置き換えるパターン
        /// </summary>
        void SetColor(string c1, string c2)
        {
            if (c1 == null || c2 == null) return;
            Color col1 = DalnoBex.ColorBit.StringToColor(c1);
            Color col2 = DalnoBex.ColorBit.StringToColor(c2);
            // Both colours must have nonzero alpha or the pair is dropped.
            if (col1.A == 0 || col2.A == 0) return;

            int co1 = DalnoBex.ColorBit.ToColorInt(col1);
            int co2 = DalnoBex.ColorBit.ToColorInt(col2);

            myDic[co1] = co2;
        }
    }

    /// <summary>
    /// Groups several kinds of data under one name. Each nested block is read by its own object and
    /// later filed separately.
    /// </summary>
    public class HybridCloudData : ApDataPrime
    {
        public EraseLineData EraseLine { get; set; }
        public EraseColorData EraseColor { get; set; }
        public ChangeLineData ChangeLine { get; set; }
        public ChangeColorData ChangeCloud { get; set; }
        public BoostData Boost { get; set; }

        protected override void EachRead(string st, TextReader sr)
        {
            // A nested start tag makes a fresh object that reads from the same reader up to its
            // own end tag, after which this block's reading resumes. If a type appears twice, the
            // last one is kept. Nested types without a property here are read and then discarded.
            DalnoBex.MyMatchA.TagAction(st, (word) =>
            {
                ApDataPrime app = AppendWord.TryFactory(word);
                if (app != null)
                {
                    app.DataReadBase(sr);
                    if (app is BoostData boost)
                    {
                        Boost = boost;
                    }
                    if (app is EraseLineData eld)
                    {
                        EraseLine = eld;
                    }
                    if (app is EraseColorData cld)
                    {
                        EraseColor = cld;
                    }
                    if (app is ChangeLineData chg)
                    {
                        ChangeLine = chg;
                    }
                    if (app is ChangeColorData cg)
                    {
                        ChangeCloud = cg;
                    }
                }
            });
        }

        /// <summary>
        /// Nothing is filed when this block has no name. Each part present is filed under this
        /// block's name, replacing any name it read itself and any stack entry of the same type and
        /// name.
        /// </summary>
        public void AddStackHy(PalletAppendData apnd)
        {
            if (DalnoBex.Extend_None.IsNothing(Name)) return;

            var name = Name;
            void setting(ApDataPrime ap)
            {
                if (ap != null)
                {
                    ap.AddStack(apnd, name);
                }
            }

            setting(Boost);
            setting(EraseLine);
            setting(EraseColor);
            setting(ChangeLine);
            setting(ChangeCloud);
        }
    }

    /// <summary>
    /// 指定の色→最終的に全部黒ね
    /// </summary>
    public class ConvertLineData : ApDataPrime
    {
        /// <summary>
        /// 代入が無い場合は黒区塗りつぶしにする
        /// </summary>
        public bool DefaultBlock { get; set; }

        /// <summary>
        /// null検査はせず
        /// </summary>
        public Dictionary<int , byte[]> GetDic() => myDic;
        /// <summary>
        /// Source colour int to target bytes; an empty array records a target whose alpha was 0.
        /// </summary>
        Dictionary<int , byte[]> myDic = new();

        protected override void EachRead(string st, TextReader sr)
        {
            // Either spelling switches DefaultBlock on; the line is not parsed further.
            if(st == "BlockBase" || st == "BB")
            {
                DefaultBlock = true;
                return;
            }

            if(DalnoBex.MyMatchB.GetDouble(st, out var st1 , out var st2, false, true))
            {
                SetColorAssign(st1 , st2);
            }
        }

        /// <summary>
        /// 基本変換セットに代入
        /// </summary>
        void SetColorAssign(string c1 , string c2)
        {
            Color col1 = DalnoBex.ColorBit.StringToColor(c1);
            Color col2 = DalnoBex.ColorBit.StringToColor(c2);
            // A source colour with alpha 0 drops the pair, while a target with alpha 0 is kept as
            // an empty byte array. For example, a pair with a transparent target stores new
            // byte[0] under the source colour's int.
            if (col1.A == 0) return;

            if(col2.A == 0)
            {
                int num1 = DalnoBex.ColorBit.ToColorInt(col1);
                myDic[num1] = new byte[0];
            }
            else
            {
                int num1 = DalnoBex.ColorBit.ToColorInt(col1);
                byte[] by = DalnoBex.ColorBit.ColorToByte(col2);

                myDic[num1] = by;
            }
        }
        public void SetName(string n)
        {
            this.Name = n;
        }
        /// <summary>
        /// Stores the given reference, so this object and the caller share one dictionary.
        /// </summary>
        public void SetDic(Dictionary<int, byte[]> d)
        {
            this.myDic = d;
        }
    }

    /// <summary>
    /// 指定の色→最終的に全部黒ね
    /// </summary>
    public class FilterLineData : ApDataPrime
    {
        /// <summary>
        /// Files a ConvertLineData rather than this object: same Name, the same dictionary
        /// reference and DefaultBlock forced on. Later changes to this filter's map are therefore
        /// seen by the filed entry.
        /// </summary>
        public void AddStackFilt(PalletAppendData apnd)
        {
            var conv = new ConvertLineData();
            conv.SetName(Name);
            conv.SetDic(myDic);
            conv.DefaultBlock = true;
            conv.AddStack(apnd);
        }

        protected override void EachRead(string st, TextReader sr)
        {
            if (DalnoBex.MyMatchB.GetDouble(st, out var st1 , out var st2, false, true))
            {
                SetColor(st1, st2);
            }
        }
        void SetColor(string c1, string c2)
        {
            if (c1 == null || c2 == null) return;
            Color col1 = DalnoBex.ColorBit.StringToColor(c1);
            Color col2 = DalnoBex.ColorBit.StringToColor(c2);
            // Same rule as ConvertLineData: a transparent source is ignored and a transparent
            // target becomes an empty byte array.
            if (col1.A == 0) return;

            int num1 = DalnoBex.ColorBit.ToColorInt(col1);
            if (col2.A == 0)
            {
                myDic[num1] = new byte[0];
            }
            else
            {
                byte[] back = DalnoBex.ColorBit.ColorToByte(col2);
                myDic[num1] = back;
            }
        }

        Dictionary<int, byte[]> myDic = new();
    }
}

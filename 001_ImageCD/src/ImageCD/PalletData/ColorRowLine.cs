/*
 * Holds one palette column as a sparse map from row key to colour, in three storage flavours:
 * B-G-R byte triplets, packed ints and whole Color values. ColorTable flattens an array of such
 * columns into one byte grid for offset-based lookup. ColorRowLine builds on the byte-triplet map
 * and adds a name, an alpha value and flag bits, while BorderCRL is a column whose GetColor
 * reports no colour. Positive keys are normal rows and keys -1 to -4 are change rows; PalletRow
 * fixes those ranges and an odd/even row ordering. A ColorTable copies keys, flags and alpha once
 * in its constructor, so build it from finished lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ImageCD.PalletData
{
    // 一行を構成する色情報の辞書　byte[3]版
    public class ColorRowLineB : Dictionary<int, byte[]>
    {
        /// <summary>
        /// A colour with alpha 0, which includes Color.Empty, deletes the row instead of being
        /// stored, so callers clear a cell by passing a transparent colour. Any other colour
        /// replaces the entry with a new array holding B, G, R, and its alpha is dropped.
        /// </summary>
        public void Set(int i, Color c)
        {
            if (c.A == 0)
            {
                if (this.ContainsKey(i)) 
                    base.Remove(i);
                return;
            }

            byte[] bytes = new byte[3]
            {
                c.B, c.G, c.R
            };

            base[i] = bytes;
        }

        // 色取得
        public bool TryGet_Color(int num, out Color result)
        {
            byte[] b;
            if(base.TryGetValue(num, out b))
            {
                // The bytes are stored B, G, R, so index 2 is red. FromArgb with three arguments
                // gives alpha 255, so a colour set half-transparent comes back opaque.
                result = Color.FromArgb(b[2], b[1], b[0]);
                return true;
            }
            else
            {
                result = Color.Empty;
                return false;
            }
        }

        // int取得
        public bool TryGet_Int(int num, out int result)
        {
            byte[] b;
            if (base.TryGetValue(num, out b))
            {
                // Red, green and blue are passed from indexes 2, 1 and 0; how they are packed is
                // left to ToColorInt.
                result = DalnoBex.ColorBit.ToColorInt(
                    b[2], b[1], b[0]);
                return true;
            }
            else
            {
                result = 0;
                return false;
            }
        }

        /// <summary>
        /// Returns the stored array itself, so writing into it changes this line's entry.
        /// </summary>
        public bool TryGet_Bytes(int num, out byte[] result)
        {
            return base.TryGetValue(num, out result);
        }
    }

    // 一行を構成する色情報の辞書　int版
    public class ColorRowLineI : Dictionary<int, int>
    {
        /// <summary>
        /// Uses the same removal rule as the byte version: alpha 0 deletes the row. Any other
        /// colour is stored as the int ToColorInt returns.
        /// </summary>
        public void Set(int i, Color c)
        {
            if(c.A == 0)
            {
                if (ContainsKey(i)) base.Remove(i);
                return;
            }

            base[i] = DalnoBex.ColorBit.ToColorInt(c);
        }

        // 色取得
        public bool TryGet_Color(int num, out Color result)
        {
            int i;
            if (base.TryGetValue(num, out i))
            {
                // Red is read from bits 16–23, green from 8–15 and blue from 0–7. For example,
                // 0x00123456 gives R 0x12, G 0x34, B 0x56. Any high byte is ignored, and the
                // result is opaque.
                byte r = (byte)((i >> 16) & 255);
                byte g = (byte)((i >> 8) & 255);
                byte b = (byte)(i & 255);
                result = Color.FromArgb(r, g, b);
                return true;
            }
            else
            {
                result = Color.Empty;
                return false;
            }
        }

        // int取得
        public bool TryGet_Int(int num, out int result)
        {
            return base.TryGetValue(num, out result);
        }

        public bool TryGet_Bytes(int num, out byte[] result)
        {
            int i;
            if (base.TryGetValue(num, out i))
            {
                // Builds a fresh array in the same B, G, R order the byte version stores, so
                // callers can treat all three flavours alike.
                result = new byte[3];
                result[0] = (byte)(i & 255);
                result[1] = (byte)((i >> 8) & 255);
                result[2] = (byte)((i >> 16) & 255);
                return true;
            }
            else
            {
                result = null;
                return false;
            }
        }
    }

    // 一行を構成する色情報の辞書　_C版
    public class ColorRowLineC : Dictionary<int, Color>
    {
        /// <summary>
        /// Unlike the other two flavours, the Color is kept whole, so a partial alpha survives and
        /// TryGet_Color returns it unchanged.
        /// </summary>
        public void Set(int i, Color c)
        {
            if(c.A == 0)
            {
                if (ContainsKey(i)) base.Remove(i);
                return;
            }

            base[i] = c;
        }

        // 色取得
        public bool TryGet_Color(int num, out Color result)
        {
            return base.TryGetValue(num, out result);
        }

        // int取得
        public bool TryGet_Int(int num, out int result)
        {
            Color _result;
            if (base.TryGetValue(num, out _result))
            {
                result = DalnoBex.ColorBit.ToColorInt(_result);
                return true;
            }
            else
            {
                result = 0;
                return false;
            }
        }

        public bool TryGet_Bytes(int num, out byte[] result)
        {
            Color _result;
            if (base.TryGetValue(num, out _result))
            {
                // Written B, G, R to match ColorRowLineB's layout.
                result = new byte[3];
                result[0] = _result.B;
                result[1] = _result.G;
                result[2] = _result.R;
                return true;
            }
            else
            {
                result = null;
                return false;
            }
        }
    }

    // パレットを構成する一行
    public class ColorRowLine : ColorRowLineB
    {
        public string Name;
        /// <summary>
        /// Bit 0 backs CheekOK and bit 1 backs EraseOK. Other bits are kept and saved but not read
        /// here.
        /// </summary>
        public byte Flag;
        /// <summary>
        /// Alpha 255 means the line has no alpha override; only other values are recorded by
        /// ColorTable and written by the savers.
        /// </summary>
        public bool AlphaActive { get { return Alpha != 255; } }
        public bool CheekOK
        {
            get { return (Flag & 1) > 0; }
            set
            {
                // Setting or clearing touches only bit 0, leaving bit 1 and any other bits as they
                // were.
                if (value)
                    Flag |= 1;
                else
                    Flag = (byte)(Flag & ~1);
            }
        }

        public bool EraseOK
        {
            get { return (Flag & 2) > 0; }
            set
            {
                if (value)
                    Flag |= 2;
                else
                    Flag = (byte)(Flag & ~2);
            }
        }

        public byte Alpha = 255;

        public ColorRowLine() { }
        
        public bool IsEmpty
        {
            get{return (Keys.Count == 0); }
        }
        
        /// <summary>
        /// A missing row yields Color.Empty. BorderCRL overrides this to report Empty for every
        /// row.
        /// </summary>
        public virtual Color GetColor(int i)
        {
            Color c;
            if (TryGet_Color(i, out c))
            {
                return c;
            }
            else
            {
                return Color.Empty;
            }
        }

        /// <summary>
        /// Looks for a base colour among rows 1 and 2. When r is 2 it tries row 2 first and falls
        /// back to row 1; any other r tries row 1 and then row 2. bt is the stored array of the
        /// first hit, or null when neither row exists.
        /// </summary>
        public bool TryGet_BaseByte(int r, out byte[] bt)
        {
            byte[] bs = new byte[2];

            if (r == 2)
            {
                bs[0] = 2;
                bs[1] = 1;
            }
            else
            {
                bs[0] = 1;
                bs[1] = 2;
            }

            for (int i = 0; i < bs.Length; i++)
            {
                if (TryGet_Bytes(bs[i], out bt))
                {
                    return true;
                }
            }

            // Reached only when both rows are absent.
            bt = null;
            return false;
        }

        // カラー情報のみのコピーを作る
        public ColorRowLine ToCopyLine()
        {
            // A border line is copied as a new empty BorderCRL; its name, alpha and flag are not
            // carried over.
            if (this is BorderCRL)
                return new BorderCRL();

            ColorRowLine crl = new ColorRowLine();
            foreach (int key in this.Keys)
            {
                // The copy shares each byte array with the source instead of duplicating it. Set
                // on either line installs a new array, so only direct writes through TryGet_Bytes
                // would show up in both.
                crl[key] = this[key];
            }
            crl.Name = this.Name;
            crl.Alpha = this.Alpha;
            crl.Flag = this.Flag;

            return crl;
        }
    }

    // ピクセルを持たないカラーライン
    public class BorderCRL : ColorRowLine
    {
        /// <summary>
        /// Only GetColor is overridden. TryGet_Color and TryGet_Bytes still see any keys the line
        /// holds, and ColorTable reads through TryGet_Bytes.
        /// </summary>
        public override Color GetColor(int i)
        {
            return Color.Empty;
        }
    }

    // 色表。カラーラインの配列から作る
    public class ColorTable
    {
        /// <summary>
        /// W is the column count, one per line. H is the number of normal rows, including the
        /// unused row 0.
        /// </summary>
        int W;
        int H;
        /// <summary>
        /// A row-major grid of 4-byte cells. Byte 0 of a cell is 1 when a colour is present, and
        /// bytes 1–3 hold B, G, R. Rows 0 to H-1 are normal rows; rows H to H+3 hold change keys -1
        /// to -4.
        /// </summary>
        public byte[] Data;
        /// <summary>
        /// EraseList and CheekList collect the column indexes of lines with those flags set.
        /// AlphaDic maps a column index to its alpha for lines whose alpha is not 255.
        /// </summary>
        public HashSet<int> EraseList { get; } = new HashSet<int>();
        public HashSet<int> CheekList { get; } = new HashSet<int>();
        public Dictionary<int, byte> AlphaDic { get; } =
            new Dictionary<int, byte>();

        public ColorTable(ColorRowLine[] list)
        {
            W = list.Length;
            H = PrimeMaxRow(list);
            // Example: 3 lines whose highest key is 5 give H = 6 and 3 × (6 + 4) × 4 = 120 bytes.
            // Zero-filled cells read as having no colour.
            Data = new byte[W * (H + PalletRow.ChangeCount) * 4];

            for (int x = 0; x < list.Length; x++)
            {
                ColorRowLine ln = list[x];
                // ヘッダ部分
                HeadWrite2(x, ln);

                TableLineSet(x, ln);
            }
        }

        /// <summary>
        /// Returns one more than the largest non-negative key, and never less than 1. Negative
        /// change keys contribute at most 0, so they never raise it. A line with keys {1, 5} gives
        /// 6.
        /// </summary>
        private int PrimeMaxRow(ColorRowLine[] list)
        {
            int h = 1;
            foreach (var item in list)
            {
                foreach (int addr in item.Keys)
                {
                    int row = addr + 1;
                    if (row > h) h = row;
                }
            }

            return h;
        }

        // ヘッダー部分書き込み
        private void HeadWrite2(int x, ColorRowLine ln)
        {
            if(ln.AlphaActive)
            {
                AlphaDic[x] = ln.Alpha;
            }

            if(ln.CheekOK)
            {
                CheekList.Add(x);
            }

            if (ln.EraseOK)
            {
                EraseList.Add(x);
            }
        }

        // テーブル部書き込み
        private void TableLineSet(int x, ColorRowLine ln)
        {
            // Marks the cell present, then copies the three colour bytes just after the marker.
            Action<int, byte[]> Write = (int index, byte[] three) =>
            {
                Data[index] = 1;
                Buffer.BlockCopy(three, 0, Data, index + 1, 3);
            };

            foreach (int row in ln.Keys)
            {
                byte[] three;
                // A negative key outside -1 to -4 aborts the whole construction with an exception.
                if (row < 0)
                {
                    if (!PalletRow.CheckChangeRange(Math.Abs(row)))
                        throw new Exception();

                    if(ln.TryGet_Bytes(row, out three))
                    {
                        // Key -1 lands on row H and key -4 on row H+3. With W = 3, H = 6, column 1
                        // and key -2, the offset is ((6 + 1) × 3 + 1) × 4 = 88.
                        int base4 = ((H + (-row - 1)) * W + x) * 4;
                        Write(base4, three);
                    }
                }
                else if (row != 0)
                {
                    if(ln.TryGet_Bytes(row, out three))
                    {
                        // Key 0 never reaches here, so row 0 of the grid stays zero. Positive keys
                        // are below H because of how PrimeMaxRow computed H.
                        int base4 = (row * W + x) * 4;
                        Write(base4, three);
                    }
                }
            }
        }

        // テーブルでの座標を求める
        public bool TryGetPoint(int x, int y, ref int point)
        {
            // Only normal rows 1 to H-1 are addressable. x is not checked, so callers pass a
            // column index below W. On success, point is the offset of the blue byte, one past the
            // marker.
            if (y < 1 || H - 1 < y)
            {
                return false;
            }

            int baseIndex = (y * W + x) * 4;
            if (Data[baseIndex] == 0)
            {
                return false;
            }

            {
                point = baseIndex + 1;
                return true;
            }
        }

        // ベースの1から6の色を求める
        public bool TryGetPoint_Base(int x, int code, ref int point)
        {
            // もとめるものがあれば
            if (TryGetPoint(x, code, ref point))
            {
                return true;
            }

            // The fallback mirrors ColorRowLine.TryGet_BaseByte: code 2 falls back to 1, and every
            // other code falls back to 2. point is left untouched when both lookups fail.
            int otherCode = (code == 2) ? 1 : 2;
            // もう一つもとめる
            if (TryGetPoint(x, otherCode, ref point))
            {
                return true;
            }

            return false;
        }

        // Aからfの色を求める
        public bool TryGetPoint_Change(int x, int y, ref int point)
        {
            // y runs from 1 to 4 and names change key -y. The row offset H + y - 1 matches where
            // TableLineSet put key -y.
            if (!PalletRow.CheckChangeRange(y))
            {
                return false;
            }

            int baseIndex = ((H + y - 1) * W + x) * 4;
            if (Data[baseIndex] == 0)
            {
                return false;
            }

            {
                point = baseIndex + 1;
                return true;
            }
        }

        /// <summary>
        /// For each column holding change row 'row', reads that cell's colour as an int. If that
        /// int is a key of reacts, the column index is mapped to reacts' value. Columns without the
        /// change colour or without a match are left out, and an out-of-range row gives an empty
        /// result.
        /// </summary>
        public Dictionary<int, int> GetChangeDic(int row,
            Dictionary<int, int> reacts)
        {
            Dictionary<int, int> result = new Dictionary<int, int>();

            if (!PalletRow.CheckChangeRange(row))
            {
                return result;
            }

            int newPoint = 0;

            int newInt;
            for (int i = 0; i < this.W; i++)
            {
                if (TryGetPoint_Change(i, row, ref newPoint))
                {
                    int colorInt = DalnoBex.ColorBit.GetColorInt_Prime(this.Data, newPoint);

                    if (reacts.TryGetValue(colorInt, out newInt))
                    {
                        result[i] = newInt;
                    }
                }
            }

            return result;
        }
    }

    public static class PalletRow
    {
        /// <summary>
        /// Static fields initialise in declaration order, so MaxK must stay above NormalCount.
        /// NormalCount = GetNum(true, 5) = 11; if it came first, MaxK would still be 0 and
        /// NormalCount would be 1.
        /// </summary>
        static readonly int MaxK = 5;
        public static readonly int ChangeCount = 4;
        static readonly int NormalCount = GetNum(true, MaxK);
        /// <summary>
        /// Keys a line may hold run from -4 to 11, including 0.
        /// </summary>
        public static bool CheckSetRange(int i)
        {
            return (-ChangeCount <= i && i <= NormalCount);
        }
        public static bool CheckNormalRange(int i)
        {
            return (1 <= i && i <= NormalCount);
        }

        public static bool CheckChangeRange(int i)
        {
            return (1 <= i && i <= ChangeCount);
        }

        /// <summary>
        /// Odd numbers from 11 down to 1, then even numbers from 2 up to 10: {11, 9, 7, 5, 3, 1, 2,
        /// 4, 6, 8, 10}.
        /// </summary>
        public static byte[] GetByteLine()
        {
            List<byte> result = new List<byte>();

            for (int i = MaxK; i > -1; i--)
            {
                result.Add(GetNum(true, i));
            }

            for (int i = 1; i < MaxK + 1; i++)
            {
                result.Add(GetNum(false, i));
            }

            return result.ToArray();
        }

        /// <summary>
        /// Maps each entry of the byte line to its neighbour. Downward gives 11→9 … 1→2, 2→4 …
        /// 8→10; upward, the reversed line gives 10→8 … 2→1, 1→3 … 9→11. The last element gets no
        /// entry, so lookups at the end of the chain miss. Add cannot hit a duplicate because the
        /// line holds distinct values.
        /// </summary>
        public static Dictionary<byte, byte> GetDic(bool down)
        {
            Dictionary<byte, byte> result = new Dictionary<byte, byte>();

            var line = GetByteLine();

            if (!down)
            {
                line = System.Linq.Enumerable.ToArray(
                    System.Linq.Enumerable.Reverse(line));
            }

            for (int i = 0; i + 1 < line.Length; i++)
            {
                result.Add(line[i], line[i + 1]);
            }

            return result;
        }

        /// <summary>
        /// Walks the same chain arithmetically. An odd value 2k+1 moves to 2(k-1)+1 going down,
        /// with 1 turning into 2, and to 2(k+1)+1 going up. An even value 2k moves to 2(k+1) going
        /// down and to 2(k-1) going up, with 2 turning into 1. 0 stays 0.
        /// </summary>
        private static byte Slide(byte current, bool down)
        {
            if (current > 0)
            {
                int k = GetKeis(current);

                if (IsKiss(current))
                {
                    if (down)
                    {
                        if (k == 0) // 0 -> 1
                        {
                            return GetNum(false, 1);
                        }
                        else
                        {
                            return GetNum(true, --k);
                        }

                    }
                    else
                    {
                        return GetNum(true, ++k);
                    }
                }
                else
                {
                    if (down)
                    {
                        return GetNum(false, ++k);
                    }
                    else
                    {
                        if (k == 1)
                        {
                            return GetNum(true, 0);
                        }
                        else
                        {
                            return GetNum(false, --k);
                        }
                    }
                }
            }
            else
            {
                return 0;
            }
        }

        private static bool IsKiss(byte current)
        {
            return current % 2 == 1;
        }

        /// <summary>
        /// Integer halving gives k for both 2k and 2k+1.
        /// </summary>
        private static int GetKeis(byte current)
        {
            return current / 2;
        }

        /// <summary>
        /// kiss selects the odd member 2k+1, otherwise the even 2k; for example, k = 3 gives 7 or
        /// 6.
        /// </summary>
        public static byte GetNum(bool kiss, int k)
        {
            return (byte)(kiss ? k * 2 + 1 : k * 2);
        }
    }

    // テスト用行番号データ生成プログラム
    public static class ProwNumTest
    {
        // 直接配列
        public static string GetByteLineString()
        {
            // These three methods produce text forms of the byte line and both neighbour maps
            // through the MyText helpers, for inspecting the row ordering.
            return DalnoBex.MyText.CommonJoin(PalletRow.GetByteLine());
        }

        // 下変化座標
        public static string GetDownDicString()
        {
            var dic = PalletRow.GetDic(true);
            return DalnoBex.MyText.DicJoin(dic);
        }

        // 上変化座標
        public static string GetUpDicString()
        {
            var dic = PalletRow.GetDic(false);
            return DalnoBex.MyText.DicJoin(dic);
        }
    }
}

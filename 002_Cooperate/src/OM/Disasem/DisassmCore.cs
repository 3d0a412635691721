/*
 * Splits a bitmap into one layer per registered color. dic maps each color's integer key to a
 * DisassemLayer, and DefaultDicSet must fill it before ScanStart, or no pixel finds a layer.
 * ScanStart walks the image four bytes per pixel with alpha last, skips fully transparent pixels,
 * and hands each match to its layer with either its own alpha or 255. DisAssembleCoreA takes exact
 * color matches only. DisAssembleCoreB also maps grays and tints of red, green and blue onto the
 * base color, turning their lightness into lower alpha.
 */
using DalnoBex;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Cooperate.OM.Disasem
{
    /// <summary>
    /// 分解コア
    /// </summary>
    abstract class DisAssemCore
    {
        /// <summary>
        /// αは最大か
        /// </summary>
        public bool AlphaMax { get; set; }
        /// <summary>
        /// 分解結果レイヤー
        /// </summary>
        public List<DisassemLayer> GetLayers()
        {
            // The order follows Dictionary enumeration, which that type does not promise matches
            // insertion order. A layer whose color never appeared has null Data, because SetPixel
            // allocates its buffer on the first hit.
            return this.dic.Values.ToList();
        }
        /// <summary>
        /// この色への分解
        /// </summary>
        protected Dictionary<int, DisassemLayer> dic = 
            new Dictionary<int, DisassemLayer>();
        /// <summary>
        /// デフォカラーで埋める
        /// </summary>
        public abstract void DefaultDicSet();
        /// <summary>
        /// 分解開始
        /// </summary>
        public abstract void ScanStart(Bitmap img);

    }
    //シンプル版（基準色に一致しているピクセルだけ取る
    class DisAssembleCoreA :DisAssemCore{

        /// <summary>
        /// 分解パターン登録（レイヤ名
        /// </summary>
        public override void DefaultDicSet()
        {
            this.OneDicSet(Color.Black, "black");
            this.OneDicSet(Color.Red, "red");
            this.OneDicSet(Color.Blue, "blue");
            // Lime is pure (0, 255, 0), whereas Color.Green is darker, so Lime is the value an
            // exact green match needs.
            this.OneDicSet(Color.Lime, "green");
            this.OneDicSet(Color.Yellow, "yellow");
            this.OneDicSet(Color.Cyan, "cyan");
            this.OneDicSet(Color.Magenta, "purple");
        }
        /// <summary>
        /// 分解パターン（次のカラーを作る
        /// </summary>
        /// <param name="c"></param>
        /// <param name="n"></param>
        protected void OneDicSet(Color c, string n)
        {
            // Registering the same color twice replaces the earlier layer, because the indexer
            // overwrites the key.
            int i = DalnoBex.ColorBit.ToColorInt(c);
            DisassemLayer s = new DisassemLayer(
                ColorBit.ColorToByte(c),
                n);
            dic[i] = s;
        }
        /// <summary>
        /// スキャンスタート
        /// </summary>
        /// <param name="img"></param>
        public override void ScanStart(Bitmap img)
        {
            if (img == null) { throw new Exception(); }
            //値
            byte[] data = ImageCD.BitmapConvert.ToByteData(img);
            // ToByteData gives four bytes per pixel, so max is the pixel count, and pixel i
            // occupies bytes i*4 to i*4+3.
            int max = data.Length / 4;
            for (int i = 0; i < max; i++)
            {
                //値が無いなら無視
                if (data[i * 4 + 3] > 0)
                {
                    int ci = ColorBit.GetColorInt(data, i);
                    DisassemLayer dl;
                    if (this.dic.TryGetValue(ci, out dl))//決め打ちの辞書確認
                    {
                        //値が入っていれば画素データ入れる
                        byte a = this.AlphaMax ? (byte)255 : data[i*4+3];
                        // SetPixel receives the whole source array only so it can size the layer's
                        // buffer on first use.
                        dl.SetPixel(i,a, data);
                    }
                }

            }
        }
    }

    /// <summary>
    /// ひれい版（分解範囲広
    /// </summary>
    class DisAssembleCoreB : DisAssembleCoreA
    {
        /// <summary>
        /// Keys of the base colors, computed once per instance so GetCint can return them without
        /// converting again.
        /// </summary>
        private readonly int Kint = ColorBit.ToColorInt(Color.Black);
        private readonly int Wint = ColorBit.ToColorInt(Color.White);
        private readonly int Rint = ColorBit.ToColorInt(Color.Red);
        private readonly int Gint = ColorBit.ToColorInt(Color.Lime);
        private readonly int Bint = ColorBit.ToColorInt(Color.Blue);
        private readonly int Yint = ColorBit.ToColorInt(Color.Yellow);
        private readonly int Cint = ColorBit.ToColorInt(Color.Cyan);
        private readonly int Pint = ColorBit.ToColorInt(Color.Magenta);
        private byte D = 20;
        /// <summary>
        /// スキャンスタート
        /// </summary>
        /// <param name="img"></param>
        public override void ScanStart(Bitmap img)
        {
            if (img == null) { throw new Exception(); }
            byte[] data = ImageCD.BitmapConvert.ToByteData(img);

            int max = data.Length / 4;
            for(int i = 0; i < max; i++){
                //値が無いなら無視
                if (data[i * 4 + 3] > 0)
                {
                    //分色
                    byte r = data[i * 4 + 2];
                    byte g = data[i * 4 + 1];
                    byte b = data[i * 4];
                    byte a = data[i * 4 + 3];
                    // Pure colors leave ratio at 1, so their alpha passes through unchanged.
                    float ratio = 1.0f;
                    int ci = GetCint(r,g,b,ref ratio);
                    //分解
                    DisassemLayer dl;
                    if (this.dic.TryGetValue(ci, out dl))//決め打ちの辞書確認
                    {
                        //値が入っていれば画素データ入れる
                        byte ab = this.AlphaMax ? (byte)255 : (byte)(a * ratio);
                        dl.SetPixel(i, ab, data);
                    }
                }
            }
        }
        /// <summary>
        /// White is tested first because it would otherwise pass the gray test with ratio 0. Grays
        /// go to black with ratio (255 - r)/255, so (128, 128, 128) gives 127/255, about 0.498. A
        /// tint like (255, 200, 200) goes to red with ratio 55/255, about 0.216. White and anything
        /// unmatched return 1, which places a pixel only if dic has an entry under key 1.
        /// </summary>
        private int GetCint(byte r,byte g, byte b, ref float ratio){
            if (r == 255 && g == 255 && b == 255) { return 1; }
            if (r == 0 && g == 0 && b == 0) { return Kint; }
            if (r == 255 && g == 0 && b == 0) { return Rint; }
            if (r == 0 && g == 255 && b == 0) { return Gint; }
            if (r == 0 && g == 0 && b == 255) { return Bint; }
            if (r == 255 && g == 255 && b == 0) { return Yint; }
            if (r == 0 && g == 255 && b == 255) { return Cint; }
            if (r == 255 && g == 0 && b == 255) { return Pint; }
            if (r == g && g == b) {
                ratio = (255 - r) / 255f;
                return Kint; 
            }
            if (r == 255 && g == b) {
                ratio = (255 - g) / 255f;
                return Rint; 
            }
            if (g == 255 && r == b) {
                ratio = (255 - r) / 255f;
                return Gint; 
            }
            if (b == 255 && r == g) {
                ratio = (255 - r) / 255f;
                return Bint; 
            }
            return 1;//下限色
        }
        /// <summary>
        /// Tolerant form of GetCint with margin D of 20: a channel counts as 0 below 20 and as 255
        /// above 235, and two channels count as equal when they differ by less than 20. Example:
        /// (250, 100, 110) fails the pure tests and is not gray, so it goes to red with ratio (255
        /// - 105)/255, about 0.588. Only exact white is excluded, so (240, 240, 240) becomes black
        /// with ratio 15/255.
        /// </summary>
        private int GetCintD(byte r, byte g, byte b, ref float ratio)
        {
            //白
            if (r == 255 && g == 255 && b == 255) { return 1; }
            //黒
            if (r < D && g < D && b < D)
            {
                return Kint;
            }
            //赤
            if (r > 255 - D && g < D && b < D)
            {
                return Rint;
            }
            //緑
            if (r < D && g > 255 - D && b < D)
            {
                return Gint;
            }
            //青
            if (r < D && g < D && b > 255 - D)
            {
                return Bint;
            }
            //灰
            if (Math.Abs(r - g) < D && Math.Abs(g - b) < D)
            {
                int ave = (r + g + b) / 3;
                ratio = (255 - ave) / 255f;
                return Kint;
            }
            //赤成分
            if (r > 255 - D && Math.Abs(g - b) < D)
            {
                int ave = (g + b) / 2;
                ratio = (255 - ave) / 255f;
                return Rint;
            }
            //緑成分
            if (g > 255 - D && Math.Abs(b - r) < D)
            {
                int ave = (b + r) / 2;
                ratio = (255 - ave) / 255f;
                return Gint;
            }
            //青成分
            if (b > 255 - D && Math.Abs(r - g) < D)
            {
                int ave = (r + g) / 2;
                ratio = (255 - ave) / 255f;
                return Bint;
            }
            return 1;//判別できない
        }
    }
}

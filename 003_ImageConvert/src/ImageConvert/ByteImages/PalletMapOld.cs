/*
 * Holds one layer as a palette-index map placed at left L and top T, with two bytes per pixel:
 * palette index, then alpha, where alpha 0 means empty. A constructor fills it by looking up each
 * visible pixel's exact colour in a colour-to-index table. BaseCreate expands the map into a
 * 4-byte-per-pixel buffer using per-index ColorRowLine colours, and keeps both that buffer and the
 * table. MaskCover, MaskCover_B, BoderCover and CheekOn then composite onto the buffer wherever
 * another layer overlaps, and do nothing until BaseCreate has run. The border constructor also
 * records negative table entries in changeByte, which GetChangeNewMap turns into a new map against
 * a list of base maps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ImageCD;
using IceDatas;
using DalnoBex;
using ImageCD.PalletData;

namespace ImageConvert.ByteImages
{
    public class PalletMapOld
    {
        /// <summary>
        /// Pixel e uses bt[e*2] for the palette index and bt[e*2+1] for alpha. It stays null when
        /// the source image is 0×0.
        /// </summary>
        byte[] bt;

        int W;
        int H;
        int L;
        int T;

        public Size Size => new Size(W, H);
        /// <summary>
        /// Centre of the map, using integer halves; L 10 and W 5 give X 12.
        /// </summary>
        public Point Point
        {
            get
            {
                int ddx = this.L + this.W / 2;
                int ddy = this.T + this.H / 2;
                return new Point(ddx, ddy);
            }
        }

        /// <summary>
        /// Set by BaseCreate and read by every cover method, so those methods must run after it.
        /// </summary>
        Dictionary<int, ColorRowLine> MainDic;

        byte[] CreateData;

        /// <summary>
        /// Each call allocates a new CreateData and returns null for an empty map. A pixel stays
        /// all zero when it has no alpha, an unknown index, or no colour in either the requested or
        /// the fallback row.
        /// </summary>
        public byte[] BaseCreate(Dictionary<int, ColorRowLine> dictionary, int BaseCode)
        {
            int Pcc = this.W * this.H;
            if (Pcc == 0) return null;
            CreateData = new byte[Pcc * 4];
            MainDic = dictionary;

            Color cc;

            for (int e = 0; e < Pcc; e++)
            {
                if (this.bt[e * 2 + 1] != 0)
                {
                    var Index = this.bt[e * 2];
                    if (MainDic.TryGetValue(Index, out var line) && GetBaseColorStatic(line, BaseCode, out cc))
                    {
                        ColorBit.SetColor(CreateData, e, cc);
                        if (line.AlphaActive)
                        {
                            // With AlphaActive, the map's alpha is scaled by the line's alpha out
                            // of 255; 200 with line alpha 128 gives about 100. Otherwise the map's
                            // alpha is copied as is.
                            CreateData[e * 4 + 3] = (byte)(this.bt[e * 2 + 1] * line.Alpha / 255);
                        }
                        else
                        {
                            CreateData[e * 4 + 3] = this.bt[e * 2 + 1];
                        }
                    }
                }
            }
            return CreateData;
        }

        /// <summary>
        /// Falls back to another row when the requested row has no colour: row 1 falls back to row
        /// 2, and any other row falls back to row 1.
        /// </summary>
        static bool GetBaseColorStatic(ColorRowLine dic, int row, out Color Result)
        {
            if (dic.TryGet_Color(row, out Result)) return true;
            if (row == 1)
            {
                if (dic.TryGet_Color(2, out Result)) return true;
            }
            else
            {
                if (dic.TryGet_Color(1, out Result)) return true;
            }
            return false;
        }

        
        /// <summary>
        /// dog is a 4-byte-per-pixel layer of size dogS with its top-left corner at dLT. Where dog
        /// and this map both have alpha, the pixel's row-1 palette colour is composited into
        /// CreateData, using dog's alpha as the strength.
        /// </summary>
        public void MaskCover(byte[] dog, Size dogS, Point dLT)
        {
            if (CreateData == null || dog == null) return;
            int dW = dogS.Width;
            int dH = dogS.Height;

            // Offset of this map inside dog. L 5 and dLT.X 2 give dx 3, so dog column 3 is this
            // map's column 0.
            int dx = this.L - dLT.X;
            int dy = this.T - dLT.Y;
            Color tcc;


            for (int sy = 0; sy < dH; sy++)
            {
                if (sy - dy < 0 || sy - dy > this.H - 1) continue;
                int sIndex = sy * dW;
                // Index of this map's pixel under dog column 0 on this row. It can start negative,
                // but it is only read once sx - dx lies inside 0..W-1, where it equals (sy-dy)*W +
                // (sx-dx).
                int dIndex = (sy - dy) * W - dx;
                for (int sx = 0; sx < dW; sx++)
                {
                    // Skipped pixels still advance both indices, so they stay aligned with sx.
                    if (sx - dx < 0 || sx - dx > this.W - 1) { sIndex++; dIndex++; continue; }


                    byte src = dog[sIndex * 4 + 3];
                    if (src != 0 && bt[dIndex * 2 + 1] != 0)
                    {
                        byte PalIndex = bt[dIndex * 2];
                        if (MainDic.TryGetValue(PalIndex, out var line) && line.TryGet_Color(1, out tcc))
                        {
                            ByteComposite.PixelComposit_Mask(CreateData, dIndex * 4, tcc, src);
                        }
                    }
                    sIndex++;
                    dIndex++;
                }
            }
        }

        public void MaskCover_B(byte[] dog, Size dogS, Point dLT)
        {
            if (CreateData == null || dog == null) return;

            int dW = dogS.Width;
            int dH = dogS.Height;

            int dx = this.L - dLT.X;
            int dy = this.T - dLT.Y;
            Color tcc;


            for (int sy = 0; sy < dH; sy++)
            {
                if (sy - dy < 0 || sy - dy > this.H - 1) continue;
                int sIndex = sy * dW;
                int dIndex = (sy - dy) * W - dx;
                for (int sx = 0; sx < dW; sx++)
                {
                    if (sx - dx < 0 || sx - dx > this.W - 1) { sIndex++; dIndex++; continue; }


                    byte src = dog[sIndex * 4 + 3];
                    if (src != 0 && bt[dIndex * 2 + 1] != 0)
                    {
                        int Colc = 1;
                        // Picks the palette row from dog's B+G+R sum: below 255 gives row 4, below
                        // 510 gives row 2, and anything higher gives row 3. Grey 100,100,100 sums
                        // to 300 and uses row 2; white uses row 3.
                        switch (dog[sIndex * 4] + dog[sIndex * 4 + 1] + dog[sIndex * 4 + 2])
                        {
                            case var n when n < 255: Colc = 4; break;
                            case var n when n < 510: Colc = 2; break;
                            default: Colc = 3; break;
                        }

                        byte PalIndex = bt[dIndex * 2];
                        if (MainDic.TryGetValue(PalIndex, out var line) && line.TryGet_Color(Colc, out tcc))
                        {
                            ByteComposite.PixelComposit_Mask(CreateData, dIndex * 4, tcc, src);
                        }
                    }
                    sIndex++;
                    dIndex++;
                }
            }
        }

        /// <summary>
        /// Overlays another palette map. At each overlapping pixel, its index names the row to take
        /// from this pixel's palette line, and its alpha is the strength. Only dog.bt is checked,
        /// and it is null for a map built from a 0×0 image.
        /// </summary>
        public void BoderCover(PalletMapOld dog)
        {
            if (CreateData == null || dog.bt == null) return;

            int dW = dog.W;
            int dH = dog.H;

            int dx = this.L - dog.L;
            int dy = this.T - dog.T;
            Color tcc;

            for (int sy = 0; sy < dH; sy++)
            {
                if (sy - dy < 0 || sy - dy > this.H - 1) continue;
                int sIndex = sy * dW;
                int dIndex = (sy - dy) * W - dx;
                for (int sx = 0; sx < dW; sx++)
                {
                    if (sx - dx < 0 || sx - dx > this.W - 1) { sIndex++; dIndex++; continue; }

                    byte src = dog.bt[sIndex * 2 + 1];
                    if (src != 0 && bt[dIndex * 2 + 1] != 0)
                    {
                        byte PalIndex = bt[dIndex * 2];
                        if (MainDic.TryGetValue(PalIndex, out var line))
                        {
                            byte Colc = dog.bt[sIndex * 2];
                            if (line.TryGet_Color(Colc, out tcc))
                            {
                                ByteComposite.PixelComposit_Mask(CreateData, dIndex * 4, tcc, src);
                            }
                        }
                    }
                    sIndex++;
                    dIndex++;
                }
            }
        }

        public PalletMapOld(IceImage ly, Dictionary<Color, int> reacts, bool Reverse)
        {
            this.W = ly.Size.Width;
            this.H = ly.Size.Height;
            // A 0×0 image leaves bt null and L, T at 0. If only one side is zero, bt is allocated
            // empty.
            if (W == 0 && H == 0) return;

            (int, int) LLTTPoint = ly.LT;
            L = LLTTPoint.Item1;
            T = LLTTPoint.Item2;

            byte[] TBS = ly.Data;

            bt = new byte[W * H * 2];

            // Reverse marks the colours that are missing from reacts instead of those present in
            // it.
            if (Reverse) ColorScan_Reverse(TBS, reacts);
            else ColorScan(TBS, reacts);
        }
        /// <summary>
        /// Writes only pixels whose colour is a key in reacts, truncating the value to a byte, so
        /// values should lie in 0–255. Other pixels stay empty. The loop goes column by column, but
        /// the index is row-major.
        /// </summary>
        void ColorScan(byte[] Full, Dictionary<Color, int> reacts)
        {
            for (int x = 0; x < W; x++)
            {
                for (int y = 0; y < H; y++)
                {
                    int index = W * y + x;
                    byte Alp = Full[index * 4 + 3];
                    if (Alp != 0)
                    {
                        Color ColorSave = ColorBit.GetColor(Full, index);

                        if (reacts.TryGetValue(ColorSave, out int Ennum))
                        {
                            bt[index * 2] = (byte)Ennum;
                            bt[index * 2 + 1] = Alp;
                        }
                    }
                }
            }
        }

        void ColorScan_Reverse(byte[] Full, Dictionary<Color, int> reacts)
        {
            for (int x = 0; x < W; x++)
            {
                for (int y = 0; y < H; y++)
                {
                    int index = W * y + x;
                    if (Full[index * 4 + 3] != 0)
                    {
                        Color ColorSave = ColorBit.GetColor(Full, index);
                        if (!reacts.ContainsKey(ColorSave))
                        {
                            bt[index * 2] = 0;
                            // Colours not in reacts become index 0 at full alpha 255, whatever
                            // their own alpha was; listed colours stay empty.
                            bt[index * 2 + 1] = 255;
                        }
                    }
                }
            }
        }

        //테두리 색상변경
        public PalletMapOld(IceImage ly, Dictionary<Color, int> reacts)
        {
            // Same setup as the other constructor, but the scan routes negative table values into
            // changeByte instead of bt.
            this.W = ly.Size.Width;
            this.H = ly.Size.Height;
            if (W == 0 && H == 0) return;

            (int, int) LLTTPoint = ly.LT;
            L = LLTTPoint.Item1;
            T = LLTTPoint.Item2;

            byte[] TBS = ly.Data;

            bt = new byte[W * H * 2];

            ColorScan_Border(TBS, reacts);
        }
        void ColorScan_Border(byte[] Full, Dictionary<Color, int> reacts)
        {
            for (int x = 0; x < W; x++)
            {
                for (int y = 0; y < H; y++)
                {
                    int index = W * y + x;
                    byte Alp = Full[index * 4 + 3];
                    if (Alp != 0)
                    {
                        Color ColorSave = ColorBit.GetColor(Full, index);

                        if (reacts.TryGetValue(ColorSave, out int Ennum))
                        {
                            // Negative values are stored in changeByte with their sign dropped, so
                            // -3 is kept as 3. changeByte is created on first use, so
                            // IsColorChange is true only when some pixel matched a negative value.
                            if (Ennum < 0)
                            {
                                if (changeByte == null) this.changeByte = new byte[this.bt.Length];
                                changeByte[index * 2] = (byte)(-Ennum);
                                changeByte[index * 2 + 1] = Alp;
                            }
                            else
                            {
                                bt[index * 2] = (byte)Ennum;
                                bt[index * 2 + 1] = Alp;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Copies only position and size. bt starts all zero, and no palette table or CreateData is
        /// set.
        /// </summary>
        private PalletMapOld(PalletMapOld prime)
        {
            this.W = prime.W;
            this.H = prime.H;
            this.L = prime.L;
            this.T = prime.T;
            this.bt = new byte[prime.bt.Length];
        }

        byte[] changeByte;
        public bool IsColorChange => changeByte != null; 
        /// <summary>
        /// Walks this map's pixels (sIndex) against each base map (dIndex), the reverse of the
        /// cover methods. Where a changeByte pixel overlaps a visible base pixel, that base pixel's
        /// palette line is asked for row NowColor. If the colour maps in reacts to a value of 0 or
        /// more, the new map takes that index with changeByte's alpha. Later bases overwrite
        /// earlier ones, and the result is null when nothing matched.
        /// </summary>
        public PalletMapOld GetChangeNewMap(List<PalletMapOld> Bases, Dictionary<int, ColorRowLine> dic, Dictionary<Color, int> reacts)
        {
            if (changeByte == null) return null;

            PalletMapOld ZeroMap = null;


            int dW, dH, dx, dy;
            Color cc;

            foreach (var b in Bases)
            {
                if (b.bt != null)
                {
                    dW = b.W;
                    dH = b.H;
                    dx = b.L - this.L;
                    dy = b.T - this.T;
                    for (int sy = 0; sy < this.H; sy++)
                    {
                        if (sy - dy < 0 || sy - dy > dH - 1) continue;
                        int sIndex = sy * W;
                        int dIndex = (sy - dy) * dW - dx;
                        for (int sx = 0; sx < this.W; sx++)
                        {
                            if (sx - dx < 0 || sx - dx > dW - 1) { sIndex++; dIndex++; continue; }

                            byte src = changeByte[sIndex * 2 + 1];
                            if (src != 0 && b.bt[dIndex * 2 + 1] != 0)
                            {
                                byte PalIndex = b.bt[dIndex * 2];
                                if (dic.TryGetValue(PalIndex, out var line))
                                {
                                    // Negating the stored byte restores the original negative
                                    // table value, so a stored 3 asks for row -3.
                                    int NowColor = -changeByte[sIndex * 2];
                                    if (line.TryGet_Color(NowColor, out cc) && reacts.TryGetValue(cc, out int val) && val >= 0)
                                    {
                                        if (ZeroMap == null) ZeroMap = new PalletMapOld(this);
                                        ZeroMap.bt[sIndex * 2] = (byte)val;
                                        ZeroMap.bt[sIndex * 2 + 1] = src;
                                    }
                                }
                            }
                            sIndex++;
                            dIndex++;
                        }
                    }
                }
            }

            return ZeroMap;
        }

        /// <summary>
        /// Same overlap walk as MaskCover, but only for palette lines with CheekOK set. The whole
        /// dog pixel at sIndex*4 is passed to PixelComposit_Jozan_Mask.
        /// </summary>
        public void CheekOn(byte[] dog, Size dSize, Point dLT)
        {
            if (CreateData == null || dog == null) return;
            int dW = dSize.Width;
            int dH = dSize.Height;

            int dx = this.L - dLT.X;
            int dy = this.T - dLT.Y;


            for (int sy = 0; sy < dH; sy++)
            {
                if (sy - dy < 0 || sy - dy > this.H - 1) continue;
                int sIndex = sy * dW;
                int dIndex = (sy - dy) * W - dx;
                for (int sx = 0; sx < dW; sx++)
                {
                    if (sx - dx < 0 || sx - dx > this.W - 1) { sIndex++; dIndex++; continue; }

                    if (dog[sIndex * 4 + 3] != 0 && bt[dIndex * 2 + 1] != 0)
                    {
                        byte PalIndex = bt[dIndex * 2];
                        if (MainDic.TryGetValue(PalIndex, out var line) && line.CheekOK)
                        {
                            ByteComposite.PixelComposit_Jozan_Mask(CreateData, dIndex * 4, dog, sIndex * 4);
                        }
                    }

                    sIndex++;
                    dIndex++;
                }
            }

        }
    }
}

/*
 * Turns 4-byte-per-pixel layers into per-pixel palette-row maps, renders those maps back to RGBA,
 * and composites RGBA buffers. PalletMap stores, for each visible pixel of its source layer, its
 * alpha and a row number looked up through ReactDic. BaseCreate then renders those rows into
 * CreateData using the colors in MyTable. The row-editing methods only affect the output if
 * BaseCreate runs after them, and the cover, erase and composite methods return early while
 * CreateData is null. Overlay methods align two maps through their L and T origins and walk the
 * other map's pixels. ImageMap holds a raw 4-byte-per-pixel buffer placed by its center, and can
 * draw one image over another, crossfade two images, and trim transparent borders.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using DalnoBex;
using IceDatas;
using GeneralR;
using ImageCD;
using ImageCD.PalletData;
using System;
using System.Linq;

namespace ImageConvert.ByteImages
{
    /// <summary>
    /// Keeps two bytes per pixel in MyData: byte 2i is the alpha copied from the source and byte
    /// 2i+1 is a row index. A pixel whose alpha byte is 0 is treated as empty by every method
    /// below.
    /// </summary>
    public class PalletMap
    {
        protected int W, H;
        /// <summary>
        /// L and T are this map's origin in the shared coordinate space that every overlay method
        /// uses to line up two maps.
        /// </summary>
        private int L, T;
        public Size Size => new Size(W, H);
        /// <summary>
        /// Center of the map, derived from the origin: with L=10 and W=7 the center x is 10 + 3 =
        /// 13, because the division truncates.
        /// </summary>
        public Point Point
        {
            get
            {
                int x = L + W / 2;
                int y = T + H / 2;
                return new Point(x, y);
            }
        }

        /// <summary>
        /// Maps a packed color int to a row index; both the scan and ChangeLayerAttack use it to
        /// turn colors into rows.
        /// </summary>
        public Dictionary<int, int> ReactDic;
        protected byte[] refData;
        protected byte[] MyData;
        public byte[] CreateData;
        public ColorTable MyTable;
        /// <summary>
        /// Read by the base constructor, before any subclass constructor body runs; subclasses
        /// return true to skip ColorScan and fill MyData themselves.
        /// </summary>
        protected virtual bool IsAnotherScan => false;

        /// <summary>
        /// When both sides are zero the constructor returns before anything is allocated, so
        /// refData and MyData stay null and the methods guarded by null checks return at once.
        /// MyTable is never set here, so it must be assigned before BaseCreate or any method that
        /// reads the table.
        /// </summary>
        public PalletMap(ICipe ly, Dictionary<int, int> reacts)
        {
            W = ly.Size.Width; H = ly.Size.Height;
            if (W == 0 && H == 0) return;
            (L, T) = CipeStatic.LT(ly);
            ReactDic = reacts; refData = ly.Data;
            MyData = new byte[W * H * 2];
            if (IsAnotherScan) return;
            ColorScan();
        }
        /// <summary>
        /// Source pixel i has its alpha at byte 4i+3 and its MyData pair at 2i and 2i+1. For
        /// example, pixel 5 reads alpha at 23 and writes bytes 10 and 11. Pixels whose color is not
        /// in ReactDic stay empty, and a row above 255 is truncated by the byte cast.
        /// </summary>
        private void ColorScan()
        {
            int index = 0;
            for (int y = 0; y < H; y++)
                for (int x = 0; x < W; x++)
                {
                    byte alpha = refData[(index << 2) + 3];
                    if (alpha != 0)
                    {
                        int col = DalnoBex.ColorBit.GetColorInt(refData, index);
                        if (ReactDic.TryGetValue(col, out int i))
                        {
                            MyData[index << 1] = alpha;
                            MyData[(index << 1) + 1] = (byte)i;
                        }
                    }
                    index++;
                }
        }

        /// <summary>
        /// Renders MyData into a new RGBA buffer. Pixels that are empty, or whose row has no entry
        /// for BaseCode, stay fully transparent.
        /// </summary>
        public virtual void BaseCreate(int BaseCode)
        {
            int len = W * H;
            // A zero-area map leaves CreateData null, which later makes the cover, erase and
            // composite methods do nothing.
            if (len == 0) return;
            CreateData = new byte[len * 4];
            Dictionary<int, byte> AlphaDic = MyTable.AlphaDic;
            int colorStart = 0;
            for (int index = 0; index < len; index++)
            {
                if (MyData[index << 1] == 0) continue;
                byte color = MyData[(index << 1) + 1];
                // colorStart is a running ref offset into MyTable.Data, so the lookup may reuse
                // the previous position; only the three color bytes are copied from it.
                if (!MyTable.TryGetPoint_Base(color, BaseCode, ref colorStart)) continue;
                Buffer.BlockCopy(MyTable.Data, colorStart, CreateData, index << 2, 3);
                // A table alpha scales the scanned alpha with integer math: scanned 200 and table
                // 128 give 25600 / 255 = 100.
                if (AlphaDic.ContainsKey(color))
                {
                    byte a = AlphaDic[color];
                    CreateData[(index << 2) + 3] = (byte)(MyData[index << 1] * a / 255);
                }
                else
                    CreateData[(index << 2) + 3] = MyData[index << 1];
            }
        }
        /// <summary>
        /// The layer wraps CreateData directly and is placed by the map's center, so it is only
        /// complete after BaseCreate.
        /// </summary>
        public virtual ICipe GetLayer() => new IceByte(CreateData, Size, new Pos(Point));

        /// <summary>
        /// Blends colors from MyTable over CreateData wherever the RGBA mask dog is visible. The
        /// mask's alpha sets the strength, and the color is found from this pixel's row with 1 as
        /// the second key.
        /// </summary>
        public void MaskCover(byte[] dog, Size dogS, Point dLT)
        {
            if (CreateData == null || dog == null) return;
            int dW = dogS.Width;
            int dH = dogS.Height;
            // Offset of this map's origin from the mask's origin, so mask pixel (x, y) lands on
            // this map's pixel (x - su_x, y - su_y). With L=10 and dLT.X=4, su_x is 6 and mask
            // column 6 hits column 0.
            int su_x = L - dLT.X;
            int su_y = T - dLT.Y;
            int point = 0;
            for (int y = 0; y < dH; y++)
            {
                if ((y - su_y) < 0 || (y - su_y) > H - 1) continue;
                int dog_i = y * dW;
                // This starts at the linear index of row y - su_y, column -su_x. Because it
                // advances once per mask column, at column x it equals row*W + (x - su_x).
                int cat_i = (y - su_y) * W - su_x;
                for (int x = 0; x < dW; x++)
                {
                    // Every skip must advance both indices; missing one would misalign every later
                    // pixel in the row.
                    if ((x - su_x) < 0 || (x - su_x) > W - 1) { dog_i++; cat_i++; continue; }
                    byte doga = dog[(dog_i << 2) + 3];
                    if (doga == 0) { dog_i++; cat_i++; continue; }
                    if (MyData[cat_i << 1] == 0) { dog_i++; cat_i++; continue; }
                    byte cc = MyData[(cat_i << 1) + 1];
                    if (!MyTable.TryGetPoint(cc, 1, ref point)) { dog_i++; cat_i++; continue; }
                    ByteComposite.PixelComposit_Mask(CreateData, cat_i << 2, MyTable.Data, point, doga);
                    dog_i++; cat_i++;
                }
            }
        }
        /// <summary>
        /// Like MaskCover, but the mask is another PalletMap. Its alpha byte sets the blend
        /// strength, and its row is the second key in the color lookup, so the result depends on
        /// both maps' rows.
        /// </summary>
        public void BoderCover(PalletMap dog)
        {
            if (CreateData == null || dog.MyData == null) return;
            int dW = dog.W, dH = dog.H;
            int su_x = L - dog.L;
            int su_y = T - dog.T;
            int point = 0;
            for (int y = 0; y < dH; y++)
            {
                if ((y - su_y) < 0 || (y - su_y) > H - 1) continue;
                int dog_i = y * dW, cat_i = (y - su_y) * W - su_x;
                for (int x = 0; x < dW; x++)
                {
                    if ((x - su_x) < 0 || (x - su_x) > W - 1) { dog_i++; cat_i++; continue; }
                    byte doga = dog.MyData[dog_i << 1];
                    if (doga == 0) { dog_i++; cat_i++; continue; }
                    if (MyData[cat_i << 1] == 0) { dog_i++; cat_i++; continue; }
                    var dcolor = MyData[(cat_i << 1) + 1];
                    var tcolor = dog.MyData[(dog_i << 1) + 1];
                    if (!MyTable.TryGetPoint(dcolor, tcolor, ref point)) { dog_i++; cat_i++; continue; }
                    ByteComposite.PixelComposit_Mask(CreateData, cat_i << 2, MyTable.Data, point, doga);
                    dog_i++; cat_i++;
                }
            }
        }

        /// <summary>
        /// Lowers the rendered alpha of pixels whose row is in ers wherever the mask is visible.
        /// The mask alpha is first remapped through conv. For example, scanned alpha 200 with conv
        /// value 51 gives 200 * 204 / 255 = 160.
        /// </summary>
        public void EraseCloud(byte[] dog, Size dogS, Point dLT, HashSet<int> ers, ConvData conv)
        {
            if (CreateData == null || dog == null) return;
            int dW = dogS.Width;
            int dH = dogS.Height;
            int su_x = L - dLT.X;
            int su_y = T - dLT.Y;
            for (int y = 0; y < dH; y++)
            {
                if ((y - su_y) < 0 || (y - su_y) > H - 1) continue;
                int dog_i = y * dW;
                int cat_i = (y - su_y) * W - su_x;
                // The indices advance in the loop header here, so a plain continue keeps them
                // aligned.
                for (int x = 0; x < dW; x++, dog_i++, cat_i++)
                {
                    if ((x - su_x) < 0 || (x - su_x) > W - 1) continue;
                    byte doga = dog[(dog_i << 2) + 3];
                    if (doga == 0) continue;
                    byte this_a = MyData[cat_i << 1];
                    if (this_a == 0) continue;
                    byte this_c = MyData[(cat_i << 1) + 1];
                    if (!ers.Contains(this_c)) continue;
                    // The new alpha is computed from the scanned alpha in MyData, not from
                    // CreateData. Any table alpha scaling that BaseCreate applied to these pixels
                    // is replaced.
                    byte new_a = (byte)(this_a * (255 - conv[doga]) / 255);
                    CreateData[(cat_i << 2) + 3] = new_a;
                }
            }
        }
        /// <summary>
        /// For pixels whose row is in MyTable.CheekList, wherever the mask is visible, hands this
        /// rendered pixel and the mask pixel to PixelComposit_Jozan_Mask.
        /// </summary>
        public void CheekOnAttack(byte[] dog, Size dSize, Point dLT)
        {
            if (CreateData == null || dog == null) return;
            int dW = dSize.Width;
            int dH = dSize.Height;
            int su_x = L - dLT.X;
            int su_y = T - dLT.Y;
            var dic = MyTable.CheekList;
            for (int y = 0; y < dH; y++)
            {
                if ((y - su_y) < 0 || (y - su_y) > H - 1) continue;
                int dog_i = y * dW;
                int cat_i = (y - su_y) * W - su_x;
                for (int x = 0; x < dW; x++)
                {
                    if ((x - su_x) < 0 || (x - su_x) > W - 1) { dog_i++; cat_i++; continue; }
                    if (dog[(dog_i << 2) + 3] == 0) { dog_i++; cat_i++; continue; }
                    if (MyData[cat_i << 1] == 0) { dog_i++; cat_i++; continue; }
                    byte cc = MyData[(cat_i << 1) + 1];
                    if (!dic.Contains(cc)) { dog_i++; cat_i++; continue; }
                    ByteComposite.PixelComposit_Jozan_Mask(CreateData, cat_i << 2, dog, dog_i << 2);
                    dog_i++; cat_i++;
                }
            }
        }
        /// <summary>
        /// Where both maps have visible pixels, looks up this map's row in the table picked by
        /// down. It writes the result into this map's row when bottom is true, or into dog's row
        /// otherwise; the lookup key is this map's row in both cases.
        /// </summary>
        public void BoostAttack(PalletMap dog, bool bottom, bool down)
        {
            // Only MyData is changed, so CreateData reflects these edits only if BaseCreate runs
            // afterward.
            if (MyData == null || dog.MyData == null) return;
            int dW = dog.W, dH = dog.H;
            int su_x = L - dog.L, su_y = T - dog.T;
            byte to;
            var dic = PalletRow.GetDic(down);
            for (int y = 0; y < dH; y++)
            {
                if (y - su_y < 0 || y - su_y > H - 1) continue;
                int dog_i = y * dW, cat_i = (y - su_y) * W - su_x;
                for (int x = 0; x < dW; x++)
                {
                    if (x - su_x < 0 || x - su_x > W - 1) { dog_i++; cat_i++; continue; }
                    if (dog.MyData[dog_i << 1] == 0) { dog_i++; cat_i++; continue; }
                    if (MyData[cat_i << 1] == 0) { dog_i++; cat_i++; continue; }
                    byte ck = MyData[(cat_i << 1) + 1];
                    if (!dic.TryGetValue(ck, out to)) { dog_i++; cat_i++; continue; }
                    if (bottom)
                        MyData[(cat_i << 1) + 1] = to;
                    else
                        dog.MyData[(dog_i << 1) + 1] = to;
                    dog_i++; cat_i++;
                }
            }
        }
        /// <summary>
        /// Uses dog's row byte as a code: 2 and 4 use GetDic(true), 3 and 5 use GetDic(false), and
        /// any other value leaves the pixel alone.
        /// </summary>
        public void BoostAttack_Dual(PalletMap dog, bool bottom)
        {
            if (MyData == null || dog.MyData == null) return;
            int dW = dog.W, dH = dog.H;
            int su_x = L - dog.L, su_y = T - dog.T;
            var up_2 = PalletRow.GetDic(true);
            var up_4 = PalletRow.GetDic(false);
            for (int y = 0; y < dH; y++)
            {
                if (y - su_y < 0 || y - su_y > H - 1) continue;
                int dog_i = y * dW, cat_i = (y - su_y) * W - su_x;
                for (int x = 0; x < dW; x++, dog_i++, cat_i++)
                {
                    if (x - su_x < 0 || x - su_x > W - 1) continue;
                    if (dog.MyData[dog_i << 1] == 0) continue;
                    if (MyData[cat_i << 1] == 0) continue;
                    byte a_type = dog.MyData[(dog_i << 1) + 1];
                    byte color = MyData[(cat_i << 1) + 1];
                    (bool tryG, byte to) func(byte cn, Dictionary<byte, byte> dic, bool more )
                    {
                        if (dic.TryGetValue(cn, out var to1))
                        {
                            // With more set, the second lookup chains on the first result, so 4
                            // or 5 shift two steps where 2 or 3 shift one.
                            if (more && dic.TryGetValue(to1, out var to2)) to1 = to2;
                            return (true, to1);
                        }
                        return (false, 0);
                    }
                    bool tryGot; byte needTo;
                    // For example, if GetDic(true) maps 7 to 8 and 8 to 9, a row of 7 becomes 8
                    // under code 2 and 9 under code 4. If 8 had no entry, code 4 would also give
                    // 8.
                    if (a_type == 2)
                        (tryGot, needTo) = func(color, up_2, false);
                    else if (a_type == 4)
                        (tryGot, needTo) = func(color, up_2, true);
                    else if (a_type == 3)
                        (tryGot, needTo) = func(color, up_4, false);
                    else if (a_type == 5)
                        (tryGot, needTo) = func(color, up_4, true);
                    else continue;
                    if (tryGot)
                    {
                        if (bottom)
                            MyData[(cat_i << 1) + 1] = needTo;
                        else
                            dog.MyData[(dog_i << 1) + 1] = needTo;
                    }
                }
            }
        }
        /// <summary>
        /// Replaces this map's row with the one whose color MyTable gives for the pair (this row,
        /// dog row). The color is read back from MyTable.Data and turned into a row through
        /// ReactDic.
        /// </summary>
        public void ChangeLayerAttack(PalletMap dog)
        {
            if (MyData == null || dog.MyData == null) return;
            int dW = dog.W, dH = dog.H;
            int su_x = L - dog.L, su_y = T - dog.T;
            int point = 0;
            for (int y = 0; y < dH; y++)
            {
                if (y - su_y < 0 || y - su_y > H - 1) continue;
                int dog_i = y * dW, cat_i = (y - su_y) * W - su_x;
                for (int x = 0; x < dW; x++)
                {
                    if (x - su_x < 0 || x - su_x > W - 1) { dog_i++; cat_i++; continue; }
                    if (dog.MyData[dog_i << 1] == 0) { dog_i++; cat_i++; continue; }
                    if (MyData[cat_i << 1] == 0) { dog_i++; cat_i++; continue; }
                    // Despite their names, thisAlpha and doga hold row bytes here, not alphas.
                    byte thisAlpha = MyData[(cat_i << 1) + 1];
                    var doga = dog.MyData[(dog_i << 1) + 1];
                    if (!MyTable.TryGetPoint_Change(thisAlpha, doga, ref point)) { dog_i++; cat_i++; continue; }
                    int toColor = DalnoBex.ColorBit.GetColorInt_Prime(MyTable.Data, point);
                    // If the color found has no row in ReactDic, the pixel keeps its old row.
                    if (!ReactDic.TryGetValue(toColor, out int toAlpha)) { dog_i++; cat_i++; continue; }
                    MyData[(cat_i << 1) + 1] = (byte)toAlpha;
                    dog_i++; cat_i++;
                }
            }
        }
        /// <summary>
        /// Copies rows into a cloud map: where the cloud's source layer is visible over a pixel
        /// whose row is a key in Changer, the cloud's MyData gets the converted cloud alpha and the
        /// mapped row.
        /// </summary>
        internal void ChangeCloudTry(PMap_CCloud dog, Dictionary<int, int> Changer, ConvData Converter)
        {
            // The cloud's visibility is read from its RGBA refData, because a PMap_CCloud never
            // scans and its MyData starts empty.
            if (MyData == null || dog.refData == null) return;
            int dW = dog.W, dH = dog.H;
            int su_x = L - dog.L, su_y = T - dog.T;
            for (int y = 0; y < dH; y++)
            {
                if (y - su_y < 0 || y - su_y > H - 1) continue;
                int dog_i = y * dW, cat_i = (y - su_y) * W - su_x;
                for (int x = 0; x < dW; x++)
                {
                    if (x - su_x < 0 || x - su_x > W - 1) { dog_i++; cat_i++; continue; }
                    byte doga = dog.refData[(dog_i << 2) + 3];
                    if (doga == 0) { dog_i++; cat_i++; continue; }
                    if (MyData[cat_i << 1] == 0) { dog_i++; cat_i++; continue; }
                    byte thisAlpha = MyData[(cat_i << 1) + 1];
                    if (Changer.TryGetValue(thisAlpha, out int changedAlpha))
                    {
                        // The first match binds the cloud to this map and shares its ReactDic and
                        // MyTable, so the cloud can later render with BaseCreate. If nothing
                        // matches, Parent stays null and the cloud has no table.
                        if (dog.Parent == null)
                        {
                            dog.Parent = this;
                            dog.ReactDic = ReactDic;
                            dog.MyTable = MyTable;
                        }
                        dog.MyData[dog_i << 1] = Converter[doga];
                        dog.MyData[(dog_i << 1) + 1] = (byte)changedAlpha;
                    }
                    dog_i++; cat_i++;
                }
            }
        }
        
        /// <summary>
        /// Blends the cloud's rendered pixels over this map's rendered pixels, with the cloud's
        /// alpha as strength. Only pixels visible in both buffers are touched, so the cloud never
        /// adds pixels where this map is transparent.
        /// </summary>
        internal void CloudComposit(PMap_CCloud dog)
        {
            if (CreateData == null || dog.CreateData == null) return;
            int dW = dog.W, dH = dog.H;
            int su_x = L - dog.L, su_y = T - dog.T;
            for (int y = 0; y < dH; y++)
            {
                if (y - su_y < 0 || y - su_y > H - 1) continue;
                int dog_i = y * dW, cat_i = (y - su_y) * W - su_x;
                for (int x = 0; x < dW; x++)
                {
                    if (x - su_x < 0 || x - su_x > W - 1) { dog_i++; cat_i++; continue; }
                    byte doga = dog.CreateData[(dog_i << 2) + 3];
                    if (doga == 0) { dog_i++; cat_i++; continue; }
                    byte other_a = CreateData[(cat_i << 2) + 3];
                    if (other_a == 0) { dog_i++; cat_i++; continue; }
                    ByteComposite.PixelComposit_Mask(CreateData, cat_i << 2, dog.CreateData, dog_i << 2, doga);
                    dog_i++; cat_i++;
                }
            }
        }
    }
    /// <summary>
    /// Gives every visible source pixel the same row, ignoring ReactDic. The alpha is kept, and a
    /// row above 255 is truncated by the byte cast.
    /// </summary>
    internal class PMap_OneBorder : PalletMap
    {
        protected override bool IsAnotherScan => true;
        public PMap_OneBorder(ICipe ly, Dictionary<int, int> reacts, int row) : base(ly, reacts)
        {
            // For a zero-area layer the scan loops never run, so the null arrays left by the base
            // constructor are not touched.
            OneBorderScan(row);
        }
        public void OneBorderScan(int row)
        {
            int index = 0;
            for (int y = 0; y < H; y++)
                for (int x = 0; x < W; x++)
                {
                    byte alpha = refData[(index << 2) + 3];
                    if (alpha != 0)
                    {
                        MyData[index << 1] = alpha;
                        MyData[(index << 1) + 1] = (byte)row;
                    }
                    index++;
                }
        }
    }
    /// <summary>
    /// Like PMap_OneBorder, but the single row is the one ReactDic gives for a chosen color, and
    /// the scan is not run by the constructor.
    /// </summary>
    internal class PMap_OneReact : PalletMap
    {
        protected override bool IsAnotherScan => true;
        public PMap_OneReact(ICipe ly, Dictionary<int, int> reacts) : base(ly, reacts) { }
        public void OneColorScan(int color)
        {
            // An unknown color leaves MyData all empty; every visible pixel otherwise gets that
            // one row, whatever its own color.
            if (!ReactDic.TryGetValue(color, out int row)) return;
            int index = 0;
            for (int y = 0; y < H; y++)
                for (int x = 0; x < W; x++)
                {
                    byte alpha = refData[(index << 2) + 3];
                    if (alpha != 0)
                    {
                        MyData[index << 1] = alpha;
                        MyData[(index << 1) + 1] = (byte)row;
                    }
                    index++;
                }
        }
    }
    /// <summary>
    /// Passes the source layer through unchanged: no scan, no rendering, and GetLayer returns
    /// refData. CreateData stays null, so the cover, erase and composite methods do nothing on it.
    /// </summary>
    internal class PMap_Straight : PalletMap
    {
        protected override bool IsAnotherScan => true;
        public PMap_Straight(ICipe ly, Dictionary<int, int> reacts) : base(ly, reacts) { }

        public override void BaseCreate(int BaseCode) { }
        public override ICipe GetLayer() => new IceByte(refData, Size, new Pos(Point));
    }
    /// <summary>
    /// Starts with empty MyData; only ChangeCloudTry fills it and sets Parent, ReactDic and
    /// MyTable.
    /// </summary>
    internal class PMap_CCloud : PalletMap
    {
        public PalletMap Parent;
        protected override bool IsAnotherScan => true;
        public PMap_CCloud(ICipe ly, Dictionary<int, int> reacts) : base(ly, reacts) { }

    }

    public class ImageMap
    {
        /// <summary>
        /// Four bytes per pixel, row-major, with alpha at offset 3.
        /// </summary>
        protected byte[] bt;

        protected int W, H;
        protected int L, T;
        protected int Bit => 4;

        /// <summary>
        /// Converts a pixel coordinate to its byte offset and throws on anything outside the image:
        /// with W=10, (3, 2) gives (20 + 3) * 4 = 92.
        /// </summary>
        protected int Index(int x, int y)
        {
            if (x < 0 || x >= W) throw new Exception();
            if (y < 0 || y >= H) throw new Exception();
            return (W * y + x) * Bit;
        }

        public ImageMap(Bitmap img)
        {
            bt = ImageCD.BitmapConvert.ToByteData(img);
            W = img.Width;
            H = img.Height;
            // Centers the image on the origin: W=7 gives L = 3 * -1 = -3.
            L = W / 2 * -1;
            T = H / 2 * -1;
        }
        /// <summary>
        /// p is the center; with p.X=50 and W=7, L is 50 - 3 = 47. The buffer must hold exactly
        /// W*H*4 bytes.
        /// </summary>
        public ImageMap(byte[] b, Size size, Point p)
        {
            bt = b;
            W = size.Width;
            H = size.Height;
            if (bt.Length != W * H * 4) throw new Exception();
            L = p.X - W / 2;
            T = p.Y - H / 2;
        }
        private ImageMap(int w, int h)
        {
            bt = new byte[w * h * 4];
            W = w;
            H = h;
            L = W / 2 * -1;
            T = H / 2 * -1;
        }

        /// <summary>
        /// Converts the buffer on every read of the property.
        /// </summary>
        public Bitmap Bitmap => ImageCD.BitmapConvert.ToBitmap(bt, new Size(W, H));

        /// <summary>
        /// Places cover so its center sits at this image's center shifted by p. With W=100,
        /// cover.W=20 and p.X=5, the cover starts at x=45.
        /// </summary>
        public void CanvasDraw_Cross(ImageMap cover, Point p, float alpha)
        {
            int x = W / 2 - cover.W / 2 + p.X;
            int y = H / 2 - cover.H / 2 + p.Y;
            var point = new Point(x, y);

            // Only a negative start is rejected here. A cover running past the right or bottom
            // edge makes Index throw partway through, after earlier rows have already been drawn.
            if (point.X < 0 || point.Y < 0)
                throw new ExternalException();
            for (int coy = 0; coy < cover.H; coy++)
            {
                for (int cox = 0; cox < cover.W; cox++)
                {
                    int coi = cover.Index(cox, coy);
                    if (cover.bt[coi + 3] == 0) continue;
                    int i = Index(point.X + cox, point.Y + coy);
                    // A transparent target pixel takes the cover pixel with its alpha scaled; any
                    // other target is blended.
                    if (bt[i + 3] == 0)
                        PixelSet(bt, i, cover.bt, coi, alpha);
                    else
                        PixelComposit_Cross(bt, i, cover.bt, coi, alpha);
                }
            }
        }
        /// <summary>
        /// Treats the target as fully opaque and sets its alpha to 255. Each channel is da*cover +
        /// (1-da)*target: da=0.5, cover 1.0 and target 0 give 127 after the byte cast truncates
        /// 127.5.
        /// </summary>
        private static void PixelComposit_Cross(byte[] cat, int c, byte[] dog, int d, float a)
        {
            float da = ((dog[d + 3] / 255.0f) * a);
            float dr = (((float)dog[d + 2]) / 255.0f);
            float dg = (((float)dog[d + 1]) / 255.0f);
            float db = (((float)dog[d]) / 255.0f);
            float ctA = 1.0f;
            float ctR = (((float)cat[c + 2]) / 255.0f);
            float ctG = (((float)cat[c + 1]) / 255.0f);
            float ctB = (((float)cat[c]) / 255.0f);
            cat[c + 3] = 255;
            cat[c + 2] = (byte)(((da * dr + (1.0f - da) * ctA * ctR)) * 255.0f);
            cat[c + 1] = (byte)(((da * dg + (1.0f - da) * ctA * ctG)) * 255.0f);
            cat[c] = (byte)(((da * db + (1.0f - da) * ctA * ctB)) * 255.0f);
        }

        /// <summary>
        /// Copies the three color bytes and scales alpha by a, truncating: alpha 200 with a=0.5
        /// gives 100.
        /// </summary>
        private static void PixelSet(byte[] cat, int c, byte[] dog, int d, float a)
        {
            cat[c + 3] = (byte)(dog[d + 3] * a);
            cat[c + 2] = dog[d + 2];
            cat[c + 1] = dog[d + 1];
            cat[c] = dog[d];
        }

        /// <summary>
        /// Crossfades two maps into this buffer by aligning them through their T and L origins. ssA
        /// weights b and 1 - ssA weights a. Rows that only one map covers are copied from it with
        /// that weight, and rows neither covers are left as they were.
        /// </summary>
        public void CrossCompo2(ImageMap aMap, float aA, ImageMap bMap, float bA, float ssA)
        {
            for (int y = 0; y < H; y++)
            {
                // Row in each source that lines up with row y of this buffer; a value outside
                // 0..H-1 means that source does not cover the row.
                int ayc = T + y - aMap.T;
                int byc = T + y - bMap.T;
                if (-1 < ayc && ayc < aMap.H)
                {
                    if (-1 < byc && byc < bMap.H)
                    {
                        Cross2_WCompo(y, aMap, ayc, aA, bMap, byc, bA, ssA);
                        continue;
                    }
                    // With ssA=0.25, a row covered only by a gets alpha scaled by aA * 0.75.
                    float ssD = (1 - ssA);
                    Cross2_PartCompo(y, aMap, ayc, aA, ssD);
                }
                else if (-1 < byc && byc < bMap.H)
                    Cross2_PartCompo(y, bMap, byc, bA, ssA);
            }
        }
        /// <summary>
        /// Copies one source row with its alpha scaled by tA * ssA, overwriting the target pixels
        /// rather than blending. Columns the source does not cover stay unchanged.
        /// </summary>
        private void Cross2_PartCompo(int h, ImageMap tMap, int th, float tA, float ssA)
        {
            int tc;
            float Alpha = tA * ssA;
            int ch = h * (W);
            int th_row = th * (tMap.W);
            for (int w = 0; w < W; w++)
            {
                tc = L + w - tMap.L;
                if (-1 < tc && tc < tMap.W)
                {
                    var btw = (ch + w) << 2;
                    var ttw = (th_row + tc) << 2;
                    bt[btw] = tMap.bt[ttw];
                    bt[btw + 1] = tMap.bt[ttw + 1];
                    bt[btw + 2] = tMap.bt[ttw + 2];
                    bt[btw + 3] = (byte)(tMap.bt[ttw + 3] * Alpha);
                }
            }
        }
        /// <summary>
        /// Column by column, blends where both sources cover the pixel and copies from whichever
        /// one alone covers it. The single-source alpha factors are computed once per row.
        /// </summary>
        private void Cross2_WCompo(int h, ImageMap aMap, int ah, float aA, ImageMap bMap, int bh, float bA, float ssA)
        {
            int ac, bc;
            int ch = h * (W);
            int ah_row = ah * (aMap.W);
            int bh_row = bh * (bMap.W);
            float lastA = aA * (1f - ssA);
            float latestA = bA * ssA;


            for (int w = 0; w < W; w++)
            {
                ac = L + w - aMap.L;
                bc = L + w - bMap.L;
                if (-1 < ac && ac < aMap.W)
                {
                    if (-1 < bc && bc < bMap.W)
                    {
                        var btw = (ch + w) << 2;
                        var atw = (ah_row + ac) << 2;
                        var btt = (bh_row + bc) << 2;
                        Compo2_PixelCross(bt, btw, aMap.bt, atw, aA, bMap.bt, btt, bA, ssA);
                    }
                    else
                    {
                        var btw = (ch + w) << 2;
                        var atw = (ah_row + ac) << 2;
                        bt[btw] = aMap.bt[atw];
                        bt[btw + 1] = aMap.bt[atw + 1];
                        bt[btw + 2] = aMap.bt[atw + 2];
                        bt[btw + 3] = (byte)(aMap.bt[atw + 3] * lastA);
                    }
                }
                else if (-1 < bc && bc < bMap.W)
                {
                    var btw = (ch + w) << 2;
                    var btt = (bh_row + bc) << 2;
                    bt[btw] = bMap.bt[btt];
                    bt[btw + 1] = bMap.bt[btt + 1];
                    bt[btw + 2] = bMap.bt[btt + 2];
                    bt[btw + 3] = (byte)(bMap.bt[btt + 3] * latestA);
                }
            }
        }

        /// <summary>
        /// aw and bw are each source's effective weight. The color is a source-over blend of b on
        /// a, divided by the union alpha cta, while the written alpha is the plain sum aw+bw. For
        /// example, with aw=0.5 and bw=0.5, cta=0.75, so b gets 2/3 of the color, a gets 1/3, and
        /// the alpha is 255.
        /// </summary>
        private static void Compo2_PixelCross(byte[] cat, int c, byte[] abyte, int ai, float aAlpha, byte[] bbyte, int bi, float bAlpha, float ssA)
        {
            float aw = ((abyte[ai + 3] / 255.0f) * aAlpha * (1f - ssA));
            float ar = (((float)abyte[ai + 2]) / 255.0f);
            float ag = (((float)abyte[ai + 1]) / 255.0f);
            float ab = (((float)abyte[ai + 0]) / 255.0f);
            float bw = ((bbyte[bi + 3] / 255.0f) * bAlpha * ssA);
            float br = (((float)bbyte[bi + 2]) / 255.0f);
            float bg = (((float)bbyte[bi + 1]) / 255.0f);
            float bb = (((float)bbyte[bi]) / 255.0f);

            // When neither source contributes, the target pixel is left as it was, which also
            // avoids dividing by a zero cta.
            if (aw == 0 && bw == 0) return;


            float cta = (1.0f - (1.0f - aw) * (1.0f - bw));
            float ctb = (aw + bw);

            cat[c + 3] = (byte)(ctb * 255.0f);
            cat[c + 2] = (byte)(((bw * br + (1f - bw) * aw * ar)) / cta * 255.0f);
            cat[c + 1] = (byte)(((bw * bg + (1f - bw) * aw * ag)) / cta * 255.0f);
            cat[c + 0] = (byte)(((bw * bb + (1f - bw) * aw * ab)) / cta * 255.0f);
        }

        /// <summary>
        /// Returns the image with its fully transparent border rows and columns removed. If every
        /// row is empty, it returns ZeroSizeData instead.
        /// </summary>
        public IceImage GetZeroCutData()
        {
            int top_size = _UpZeroSize(true);
            if (top_size == H) return new ZeroSizeData();
            // Only reached when at least one pixel is visible, so the left and right counts
            // together are less than W and the cropped size is positive.
            int bt_size = _UpZeroSize(false);
            int left_size = _SideZeroSize(true);
            int right_size = _SideZeroSize(false);

            int w = W - left_size - right_size;
            int h = H - top_size - bt_size;
            var imgmap = new ImageMap(w, h);
            // Each cropped row is copied as one run of w*4 bytes, since rows are contiguous in
            // both buffers.
            int offW = w * 4;
            for (int hi = 0; hi < h; hi++)
            {
                int sbi = Index(left_size, top_size + hi);
                int cbi = imgmap.Index(0, hi);
                for (int wi = 0; wi < offW; wi++)
                    imgmap.bt[cbi + wi] = bt[sbi + wi];
            }
            var image = imgmap.Bitmap;

            // Shift of the cropped image's center from the original center, truncated toward zero:
            // 10 empty columns on the left and 4 on the right give cx = 3.
            int cx = (left_size - right_size) / 2;
            int cy = (top_size - bt_size) / 2;
            return new IceByte(image, new Point(cx, cy));
        }
        /// <summary>
        /// Counts fully transparent rows from the top, or from the bottom when Top is false. It
        /// stops at the first row with any visible pixel and returns H when every row is empty.
        /// </summary>
        private int _UpZeroSize(bool Top)
        {
            int size = -1;
            while (true)
            {
                size++;
                if (size == H) return size;
                for (int x = 0; x < W; x++)
                {
                    int y = size;
                    if (!Top) y = H - size - 1;
                    int i = Index(x, y);
                    if (bt[i + 3] != 0) return size;
                }
            }
        }
        /// <summary>
        /// Same count for columns, from the left or the right, returning W when every column is
        /// empty.
        /// </summary>
        private int _SideZeroSize(bool Left)
        {
            int size = -1;
            while (true)
            {
                size++;
                if (size == W) return size;
                for (int y = 0; y < H; y++)
                {
                    int x = size;
                    if (!Left) x = W - size - 1;
                    int i = Index(x, y);
                    if (bt[i + 3] != 0) return size;
                }
            }
        }
    }

    public class ImageMapLC : ImageMap
    {
        public ImageMapLC(byte[] b, Size size, Point p) : base(b, size, p) { }

        /// <summary>
        /// Wherever dog is visible over a visible pixel of this image, blends the single pixel at
        /// offset 0 of three onto it. The strength is dog's alpha remapped through Convert; the
        /// variable named color holds that strength, not a color.
        /// </summary>
        public void CloudChange(ImageMapLC dog, byte[] three, ConvData Convert)
        {
            if (bt == null || dog.bt == null) return;
            int dW = dog.W, dH = dog.H;
            int su_x = L - dog.L, su_y = T - dog.T;
            for (int y = 0; y < dH; y++)
            {
                if (y - su_y < 0 || y - su_y > H - 1) continue;
                int dog_i = y * dW, my_i = (y - su_y) * W - su_x;
                for (int x = 0; x < dW; x++)
                {
                    if (x - su_x < 0 || x - su_x > W - 1) { dog_i++; my_i++; continue; }
                    byte doga = dog.bt[(dog_i << 2) + 3];
                    if (doga == 0) { dog_i++; my_i++; continue; }
                    if (bt[(my_i << 2) + 3] == 0) { dog_i++; my_i++; continue; }
                    byte color = Convert[doga];
                    ImageCD.ByteComposite.PixelComposit_Mask(bt, my_i << 2, three, 0, color);
                    dog_i++;
                    my_i++;
                }
            }
        }
    }
}

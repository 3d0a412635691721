/*
 * Holds one image layer: its bounds, blend settings, flags, extra data and channel list. Reading
 * runs in two steps: the constructor parses the layer record, and SecondRead later points each
 * channel at its pixel data. FullData merges the channels and an optional mask into one
 * four-byte-per-pixel buffer. For writing, InfoSize rebuilds ExData and sizes the record, DataSize
 * sizes the channel data, and WriteInfo and WriteChannel then emit both. WriteInfo writes ExData,
 * so for a layer built in code InfoSize must be called first.
 */
using ImageCD;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace PsdConvert
{
    public class LayerData
    {
        private string name;
        public string Sig;
        public string BlendMode;
        public int chanNum;
        public int X;
        public int Y;
        public int W;
        public int H;
        public byte Opacity;
        public Point CenterPoint;
        /// <summary>
        /// Bit 1, bit 2 (hidden) and bit 16 (section marker) are packed by SetFlag.
        /// </summary>
        private byte flag;
        public bool IsTop;
        public bool IsUnder;
        public bool Clipping;
        public bool SetOpen;
        public byte[] ExData;
        public byte[] TailData;
        /// <summary>
        /// Set when a channel with ID -2 is listed, so MaskRead can later give it a rectangle.
        /// </summary>
        private Mask_Channel Mask;

        public string Name
        {
            // A null name reads as "no name", which is also what ExtraCreate writes.
            get { return name ?? "no name"; }
            set { name = value; }
        }

        public Size Size => new Size(W, H);

        public byte Flag => flag;

        public bool Visible => (flag & 2) == 0;

        public bool IsSet => IsUnder || IsTop;

        /// <summary>
        /// Uses the last channel with ID -1. Unknown IDs are read as Alpha_Channel, so they count
        /// too. Returns one byte per pixel, or null when there is no such channel.
        /// </summary>
        public byte[] AlphaData
        {
            get
            {
                ChannelData alpha = null;
                foreach (ChannelData c in channels)
                {
                    if (c.ID == -1) alpha = c;
                }
                if (alpha != null)
                {
                    byte[] bt = new byte[W * H];
                    alpha.ByteOperate8(bt);
                    return bt;
                }
                return null;
            }
        }

        public Bitmap AlphaBitmap
        {
            get
            {
                ChannelData alpha = null;
                foreach (ChannelData c in channels)
                {
                    if (c.ID == -1) alpha = c;
                }
                if (alpha != null) return alpha.AlphaMap;
                return null;
            }
        }

        public byte[] FullData
        {
            get
            {
                byte[] bt = new byte[W * H * 4];
                //透明チャンネルの無いレイヤーは不透明
                if (!channels.Exists(c => c.ID == -1)) for (int i = 3; i < bt.Length; i += 4) bt[i] = 255;
                Mask_Channel mask = null;
                foreach (ChannelData d in channels)
                {
                    // Each other channel writes its own slot. Two channels that share a slot, such
                    // as two with ID -1, overwrite each other in list order.
                    if (d is Mask_Channel) mask = (Mask_Channel)d;
                    else d.ByteOperate32(bt);
                }
                if (mask != null)
                {
                    // The mask origin is made relative to the layer; for example, a layer at X=10
                    // with a mask at X=15 gives an offset of 5.
                    Point offset = new Point(mask.X - X, mask.Y - Y);
                    byte[] mBytes = new byte[mask.W * mask.H];
                    mask.ByteOperate8(mBytes);
                    ByteComposite.ByteMask(bt, new Size(W, H), offset, mBytes, new Size(mask.W, mask.H));
                }
                return bt;
            }
        }

        public Bitmap Bitmap => Reader.ImageFromByte(FullData, Size);

        /// <summary>
        /// Holds the compression value of the last channel read by SecondRead.
        /// </summary>
        private int compression = 1;
        public List<ChannelData> channels = new List<ChannelData>();

        /// <summary>
        /// Defaults for a layer built in code; chanNum 4 matches the four channels SetChannels
        /// adds.
        /// </summary>
        public LayerData()
        {
            Sig = "8BIM";
            BlendMode = "norm";
            chanNum = 4;
        }

        /// <summary>
        /// For example, covr true and unvs false on a layer with IsSet give 16 | 0 | 1 = 17.
        /// </summary>
        public void SetFlag(bool covr, bool unvs)
        {
            int a = covr ? 1 : 0;
            int b = unvs ? 2 : 0;
            int c = IsSet ? 16 : 0;
            flag = (byte)(c | b | a);
        }

        /// <summary>
        /// Appends B, G, R and A channels built from a four-byte-per-pixel buffer of W × H pixels;
        /// existing channels stay in the list.
        /// </summary>
        public void SetChannels(byte[] bts)
        {
            ChannelFourRoad road = new ChannelFourRoad();
            road.Operation(this, bts);
        }

        /// <summary>
        /// Reads top, left, bottom and right as 4-byte values. Each channel entry is a 2-byte ID
        /// and a 4-byte data size. Then come the signature, blend mode, opacity, clipping, flags, a
        /// filler byte and the length-prefixed extra data.
        /// </summary>
        internal LayerData(byte[] read, ref long I, int pW, int pH)
        {
            //レイヤーの範囲
            this.Y = Reader.ReadInt(read, ref I, 4);
            this.X = Reader.ReadInt(read, ref I, 4);
            var Y = Reader.ReadInt(read, ref I, 4);
            var X = Reader.ReadInt(read, ref I, 4);
            W = Math.Abs(X - this.X);
            H = Math.Abs(Y - this.Y);
            
            // Layer centre relative to canvas centre; for example, X=10 and W=20 on a canvas 100
            // wide give 10 + 10 - 50 = -30.
            CenterPoint = new Point(this.X + W / 2 - pW / 2, this.Y + H / 2 - pH / 2);
            
            chanNum = Reader.ReadInt(read, ref I, 2);
            for (int i = 0; i < chanNum; i++)
            {
                ChannelData data = null;

                var id = Reader.ReadShort(read, ref I, 2);
                if (id == -2) { Mask = new Mask_Channel(this); data = Mask; }
                else if (id == -1) { data = new Alpha_Channel(this); }
                else if (id == 0) { data = new R_Channel(this); }
                else if (id == 1) { data = new G_Channel(this); }
                else if (id == 2) { data = new B_Channel(this); }

                // Any ID other than -2 to 2 is kept as an alpha-type channel, so it is written
                // back with ID -1.
                if (data == null) { data = new Alpha_Channel(this); }

                // Only the size is known here; the channel's bytes follow all layer records and
                // are reached through SecondRead.
                data.DataSize = Reader.ReadUInt(read, ref I, 4);
                channels.Add(data);
            }

            Sig = Reader.ReadEncode(read, ref I, 4);
            BlendMode = Reader.ReadEncode(read, ref I, 4);
            Opacity = Reader.ReadByte(read, ref I, 1);
            if (Reader.ReadInt(read, ref I, 1) == 1) { Clipping = true; }

            flag = Reader.ReadByte(read, ref I, 1);
            Reader.ReadInt(read, ref I, 1); //Skip Filler

            var exLen = Reader.ReadInt(read, ref I, 4);
            // Rejects a negative length or one running past the buffer before the copy.
            if (exLen < 0 || exLen > read.Length - I) throw new InvalidDataException();
            ExData = new byte[exLen];
            Array.Copy(read, I, ExData, 0, exLen); I += exLen;
            ExtraRead();
        }

        public void SecondRead(byte[] read, ref long I)
        {
            for (int i = 0; i < channels.Count; i++)
            {
                var p = I;
                compression = Reader.ReadInt(read, ref I, 2);
                channels[i].SizesRead(read, ref I, compression);
                channels[i].DataRead_Set(read, ref I);
                I = p + channels[i].DataSize;
            }
        }

        

        /// <summary>
        /// 18 is four bounds plus the channel count, each channel adds a 2-byte ID and a 4-byte
        /// size, and 12 covers the signature, blend mode, opacity, clipping, flag and filler. The
        /// extra data adds its 4-byte length plus its bytes, matching WriteInfo.
        /// </summary>
        public int InfoSize()
        {
            //Header
            int M = 0 + 18 + (channels.Count * 6) + 12;
            //ExData
            ExtraCreate();
            return M + (4 + ExData.Length);
        }

        public int DataSize()
        {
            int data = 0;
            foreach (ChannelData d in channels){ data += (int)d.WriteDataSize; }
            return data;
        }

        public void WriteInfo(byte[] bt, ref long I)
        {
            // Bottom and right are recomputed as Y + H and X + W, so W and H decide the written
            // bounds.
            Writer.WriteInt(bt, ref I, 4, Y);
            Writer.WriteInt(bt, ref I, 4, X);
            Writer.WriteInt(bt, ref I, 4, Y + H);
            Writer.WriteInt(bt, ref I, 4, X + W);

            Writer.WriteInt(bt, ref I, 2, channels.Count);
            foreach (var c in channels)
            {
                Writer.WriteInt(bt, ref I, 2, c.ID);
                // The size comes from WriteDataSize, so it matches what WriteChannel writes.
                Writer.WriteUInt(bt, ref I, 4, c.WriteDataSize);
            }

            Writer.WriteString(bt, ref I, Sig);
            Writer.WriteString(bt, ref I, BlendMode);

            Writer.WriteInt(bt, ref I, 1, Opacity);
            if (Clipping) Writer.WriteInt(bt, ref I, 1, 1);
            else Writer.WriteInt(bt, ref I, 1, 0);

            Writer.WriteInt(bt, ref I, 1, Flag);
            Writer.WriteInt(bt, ref I, 1, 0);

            Writer.WriteInt(bt, ref I, 4, ExData.Length);
            ExData.CopyTo(bt, I);
            I += ExData.Length;

        }

        public void WriteChannel(byte[] bt, ref long I)
        {
            foreach (var c in channels)
            {
                c.WriteData(bt, ref I);
            }
        }

        #region Ex

        /// <summary>
        /// The extra data holds, in order, a length-prefixed mask block, a length-prefixed
        /// blend-range block that is skipped, a length-prefixed name padded by FourBaiSkip, and
        /// trailing records kept in TailData.
        /// </summary>
        void ExtraRead()
        {
            if (ExData == null) return;
            long I = 0;

            var MaskSize = Reader.ReadInt(ExData, ref I, 4);
            if (MaskSize < 0 || MaskSize > ExData.Length - I) throw new InvalidDataException();
            if (MaskSize != 0)
            {
                byte[] mBytes = new byte[MaskSize];
                for (int i = 0; i < mBytes.Length; i++) { mBytes[i] = ExData[I + i]; }
                MaskRead(mBytes);
                I += MaskSize;
            }

            //BlendRangeData
            var rangeSize = Reader.ReadInt(ExData, ref I, 4);
            if (rangeSize < 0 || rangeSize > ExData.Length - I) throw new InvalidDataException();
            I += rangeSize;
            //LayerName
            var nameLen = Reader.ReadInt(ExData, ref I, 1);
            Name = Reader.ReadEncode(ExData, ref I, nameLen);
            Reader.FourBaiSkip(ref I);

            //TailData
            var size = (ExData.Length - (int)I);
            TailData = new byte[size];
            Array.Copy(ExData, I, TailData, 0, size);
            TailRead();
        }

        void MaskRead(byte[] bt)
        {
            long i = 0;
            // Rectangles shorter than 16 bytes are ignored, leaving the mask at zero size.
            if (bt.Length >= 16)
            {
                var t = Reader.ReadInt(bt, ref i, 4);
                var l = Reader.ReadInt(bt, ref i, 4);
                var b = Reader.ReadInt(bt, ref i, 4);
                var r = Reader.ReadInt(bt, ref i, 4);
                Mask.SizeSet(t, l, b, r);
            }
        }

        /// <summary>
        /// Checks every position for the bytes of "8BIM" followed by the key "lsct". Each match
        /// skips a 4-byte length and reads the section type into IsUnder, IsTop and SetOpen.
        /// </summary>
        void TailRead()
        {
            if (TailData == null) return;
            //　8BIM　lsct
            for (int i = 0; i < TailData.Length; i++)
            {
                if (TailData[i] == 0x38 && i + 3 < TailData.Length
                    && TailData[i + 1] == 0x42 && TailData[i + 2] == 0x49 && TailData[i + 3] == 0x4D)
                {
                    long p = i + 4;
                    if (Reader.ReadEncode(TailData, ref p, 4) == "lsct")
                    {
                        Reader.ReadInt(TailData, ref p, 4); //Len
                        var type = Reader.ReadInt(TailData, ref p, 4);

                        if (type == 3) IsUnder = true; //セットファイル
                        else if (type == 2) IsTop = true; //閉じ
                        else if (type == 1) { IsTop = true; SetOpen = true; } //開き
                    }
                }
            }
        }

        
        /// <summary>
        /// Rebuilds ExData with zero-length mask and blend-range blocks, the name, and a section
        /// record only when IsSet. The same FourBaiSkip is applied to the sizing index and the
        /// write position, so the array fits exactly.
        /// </summary>
        void ExtraCreate()
        {
            byte[] namebts = Writer.GetStringBytes(Name);

            byte[] tailbts = new byte[0];
            // Type 3 for IsUnder, otherwise 1 when SetOpen and 2 when not, mirroring the values
            // TailRead accepts.
            if (IsSet) tailbts = CreateTail2((byte)(IsUnder ? 3 : (SetOpen ? 1 : 2)));

            long index = 0;
            //MaskData + BlendData
            index += (4 + 4);
            //LayerName
            index += 1 + namebts.Length;
            Reader.FourBaiSkip(ref index);
            //TailData
            index += tailbts.Length;

            byte[] bt = new byte[index];
            // Writing starts at 8, so the mask and blend-range lengths stay zero.
            long I = 8;

            Writer.WriteInt(bt, ref I, 1, namebts.Length);
            Writer.WriteByte(bt, ref I, namebts);
            Reader.FourBaiSkip(ref I);
            Writer.WriteByte(bt, ref I, tailbts);

            ExData = bt;
        }

        static byte[] CreateTail1()
        {
            return new byte[16];
        }

        /// <summary>
        /// 16 bytes: the signature and key, a 4-byte length whose last byte is 4, and a 4-byte type
        /// whose last byte is flag.
        /// </summary>
        static byte[] CreateTail2(byte flag)
        {
            byte[] all = new byte[16];
            byte[] s = Writer.GetStringBytes("8BIMlsct");
            long i = 0;
            Writer.WriteByte(all, ref i, s);
            all[11] = 0x04;

            all[15] = flag;
            return all;
        }
        #endregion
    }
}

/*
 * Stores the image channels of one layer, one byte per pixel per channel, as rows of
 * PackBits-style run-length packets, and moves them to and from four-byte-per-pixel buffers. When
 * a file is read, SizesRead sizes the rows and then DataRead_Set records where the packed bytes
 * start. The rows are copied on the first read of Data. The decoders then write each channel into
 * its own byte of every pixel. For output, RleDataCreate, FourChangelCreate and ChannelFourRoad
 * split a four-byte-per-pixel buffer into channels and encode each row. WriteDataSize and
 * WriteData then lay the rows out again.
 */
using ImageCD;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace PsdConvert
{
    /// <summary>
    /// ID 0 with bit 2 puts red at byte offset 2 of each pixel, with green at 1 and blue at 0, so
    /// the four-byte buffers used here are ordered B, G, R, A.
    /// </summary>
    public class R_Channel : ChannelData
    {
        public R_Channel(LayerData ly)
        {
            this.LyData = ly;
        }

        public override short ID => 0;
        public override short bit => 2;
    }

    public class G_Channel : ChannelData
    {
        public G_Channel(LayerData ly)
        {
            this.LyData = ly;
        }

        public override short ID => 1;
        public override short bit => 1;
    }

    public class B_Channel : ChannelData
    {
        public B_Channel(LayerData ly)
        {
            this.LyData = ly;
        }

        public override short ID => 2;
        public override short bit => 0;
    }

    /// <summary>
    /// Keeps the base ID -1 and bit 3, the fourth byte of every pixel.
    /// </summary>
    public class Alpha_Channel : ChannelData
    {
        public Alpha_Channel(LayerData ly)
        {
            this.LyData = ly;
        }
    }

    /// <summary>
    /// Decodes against its own rectangle rather than the layer's, because LayerW and LayerH return
    /// the W and H set by SizeSet.
    /// </summary>
    public class Mask_Channel : ChannelData
    {
        protected override int LayerW => W;
        protected override int LayerH => H;
        public override short ID => -2;

        public int X; public int Y; public int W; public int H;

        public Mask_Channel(LayerData ly)
        {
            this.LyData = ly;
        }

        /// <summary>
        /// Arguments come in top, left, bottom, right order, and Abs keeps the size positive if the
        /// edges are reversed; for example t=10 and b=30 give Y=10 and H=20.
        /// </summary>
        public void SizeSet(int t, int l, int b, int r)
        {
            X = l; Y = t;
            W = Math.Abs(r - l);
            H = Math.Abs(t - b);
        }
    }

    public abstract class ChannelData
    {
        protected LayerData LyData;
        public uint DataSize;
        /// <summary>
        /// Set to false by SizesRead, meaning the row arrays have been sized but not filled; it is
        /// true once they are filled or were set directly, so the Data getter copies at most once.
        /// </summary>
        private bool dataReading = true;
        private bool raw;

        /// <summary>
        /// Refers to the whole input buffer rather than a copy; dataStart is the offset of this
        /// channel's packed rows within it.
        /// </summary>
        private byte[] Prime;
        public long dataStart;

        private byte[][] data;

        protected virtual int LayerW => LyData.W;
        protected virtual int LayerH => LyData.H;

        public virtual short ID => -1;
        /// <summary>
        /// Byte offset of this channel inside each four-byte pixel; the base value 3 is the alpha
        /// slot.
        /// </summary>
        public virtual short bit => 3;

        /// <summary>
        /// Returns null until SizesRead, RleDataCreate or SetDirectRLE has created the rows; the
        /// first read after SizesRead fills them from the buffer.
        /// </summary>
        public byte[][] Data
        {
            get {
                if (data == null) return null;
                if (!dataReading) DataRead_Run();
                return data;
            }
        }

        // 先ずこっち
        public void SizesRead(byte[] read, ref long I, int compression)
        {
            raw = compression == 0;
            // Run-length data needs 2 * LayerH bytes of row counts to be left in the buffer.
            if (!raw && (long)LayerH * 2 > read.Length - I) throw new InvalidDataException();
            data = new byte[LayerH][];
            // Height分のバイト数情報を得る。
            long total = 0;
            for (int a = 0; a < LayerH; a++)
            {
                var len = raw ? (uint)LayerW : Reader.ReadUInt(read, ref I, 2);
                total += len;
                // The running total of the row lengths is checked against the buffer length, so a
                // corrupt count cannot make the rows allocate more than the file holds.
                if (total > read.Length) throw new InvalidDataException();
                data[a] = new byte[len];
            }

            dataReading = false;
        }
        
        // 後にこっち
        public void DataRead_Set(byte[] read, ref long I)
        {
            Prime = read;
            dataStart = I;
            I += DataSize;
        }

        public void DataRead_Run()
        {
            // Rows are filled in order from dataStart, using the lengths fixed by SizesRead. Bytes
            // past the end of the buffer are skipped, so those positions stay zero.
            long index = dataStart;
            for (int a = 0; a < data.Length; a++)
            {
                for (int i = 0; i < data[a].Length; i++)
                {
                    if (index < Prime.Length)
                    {
                        data[a][i] = Prime[index];
                        index++;
                    }
                }
                //無圧縮の行はRLEにして持つ
                if (raw) data[a] = RLECreate2(data[a]);
            }

            // Stops the Data getter from running this again, which would copy the raw bytes and
            // encode them a second time.
            dataReading = true;
        }

        public void ByteOperate32(byte[] bt)
        {
            ByteOperate32(bt, bit);
        }

        /// <summary>
        /// Decodes each row's packets into bt at index * 4 + bit, where row h starts at pixel h *
        /// LayerW, so bt must be a four-byte-per-pixel buffer of this channel's size. A header of
        /// 129–255 repeats the next byte; 0–127 starts a run of literal bytes. Nothing is done if
        /// Data is null.
        /// </summary>
        public void ByteOperate32(byte[] bt, short bit)
        {
            if (this.Data == null) return;
            short bitb = bit;

            for (int h = 0; h < LayerH; h++)
            {
                Byte[] zuruValues = Data[h];
                int index = h * LayerW;

                int count = 0;
                RLEMode mode = RLEMode.Ready;
                for (int i = 0; i < zuruValues.Length; i++)
                {
                    // Passing this check also keeps index * 4 + bitb in range for the literal
                    // write below, because bitb is at most 3.
                    if (index * 4 + 4 > bt.Length) break;

                    if (mode == RLEMode.Ready)
                    {
                        // A header of 128 carries no data and is skipped.
                        if (zuruValues[i] == 128) continue;
                        bool minus = ((zuruValues[i] & 0b1000_0000) > 0);

                        if (minus)
                        {
                            // For example, header 0xFE (254) gives 257 - 254 = 3 copies of the
                            // next byte.
                            count = 257 - (zuruValues[i]);
                            mode = RLEMode.Count;
                        }
                        else
                        {
                            // For example, header 2 gives 3 literal bytes that follow.
                            count = (zuruValues[i] + 1);
                            mode = RLEMode.Zero;
                        }
                    }
                    else if (mode == RLEMode.Count)
                    {
                        for (int j = 0; j < count && index * 4 + bitb < bt.Length; j++)
                        {
                            bt[index * 4 + bitb] = zuruValues[i];
                            index++;
                        }

                        // Only one value byte follows a repeat header, so the next byte is a new
                        // header.
                        mode = RLEMode.Ready;
                    }
                    else if (mode == RLEMode.Zero)
                    {
                        bt[index * 4 + bitb] = zuruValues[i];
                        count--;
                        index++;
                        if (count == 0)
                        {
                            mode = RLEMode.Ready;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same decoding as ByteOperate32, but with one byte per pixel, for alpha and mask buffers
        /// of width × height. Writes past the end of bt are dropped while index keeps counting.
        /// </summary>
        public void ByteOperate8(byte[] bt)
        {
            if (this.Data == null) return;

            for (int h = 0; h < LayerH; h++)
            {
                Byte[] zuruValues = Data[h];
                int index = h * LayerW;

                int count = 0;
                RLEMode mode = RLEMode.Ready;
                for (int i = 0; i < zuruValues.Length; i++)
                {
                    if (mode == RLEMode.Ready)
                    {
                        if (zuruValues[i] == 128) continue;
                        bool minus = ((zuruValues[i] & 0b1000_0000) > 0);

                        if (minus)
                        {
                            count = 257 - (zuruValues[i]);
                            mode = RLEMode.Count;
                        }
                        else
                        {
                            count = (zuruValues[i] + 1);
                            mode = RLEMode.Zero;
                        }
                    }
                    else if (mode == RLEMode.Count)
                    {
                        for (int j = 0; j < count && index < bt.Length; j++)
                        {
                            bt[index] = zuruValues[i];
                            index++;
                        }

                        mode = RLEMode.Ready;
                    }
                    else if (mode == RLEMode.Zero)
                    {
                        if (index < bt.Length) bt[index] = zuruValues[i];
                        count--;
                        index++;
                        if (count == 0)
                        {
                            mode = RLEMode.Ready;
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Writes this channel into slot 3 whatever its own bit, with the other bytes left zero, so
        /// any channel comes out as a transparency map of the layer's size.
        /// </summary>
        public Bitmap AlphaMap
        {
            get {
                if (this.Data == null) return null;
                byte[] bt = new byte[LayerW * 4 * LayerH];
                ByteOperate32(bt, 3);

                return Reader.ImageFromByte(bt, new Size(LayerW, LayerH));
            }
        }

        /// <summary>
        /// bitmap holds four bytes per pixel and must have at least LayerW * LayerH * 4 bytes. Each
        /// row takes this channel's byte of every pixel and is encoded. A null bitmap or a height
        /// below 1 leaves the rows unchanged.
        /// </summary>
        public void RleDataCreate(byte[] bitmap)
        {
            if (LayerH < 1)return;
            if (bitmap == null) return;

            data = new byte[LayerH][];

            for (int a = 0; a < data.Length; a++)
            {
                byte[] bt = new byte[LayerW];
                for (int i = 0; i < bt.Length; i++)
                {
                    int hi = bit;
                    bt[i] = bitmap[(a * LayerW + i) * 4 + hi];
                }
                data[a] = RLECreate2(bt);
            }
        }

        static List<byte> RLECreate(byte[] prime)
        {
            List<byte> bytes = new List<byte>();

            int ind = 0;
            do
            {
                RLEMode mode = RLEMode.Count;

                int count = 0;
                byte[] temp = new byte[128];
                for (int i = 0; i < temp.Length; i++)
                {
                    count = i + 1;
                    if (i == 0)
                    {
                        temp[0] = prime[ind];
                    }
                    else if (mode == RLEMode.Count)
                    {
                        if (prime[ind] != temp[0])
                        {
                            if (i == 1)
                            {
                                mode = RLEMode.Zero;
                                temp[i] = prime[ind];
                            }
                            else { count--; break; }
                        }
                    }
                    else if (prime[ind] != temp[i - 1])
                    {
                        temp[i] = prime[ind];
                    }
                    else { count--; break; }

                    ind++;
                    if (ind == prime.Length) break;
                }

                if (mode == RLEMode.Count && count > 1)
                {
                    bytes.Add((byte)(257 - count));
                    bytes.Add(temp[0]);
                }
                else
                {
                    bytes.Add((byte)(count - 1));
                    for (int j = 0; j < count; j++) { bytes.Add(temp[j]); }
                }
            }
            while (ind != prime.Length);

            return bytes;
        }

        /// <summary>
        /// Splits a non-empty row into packets of at most 128 source bytes. For example, {5,5,5,7}
        /// gives a run of three 5s written as 254, 5, followed by a single 7 written as the literal
        /// 0, 7.
        /// </summary>
        static byte[] RLECreate2(byte[] prime)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter binary = new BinaryWriter(stream);

            int ind = 0;
            do
            {
                RLEMode mode = RLEMode.Count;

                int count = 0;
                byte[] temp = new byte[128];
                for (int i = 0; i < temp.Length; i++)
                {
                    count = i + 1;
                    if (i == 0)
                    {
                        temp[0] = prime[ind];
                    }
                    else if (mode == RLEMode.Count)
                    {
                        // A run ends at the first differing byte after two or more equal ones.
                        // That byte is not consumed, because ind is not advanced, so it starts the
                        // next packet.
                        if (prime[ind] != temp[0])
                        {
                            // If the second byte already differs, the packet becomes a literal.
                            if (i == 1)
                            {
                                mode = RLEMode.Zero;
                                temp[i] = prime[ind];
                            }
                            else { count--; break; }
                        }
                    }
                    else if (prime[ind] != temp[i - 1])
                    {
                        // A literal keeps taking bytes until one equals its predecessor. That
                        // repeated byte is left for the next packet, which can then begin a run.
                        temp[i] = prime[ind];
                    }
                    else { count--; break; }

                    ind++;
                    if (ind == prime.Length) break;
                }

                // A run of count bytes is written as 257 - count and one value, for example 3
                // becomes 254. A lone byte is written as literal header 0 and then the byte.
                if (mode == RLEMode.Count && count > 1)
                {
                    binary.Write((byte)(257 - count));
                    binary.Write(temp[0]);
                }
                else
                {
                    binary.Write((byte)(count - 1));
                    binary.Write(temp, 0, count);
                }
            }
            while (ind != prime.Length);

            // The bytes are taken before the writer is closed, because closing it also closes the
            // stream.
            var result = stream.ToArray();
            binary.Close();
            return result;
        }

        /// <summary>
        /// Takes rows that are already encoded. dataReading stays true, so Data returns them
        /// unchanged. The row count should equal LayerH, because WriteDataSize counts LayerH row
        /// counts.
        /// </summary>
        internal void SetDirectRLE(byte[][] d)
        {
            data = d;
        }





        /// <summary>
        /// Counts the compression field (2 bytes), one 2-byte count per row and the packed bytes.
        /// For example, 2 rows of 4 and 2 bytes give 2 + 4 + 6 = 12. A zero-height channel has only
        /// the compression field.
        /// </summary>
        public uint WriteDataSize
        {
            get
            {
                if (LayerH == 0) return 2;

                int A = 2;
                int B = LayerH * 2;
                int C = 0; for (int i = 0; i < Data.Length; i++) { C += Data[i].Length; }
                return (uint)(A + B + C);
            }
        }

        /// <summary>
        /// Layout matches WriteDataSize byte for byte: compression 1 (run-length), all row counts,
        /// then all rows. A zero-height channel writes compression 0 and stops.
        /// </summary>
        public void WriteData(byte[] bt, ref long I)
        {
            if (LayerH > 0)
                Writer.WriteInt(bt, ref I, 2, 1);
            else
            {
                Writer.WriteInt(bt, ref I, 2, 0);
                return;
            }

            foreach (var d in Data)
            {
                Writer.WriteInt(bt, ref I, 2, d.Length);
            }
            foreach (var d in Data)
            {
                for (int i = 0; i < d.Length; i++)
                {
                    bt[I] = d[i];
                    I++;
                }
            }
        }

    }

    static class FourChangelCreate
    {
        /// <summary>
        /// Adds alpha, R, G and B in that order, each encoded from the same four-byte-per-pixel
        /// buffer.
        /// </summary>
        internal static void Old(LayerData ly, byte[] bts)
        {
            Alpha_Channel a = new Alpha_Channel(ly);
            a.RleDataCreate(bts); ly.channels.Add(a);

            R_Channel r = new R_Channel(ly);
            r.RleDataCreate(bts); ly.channels.Add(r);

            G_Channel g = new G_Channel(ly);
            g.RleDataCreate(bts); ly.channels.Add(g);

            B_Channel b = new B_Channel(ly);
            b.RleDataCreate(bts); ly.channels.Add(b);
        }
    }


    /// <summary>
    /// Splits a four-byte-per-pixel buffer into B, G, R and A rows in a single pass over the bytes,
    /// then encodes every row and attaches the four channels to the layer.
    /// </summary>
    class ChannelFourRoad
    {
        internal void Operation(LayerData ly, byte[] bitmap)
        {
            int LayerW = ly.W;
            int LayerH = ly.H;
            // A size below 1 or a null buffer adds no channels.
            if (LayerW < 1 || LayerH < 1) return;
            if (bitmap == null) return;
            



            // bitmap must not hold more than W * H * 4 bytes, because after the last row Now
            // becomes null. If it holds fewer, the remaining samples stay zero.
            ChainChain cc = new ChainChain(LayerH, LayerW);
            for (int i = 0; i < bitmap.Length; i++)
            {
                cc.SetByte(bitmap[i]);
            }

            CreateChannels(ly, cc);
        }

        /// <summary>
        /// Channels go into the list in B, G, R, A order, which is also the order WriteChannel
        /// writes them. GetBitLines indexes follow FourChain's array in the same order.
        /// </summary>
        private void CreateChannels(LayerData ly, ChainChain cc)
        {
            B_Channel b = new B_Channel(ly); ly.channels.Add(b);
            G_Channel g = new G_Channel(ly); ly.channels.Add(g);
            R_Channel r = new R_Channel(ly); ly.channels.Add(r);
            Alpha_Channel a = new Alpha_Channel(ly); ly.channels.Add(a);

            byte[][] bits = cc.GetBitLines(0); b.SetDirectRLE(CreateRLEs(bits));
            byte[][] bitg = cc.GetBitLines(1); g.SetDirectRLE(CreateRLEs(bitg));
            byte[][] bitr = cc.GetBitLines(2); r.SetDirectRLE(CreateRLEs(bitr));
            byte[][] bita = cc.GetBitLines(3); a.SetDirectRLE(CreateRLEs(bita));
        }

        private byte[][] CreateRLEs(byte[][] lines)
        {
            byte[][] d = new byte[lines.Length][];
            for (int i = 0; i < d.Length; i++) { d[i] = RLECreate2(lines[i]); }

            return d;
        }

        /// <summary>
        /// Same encoder as ChannelData's, giving identical output for the same row.
        /// </summary>
        static byte[] RLECreate2(byte[] prime)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter binary = new BinaryWriter(stream);

            int ind = 0;
            do
            {
                RLEMode mode = RLEMode.Count;

                int count = 0;
                byte[] temp = new byte[128];
                for (int i = 0; i < temp.Length; i++)
                {
                    count = i + 1;
                    if (i == 0)
                    {
                        temp[0] = prime[ind];
                    }
                    else if (mode == RLEMode.Count)
                    {
                        if (prime[ind] != temp[0])
                        {
                            if (i == 1)
                            {
                                mode = RLEMode.Zero;
                                temp[i] = prime[ind];
                            }
                            else { count--; break; }
                        }
                    }
                    else if (prime[ind] != temp[i - 1])
                    {
                        temp[i] = prime[ind];
                    }
                    else { count--; break; }

                    ind++;
                    if (ind == prime.Length) break;
                }

                if (mode == RLEMode.Count && count > 1)
                {
                    binary.Write((byte)(257 - count));
                    binary.Write(temp[0]);
                }
                else
                {
                    binary.Write((byte)(count - 1));
                    binary.Write(temp, 0, count);
                }
            }
            while (ind != prime.Length);

            var result = stream.ToArray();
            binary.Close();
            return result;
        }

        /// <summary>
        /// Holds one FourChain per image row, linked in order. SetByte sends each byte to the
        /// current row and moves on to the next row once that row is full.
        /// </summary>
        class ChainChain
        {
            FourChain[] cs;
            FourChain Now;

            internal ChainChain(int h, int w)
            {
                cs = new FourChain[h];
                for (int i = 0; i < cs.Length; i++) { cs[i] = new FourChain(w); }
                for (int i = 0; i < cs.Length - 1; i++) { cs[i].NextChain = cs[i + 1]; }
                Now = cs[0];
            }

            internal void SetByte(byte b)
            {
                Now.SetByte(b);
                if (Now.End) { Now = Now.NextChain; }
            }

            internal byte[][] GetBitLines(int bit)
            {
                byte[][] bts = new byte[cs.Length][];
                for (int i = 0; i < cs.Length; i++)
                {
                    bts[i] = cs[i].GetLine(bit);
                }
                return bts;
            }
        }
        /// <summary>
        /// A ring of four nodes, B→G→R→A→B, that takes one byte per node per pixel; index is the
        /// pixel column being filled.
        /// </summary>
        class FourChain
        {
            int index;
            int max;

            Node Now;
            Node StartNode;

            internal FourChain NextChain;
            internal bool End;

            Node[] array;

            internal void SetByte(byte b)
            {
                Now.Line[index] = b;
                Now = Now.Next;
                // Returning to B means the pixel's four bytes are placed. For example, with len 2,
                // the eighth byte completes the row and sets End.
                if (Now == StartNode)
                {
                    index++;
                    if (index == max) End = true;
                }
            }

            Node B = new Node();
            Node G = new Node();
            Node R = new Node();
            Node A = new Node();

            internal FourChain(int len)
            {
                B.Line = new byte[len]; G.Line = new byte[len];
                R.Line = new byte[len]; A.Line = new byte[len];

                B.SetPN(G); G.SetPN(R);
                R.SetPN(A); A.SetPN(B);
                array = new Node[] { B, G, R, A };

                Now = B;
                StartNode = B;
                max = len;
            }

            /// <summary>
            /// bit 0 to 3 selects the B, G, R or A line.
            /// </summary>
            internal byte[] GetLine(int bit)
            {
                return array[bit].Line;
            }
        }
        class Node
        {
            internal byte[] Line;
            internal Node Next;

            internal void SetPN(Node n)
            {
                Next = n;
            }
        }
    }

    class ChannelFourRoad2
    {
        byte[][] AData;

        class FourCs
        {
            List<byte> As = new List<byte>();
            List<byte> Rs = new List<byte>();
            internal void Reset() { As.Clear(); Rs.Clear(); }
        }

        internal void Operation(LayerData ly, byte[] bitmap)
        {
            int LayerW = ly.W;
            int LayerH = ly.H;
            if (LayerW < 1 || LayerH < 1) return;
            if (bitmap == null) return;


            AData = new byte[LayerH][];
            for (int h = 0; h < LayerH; h++) //Y
            {
                for (int w = 0; w < LayerW; w++) //X
                {
                    int ind = (h * LayerW + w) * 4;
                    var a = bitmap[ind + 3];

                }
            }


        }


    }
}

/*
 * Parses a Photoshop PSD file's header and layer records into memory, and writes a header back out
 * as bytes. PsdData reads the whole file into one array and moves a single offset through it. It
 * reads the header fields, skips the color mode and image resource blocks by their stated lengths,
 * reads every layer record, then makes a second pass over the layers for channel data. Bad
 * signature, depth or color mode either stops loading with IsError or continues, depending on
 * PsdTryLoader.CatchError and the load mode.
 */
using ImageCD;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace PsdConvert
{
    public class PsdData
    {
        public PsdHeader Header = new PsdHeader();
        public List<LayerData> Layers = new List<LayerData>();
        public int InfoBlockSize;
        public int LyInfoSize;
        public int LayNum;

        internal bool IsError;

        public Size Size => new Size(Header.Width, Header.Height);

        public PsdData(string path) : this(path, PsdLoadMode.Normal) { }

        internal PsdData(string path, PsdLoadMode mode)
        {
            // A missing file leaves a zero-size header, no layers and IsError false.
            if (!File.Exists(path)) return;

            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            byte[] bts = new byte[fs.Length];
            fs.Read(bts, 0, (int)fs.Length);
            fs.Dispose();

            long I = 0;
            //Header Read
            if (Reader.ReadEncode(bts, ref I, 4) != "8BPS")
            {
                // If CatchError declines, IsError is set and construction stops, keeping whatever
                // was read so far.
                if (PsdTryLoader.CatchError("シグネチャーが一致しません。読み込みを続けますか？", mode))
                {
                    //続ける
                }
                else { IsError = true; return; }
            }
            Header.Ver = Reader.ReadInt(bts, ref I, 2);
            // The six reserved bytes are read as one number and never checked.
            Header.reserve = Reader.ReadInt(bts, ref I, 6);
            Header.ChanNum = Reader.ReadInt(bts, ref I, 2);
            Header.Height = Reader.ReadInt(bts, ref I, 4);
            Header.Width = Reader.ReadInt(bts, ref I, 4);

            //カラー深度
            if (Reader.ReadInt(bts, ref I, 2) != 8)
            {
                if (PsdTryLoader.CatchError("カラー深度は８のみ対応してます。読み込みを続けますか？", mode))
                {
                    //続ける
                }
                else { IsError = true; return; }
            }
            // Depth and color mode are only compared, not stored, so Header.Depth and
            // Header.ColorMode keep their defaults of 8 and 3.
            if (Reader.ReadInt(bts, ref I, 2) != 3)
            {
                if (PsdTryLoader.CatchError("カラーモードがＲＧＢではなく、対応してません。読み込みを続けますか？", mode))
                {
                    //続ける
                }
                else { IsError = true; return; }
            }

            Header.ColorModeDataSize = Reader.ReadInt(bts, ref I, 4);
            // Skipping by the stated length means a wrong size misaligns every later read.
            I += Header.ColorModeDataSize; //ColorModeData for Image Mode
            Header.ImageResourceSize = Reader.ReadInt(bts, ref I, 4);
            I += Header.ImageResourceSize; //ImageResourceのスキップ
            InfoBlockSize = Reader.ReadInt(bts, ref I, 4); //4byte
            LyInfoSize = Reader.ReadInt(bts, ref I, 4); //4byte
            // For example, a stored -3 gives three layers.
            LayNum = System.Math.Abs(Reader.ReadShort(bts, ref I, 2)); //負数は合成画像にアルファあり

            //Layer
            for (int i = 0; i < LayNum; i++)
            {
                LayerData l = new LayerData(bts, ref I, Header.Width, Header.Height);
                Layers.Add(l);
            }

            //Channel
            for (int i = 0; i < LayNum; i++)
            {
                // Channel data follows all layer records, so this pass must run after every
                // LayerData is built, in the same order.
                Layers[i].SecondRead(bts, ref I);
            }
        }

        

        /// <summary>
        /// Builds an object with only a header and no layers.
        /// </summary>
        public PsdData(PsdHeader head)
        {
            this.Header = head;
        }
    }

    public class PsdHeader
    {
        public int reserve;
        public int Width;
        public int Height;
        public int ColorModeDataSize;
        public int ImageResourceSize;

        public string Sig = "8BPS";
        public int Ver = 1;
        public int ChanNum = 3;
        public int Depth = 8;
        public int ColorMode = 3;

        public PsdHeader() { }

        public PsdHeader(Size size)
        {
            Width = size.Width; Height = size.Height;
        }

        public byte[] ByteData()
        {
            byte[] bt = new byte[this.ByteSize];

            long I = 0;
            ByteWrite(bt, ref I);

            return bt;
        }

        public void ByteWrite(byte[] write, ref long I)
        {
            Writer.WriteString(write, ref I, Sig);
            Writer.WriteInt(write, ref I, 2, Ver);
            // Reserved bytes are skipped, not written, so they stay zero in a fresh buffer.
            I += 6;
            Writer.WriteInt(write, ref I, 2, ChanNum);

            Writer.WriteInt(write, ref I, 4, Height);
            Writer.WriteInt(write, ref I, 4, Width);

            Writer.WriteInt(write, ref I, 2, Depth);
            Writer.WriteInt(write, ref I, 2, ColorMode);

            //Skip
            Writer.WriteInt(write, ref I, 4, ColorModeDataSize);
            // The skipped blocks' contents are not written, only their lengths.
            I += ColorModeDataSize;
            Writer.WriteInt(write, ref I, 4, ImageResourceSize);
            I += ImageResourceSize;
        }

        public int ByteSize { get
            {
                // 26 is the fixed header: 4 signature, 2 version, 6 reserved, 2 channels, 4
                // height, 4 width, 2 depth, 2 mode; with empty blocks the total is 34.
                return 0 + 26 + (4 + ColorModeDataSize) + (4 + ImageResourceSize);
            }  }

        public Size GetSize()
        {
            return new Size(Width, Height);
        }
    }
}

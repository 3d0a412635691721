/*
 * Builds a PSD file in memory from a list of layers. Each layer's BGRA pixels are split into
 * channel planes, which are written after all layer records. The header and section lengths are
 * then computed from the finished streams. Layers with Section set and no size become folder-open
 * or folder-end markers, from which readers rebuild the layer tree.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace DropTray.Tests
{
    /// <summary>
    /// Builds a layered 8-bit RGB PSD file byte by byte, channels RLE-compressed (or raw), for tests of the reader.
    /// </summary>
    class PsdBytes
    {
        public class Layer
        {
            public string Name;
            public int X, Y, W, H;
            public byte[] Bgra;
            public bool Hidden, Clip, NoAlpha;
            public int Section; // 0 none, 1 open folder, 3 folder end marker
            public int MaskX, MaskY, MaskW, MaskH;
            public byte[] Mask;
        }

        readonly int width, height;
        public readonly List<Layer> Layers = new List<Layer>(); // bottom first
        public bool Raw, NegativeCount; // channels stored uncompressed; layer count written negative

        public PsdBytes(int w, int h) { width = w; height = h; }

        /// <summary>
        /// Writes the low n bytes of v big-endian, as PSD stores its integers. Negative values come
        /// out in two's complement, so -1 over 2 bytes is FF FF.
        /// </summary>
        static void Int(BinaryWriter w, long v, int n) { for (int i = n - 1; i >= 0; i--) w.Write((byte)(v >> (8 * i))); }

        byte[] Rle(byte[] plane, int w, int h)
        {
            var ms = new MemoryStream(); var bw = new BinaryWriter(ms);
            // Compression 0 is followed by the plane as it is.
            if (Raw) { Int(bw, 0, 2); bw.Write(plane); return ms.ToArray(); }
            // Compression 1 is PackBits: a table of byte counts per row, then each row as one
            // literal run. The run's header w - 1 means w bytes follow, so a row takes w + 1
            // bytes. One literal run holds at most 128 bytes.
            Int(bw, 1, 2);
            for (int y = 0; y < h; y++) Int(bw, w + 1, 2);
            for (int y = 0; y < h; y++) { bw.Write((byte)(w - 1)); bw.Write(plane, y * w, w); }
            return ms.ToArray();
        }

        public byte[] ToArray()
        {
            var recs = new MemoryStream(); var r = new BinaryWriter(recs);
            var data = new MemoryStream();
            foreach (var l in Layers)
            {
                var chans = new List<(short, byte[])>();
                if (l.W > 0)
                {
                    // Channel ids pair with BGRA offsets: -1 alpha at 3, 0 red at 2, 1 green at 1
                    // and 2 blue at 0. NoAlpha drops the alpha entry, and a layer with W 0 gets no
                    // channels.
                    foreach (var (id, k) in new (short, int)[] { (-1, 3), (0, 2), (1, 1), (2, 0) }.Skip(l.NoAlpha ? 1 : 0))
                    {
                        var plane = new byte[l.W * l.H];
                        for (int i = 0; i < plane.Length; i++) plane[i] = l.Bgra[i * 4 + k];
                        chans.Add((id, Rle(plane, l.W, l.H)));
                    }
                }
                // Id -2 is the user mask channel, sized by the mask rectangle rather than the
                // layer.
                if (l.Mask != null) chans.Add((-2, Rle(l.Mask, l.MaskW, l.MaskH)));
                // Layer bounds, written as top, left, bottom, right.
                Int(r, l.Y, 4); Int(r, l.X, 4); Int(r, l.Y + l.H, 4); Int(r, l.X + l.W, 4);
                Int(r, chans.Count, 2);
                foreach (var (id, bytes) in chans) { Int(r, id, 2); Int(r, bytes.Length, 4); data.Write(bytes, 0, bytes.Length); }
                r.Write(Encoding.ASCII.GetBytes("8BIMnorm"));
                // Opacity 255, the clipping flag, the flags byte (value 2 marks the layer hidden)
                // and a filler byte.
                r.Write((byte)255); r.Write((byte)(l.Clip ? 1 : 0)); r.Write((byte)(l.Hidden ? 2 : 0)); r.Write((byte)0);

                var ex = new MemoryStream(); var e = new BinaryWriter(ex);
                if (l.Mask != null)
                {
                    // 20 bytes of mask data: the mask rectangle, then four bytes for default
                    // colour, flags and padding. Without a mask the length is 0.
                    Int(e, 20, 4); Int(e, l.MaskY, 4); Int(e, l.MaskX, 4); Int(e, l.MaskY + l.MaskH, 4); Int(e, l.MaskX + l.MaskW, 4);
                    Int(e, 0, 4);
                }
                else Int(e, 0, 4);
                // Empty blending ranges.
                Int(e, 0, 4);
                var name = Encoding.ASCII.GetBytes(l.Name);
                // The name as a Pascal string, padded with zeros so the extra data so far fills a
                // multiple of 4 bytes.
                e.Write((byte)name.Length); e.Write(name);
                while (ex.Length % 4 != 0) e.Write((byte)0);
                // A section divider record whose type is the Section value: 1 opens a folder and 3
                // ends one.
                if (l.Section != 0) { e.Write(Encoding.ASCII.GetBytes("8BIMlsct")); Int(e, 4, 4); Int(e, l.Section, 4); }
                Int(r, ex.Length, 4); r.Write(ex.ToArray());
            }

            var f = new MemoryStream(); var o = new BinaryWriter(f);
            // Signature, version 1, six reserved bytes, three channels, height, width, 8 bits and
            // colour mode 3 (RGB), followed by empty colour-mode and image-resource sections.
            o.Write(Encoding.ASCII.GetBytes("8BPS")); Int(o, 1, 2); Int(o, 0, 6); Int(o, 3, 2);
            Int(o, height, 4); Int(o, width, 4); Int(o, 8, 2); Int(o, 3, 2);
            Int(o, 0, 4); Int(o, 0, 4);
            // The layer info length counts the 2-byte layer count, the records and the channel
            // data; the enclosing section adds 4 for that length field. A negative count tells
            // readers that the first alpha channel holds the merged image's transparency.
            long info = 2 + recs.Length + data.Length;
            Int(o, info + 4, 4); Int(o, info, 4); Int(o, NegativeCount ? -Layers.Count : Layers.Count, 2);
            o.Write(recs.ToArray()); o.Write(data.ToArray());
            return f.ToArray();
        }

        public static byte[] Fill(int w, int h, byte b, byte g, byte r, byte a)
        {
            var bt = new byte[w * h * 4];
            for (int i = 0; i < bt.Length; i += 4) { bt[i] = b; bt[i + 1] = g; bt[i + 2] = r; bt[i + 3] = a; }
            return bt;
        }
    }
}

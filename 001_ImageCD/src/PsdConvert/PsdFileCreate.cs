/*
 * Serialises a PsdData into one preallocated byte array and writes it to path, replacing any
 * existing file. The array holds the header, then a layer section with two length fields and the
 * layer count, then every layer's info record, then every layer's channel data.
 */
using System;
using System.IO;
using System.Linq;

namespace PsdConvert {
    public static class PsdFileCreate {

        public static void FileWrite(PsdData psd,string path) {

            var header = psd.Header.ByteSize;
            // The 10 covers the two 4-byte lengths and the 2-byte count written below. The first
            // length excludes itself (info - 4), and the second excludes both length fields (info
            // - 8).
            int info = 10;

            //レイヤー情報_1byte
            foreach (var item in psd.Layers) {
                info += item.InfoSize();
                info += item.DataSize();
            }

            var file = new byte[header + info];
            long i = 0;

            psd.Header.ByteWrite(file, ref i);
            Writer.WriteInt(file, ref i, 4, info - 4);

            Writer.WriteInt(file, ref i, 4, info - 8);
            Writer.WriteInt(file, ref i, 2, psd.Layers.Count);


            foreach (LayerData item in psd.Layers) {
                item.WriteInfo(file, ref i);
            }
            foreach (LayerData item in psd.Layers) {
                item.WriteChannel(file, ref i);
            }

            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write)) {
                fs.Write(file, 0, file.Length);
            }
        }


    }
}

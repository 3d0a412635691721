/*
 * Writes a pixel buffer to a new temporary file and records the file's path in Ps. The file holds
 * width and height as 16 bits each, a 32-bit byte count, then the StreamChange_Ver1 encoding.
 * ReadSize and ReadImageLen read these header fields back in the same order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Cooperate.MyRoot {
	public static class StreamImage {

		private static string SetStorage(byte[] bt, int w, int h) {

			var path = Path.GetTempFileName();
			using(var fs = new FileStream(path, FileMode.Create, FileAccess.Write))
			using(var bw = new BinaryWriter(fs)) {
				var dat = GetCompByteData(bt, w, h);
				WriteSize(bw, w, h);
				WriteImageLen(bw, dat.Length);
				bw.Write(dat);
			}

			Ps.Add(path);

			return path;
		}

		private static void SeekStorate() {

		}

		private static byte[] GetCompByteData(byte[] bt, int w, int h) {
			using(var ms = new MemoryStream())
			using(var bw = new BinaryWriter(ms)) {

				StreamChange_Ver1.WriteAll(bw, bt, new Size(w, h));
				return ms.ToArray();

			}
		}

		private static void WriteSize(BinaryWriter bw, int w, int h) {
			// Stored as ushort, so sizes above 65535 do not come back unchanged.
			bw.Write((ushort)w);
			bw.Write((ushort)h);
		}

		private static void WriteImageLen(BinaryWriter bw, int len) {
			bw.Write(len);
		}

		private static void ReadSize(BinaryReader br, out int w, out int h) {
			w = br.ReadUInt16();
			h = br.ReadUInt16();
		}

		private static void ReadImageLen(BinaryReader br, out int len) {
			len = br.ReadInt32();
		}

		private static List<string> Ps = new List<string>();
	}
}

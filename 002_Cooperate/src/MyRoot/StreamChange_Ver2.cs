/*
 * Encodes pixels exactly as StreamChange_Ver1 does, but builds each row in its own buffer and
 * writes that buffer after a uint holding its byte length.
 */
using System.Linq;

using System.IO;

namespace Cooperate.MyRoot {
	public static class StreamChange_Ver2 {

		public static void ByteToComp(BinaryWriter bw, byte[] prime, int w, int h) {

			for(int sIndex = 0; sIndex < h; sIndex++) {
				var base0 = sIndex * (w << 2);
				var lin = WriteOneLine(prime, base0, w);
				// For example, a row of 10 pixels whose byte 3 is zero encodes to 2 bytes (0, 10),
				// written after the length 2.
				bw.Write((uint)lin.Length);
				bw.Write(lin);
			}
		}


		private static byte[] WriteOneLine(byte[] bt, int start, int w) {

			using(var ms = new MemoryStream())
			using(var bw = new BinaryWriter(ms)) {
				int len0 = 0;
				for(int lIndex = 0; lIndex < w; lIndex++) {
					var id = start + 3;
					var bt3 = bt[id];

					if(bt3 == 0) {
						len0++;
					}
					else {

						if(0 < len0) {
							WriteOneLine_Zero(bw, len0);
							len0 = 0;
						}
						bw.Write(bt3);
						bw.Write(bt, start, 3);
					}

					start += 4;
				}
				if(0 < len0) {
					WriteOneLine_Zero(bw, len0);
				}
				return ms.ToArray();
			}
		}
		private static void WriteOneLine_Zero(BinaryWriter bw, int count) {
			bw.Write(false);
			while(true) {
				if(count < 255) {
					bw.Write((byte)count);
					break;
				}
				bw.Write((byte)255);
				count -= 255;
			}
		}

	}
}

/*
 * Run-length codes a buffer of 4 bytes per pixel, row by row, keyed on byte 3 of each pixel. A
 * pixel whose byte 3 is nonzero is stored as that byte followed by bytes 0 to 2. A run of pixels
 * whose byte 3 is zero is stored as a zero byte plus a count. ReadAll reverses WriteAll for the
 * same size.
 */
using System.Drawing;
using System.IO;

namespace Cooperate.MyRoot {
	public static class StreamChange_Ver1 {

		public static void WriteAll(BinaryWriter bw, byte[] prime, Size size) {
			var w = size.Width;
			var h = size.Height;
			for(int sIndex = 0; sIndex < h; sIndex++) {
				var base0 = sIndex * (w << 2);
				WriteLine(bw, prime, base0, w);
			}
		}
		private static void WriteLine(BinaryWriter bw, byte[] bt, int start, int w) {
			int len0 = 0;
			for(int lIndex = 0; lIndex < w; lIndex++) {
				var id = start + 3;
				var bt3 = bt[id];

				if(bt3 == 0) {
					len0++;
				}
				else {

					if(0 < len0) {
						WriteLine_Zero(bw,len0);
						len0 = 0;
					}
					bw.Write(bt3);
					bw.Write(bt, start, 3);
				}

				start += 4;
			}
			if(0 < len0) {
				WriteLine_Zero(bw,len0);
			}
		}
		private static void WriteLine_Zero(BinaryWriter bw,int count) {
			bw.Write(false);
			while(true) {
				// A count of 300 is written as 255 then 45, and a count of 255 as 255 then 0.
				// ReadLine keeps summing until it reads a byte below 255.
				if(count < 255) {
					bw.Write((byte)count);
					break;
				}
				bw.Write((byte)255);
				count -= 255;
			}
		}



		public static byte[] ReadAll(BinaryReader br, Size size) {
			var w = size.Width;
			var h = size.Height;
			// The new array starts zeroed, so pixels from a zero run come back with all four bytes
			// zero.
			byte[] all = new byte[w * h * 4];
			for(int sIndex = 0; sIndex < h; sIndex++) {
				var base0 = sIndex * (w << 2);
				ReadLine(br, all, base0, w);
			}
			return all;
		}
		private static void ReadLine(BinaryReader br, byte[] bt, int start, int w) {
			var sei = 0;
			while(sei < w) {
				var a = br.ReadByte();
				if(a == 0) {
					byte cl;
					do {
						cl = br.ReadByte();
						sei += cl;
					} while(255 <= cl);
				}
				else {
					var id = start + sei * 4;
					bt[id + 0] = br.ReadByte();
					bt[id + 1] = br.ReadByte();
					bt[id + 2] = br.ReadByte();
					bt[id + 3] = a;
					sei++;
				}
			}
		}
	}
}

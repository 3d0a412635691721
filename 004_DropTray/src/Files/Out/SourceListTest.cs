/*
 * Times bitmap file I/O. WriteTest saves 100 blank 1000×1000 bitmaps as BMP temp files and keeps
 * their paths in the shared static List. ReadTest opens each listed file as a Bitmap. Both show
 * the elapsed milliseconds in IceForm.State. ReadTest does nothing until WriteTest has run,
 * because List stays null before that.
 */
using System.Collections.Generic;
using System.IO;
using System;

using DropTray.Datas;

using DropTray.Raws.Joint;
using System.Windows.Forms;
using DropTray.OnView;

namespace DropTray.Files.Out
{
	internal static class SourceListTest
	{
		/// <summary>
		/// WriteTest replaces this list each time, so ReadTest only sees the paths from the latest
		/// write run.
		/// </summary>
		static List<string> List;

		public static void WriteTest()
		{
			List = new List<string>();
			var sn = System.DateTime.Now;
			for ( int i = 0; i < 100; i++ ) {
				test1();
			}
			// The elapsed time is cut to whole milliseconds, so 1234.7 ms is shown as "W:
			// 1234ms".
			double tm = (int)(System.DateTime.Now - sn).TotalMilliseconds;
			string result = "W:  " + tm.ToString() + "ms";
			IceForm.State.Text = result;
		}

		static void test2()
		{
			var bmp = new System.Drawing.Bitmap( 1000, 1000 );
			var data = ImageCD.BitmapConvert.ToByteData( bmp );
			string path = Path.GetTempFileName();
			using ( FileStream fs = new FileStream(path,FileMode.OpenOrCreate) ){
				BinaryWriter br = new BinaryWriter( fs );
				br.Write( bmp.Width );
				br.Write( bmp.Height );
				br.Write( data );
			}
			List.Add( path );
			bmp.Dispose();
		}
		static void test1()
		{
			System.Drawing.Bitmap bmp = new System.Drawing.Bitmap( 1000, 1000 );
			// Path.GetTempFileName creates an empty file in the temp folder, which bmp.Save then
			// overwrites.
			var path = Path.GetTempFileName();
			bmp.Save( path, System.Drawing.Imaging.ImageFormat.Bmp );
			List.Add( path );
			bmp.Dispose();
		}

		/// <summary>
		/// Reads back the BMP files that WriteTest fills the list with from test1, decoding each
		/// one as a bitmap. rtes2 reads test2's raw format of width, height and then 4 bytes per
		/// pixel, for example 1000×1000×4 = 4,000,000 bytes.
		/// </summary>
		public static void ReadTest()
		{
			if ( List == null ) return;
			var sn = System.DateTime.Now;
			rtes1();
			double tm = (int)(System.DateTime.Now - sn).TotalMilliseconds;
			string result = "R:  " + tm.ToString() + "ms";
			IceForm.State.Text = result;
		}
		static void rtes2()
		{
			foreach ( string li in List ) {
				using ( FileStream fs = new FileStream(li,FileMode.Open,FileAccess.Read) ) {
					BinaryReader br = new BinaryReader( fs );
					int w = br.ReadInt32();
					int h = br.ReadInt32();
					int size = w * h * 4;
					var data = br.ReadBytes( size );
					var bmp = ImageCD.BitmapConvert.ToBitmap( data, new System.Drawing.Size( w, h ) );
					bmp.Dispose();
				}
			}
		}
		static void rtes1()
		{
			// The stream stays open while the Bitmap is decoded from it, and the bitmap is
			// disposed before the stream closes.
			foreach ( string path in List ) {
				using ( FileStream fs = new FileStream(path,FileMode.Open,FileAccess.Read) ) {
					var bmp = new System.Drawing.Bitmap( fs );
					bmp.Dispose();
				}
			}
		}

		public static void nameCheck()
		{
			// This call creates an empty temp file as a side effect; its name is shown next to the
			// temp folder path.
			string path = Path.GetTempFileName();
			string path2 = Path.GetTempPath();
			IceForm.State.Text = path + "   " + path2;
		}



	}
}

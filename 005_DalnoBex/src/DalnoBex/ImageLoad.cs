/*
 * Loads bitmaps from disk and returns null instead of throwing when the path is rejected, the
 * extension is not allowed, the file is absent or decoding fails. ImageSaver holds a bitmap and a
 * new base name and writes the bitmap beside a PathKeeper's path, keeping that path's extension.
 */
using System;
using System.Linq;
using System.Drawing;
using System.IO;

namespace DalnoBex
{
	public static class ImageLoad
	{
		static string[] DefaultEX { get; } = new string[] {".png" , ".bmp" , ".jpg", ".jpeg" };
		
		public static Bitmap FromPathDefault(string path) => FromPathCheckEx(path, DefaultEX);

		public static Bitmap FromPathCheckEx(string path ,string exOne) => FromPathCheckEx(path, new string[] { exOne });

		public static Bitmap FromPathCheckEx(string path , string[] exList)
		{
			// Paths that Extend_None.IsNothing reports are rejected before any file access.
			if ( Extend_None.IsNothing(path)){ return null; }
			string ex = System.IO.Path.GetExtension(path);
			// The extension match ignores case, so ".PNG" is accepted by the default list.
			if(!exList.Contains(ex, StringComparer.OrdinalIgnoreCase)){ return null; }
			return FromPath(path);
		}

		public static Bitmap FromPath(string path)
		{
			Bitmap bmp = null;
			if (File.Exists(path))
			{
				try
				{
					// FileShare.ReadWrite lets the file open while another process holds it for
					// writing. Copying into a new Bitmap detaches the result from the stream, so
					// both usings can close it.
					using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
					{
						using (var src = Bitmap.FromStream(fs))
						{
							bmp = new Bitmap(src);
						}
					}
				}
				catch {}
			}
			return bmp;
		}


	}

	public class ImageSaver
	{
		Bitmap img;
		string name;
		

		public void Set(Bitmap i)
		{
			img = i;
		}

		public void Set(string s)
		{
			name = s;
		}

		public void Save(PathKeeper pather)
		{
			// Save does nothing unless both Set overloads have been called with non-null values.
			if(img == null) { return; }

			if (name == null) { return; }
			string path = pather.GetRenamePath(name);
			img.Save(path);
		}
	}

}

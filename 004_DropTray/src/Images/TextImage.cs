/*
 * Provides label bitmaps that are created lazily: a "waiting..." view used as a placeholder while
 * background conversion runs, and small framed captions for position, zoom and alpha. Each is
 * built on first access, and the same instance is returned afterwards. CommonCreate draws plain
 * text on white, while CommonCreate2 adds a background fill and a one-pixel gray border.
 */
using IceDatas;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DropTray.Images
{
	internal static class TextImage
	{
		private static object lockKey = new object();
		static IceView wait;
		public static IceView ViewWaiting
		{
			get
			{
				if (wait == null)
				{
					lock (lockKey)
					{
						var bt = WaitText("waiting...");
						var iv = new IceView(bt, bt.Size, Pos.Default);
						iv.PosLock = true;
						wait = iv;
					}
				}
				return wait;
			}
		}

		static Bitmap rawpos;
		static Bitmap viewpos;
		static Bitmap zoom;
		static Bitmap alpha;

		public static Bitmap ViewRawPos
		{
			get
			{
				if (rawpos == null)
					rawpos = PositonText("ItemPosition");
				return rawpos;
			}
		}

		public static Bitmap ViewViewPos
		{
			get
			{
				if (viewpos == null)
					viewpos = PositonText("ViewPosition");
				return viewpos;
			}
		}

		public static Bitmap PosZoom
		{
			get
			{
				if (zoom == null)
				{
					zoom = ParamText("Zoom");
				}
				return zoom;
			}
		}

		public static Bitmap PosAlpha
		{
			get
			{
				if (alpha == null)
				{
					alpha = ParamText("Alpha");
				}
				return alpha;
			}
		}

		/// <summary>
		/// Produces a 250×80 bitmap with 30-point serif text drawn at (25, 8).
		/// </summary>
		private static Bitmap WaitText(string txt)
		{
			return CommonCreate(250, 80, txt, 25, 8, 30);
		}

		/// <summary>
		/// Position captions are 120×32 with 12-point text at (5, 5).
		/// </summary>
		private static Bitmap PositonText(string txt)
		{
			return CommonCreate2(120, 32, txt, 5, 5, 12);
		}

		/// <summary>
		/// Parameter captions are 90×40 with 14-point text at (12, 5).
		/// </summary>
		private static Bitmap ParamText(string txt)
		{
			return CommonCreate2(90, 40, txt, 12, 5, 14);
		}

		/// <summary>
		/// The border is drawn with width-1 and height-1 so its right and bottom edges fall inside
		/// the bitmap; on a 120×32 caption, for example, the rectangle is 119×31.
		/// </summary>
		private static Bitmap CommonCreate2(int w, int h, string txt, int sx, int sy, int srf)
		{
			var result = new Bitmap(w, h);
			using (var g = Graphics.FromImage(result))
			using (Font fnt = new Font(FontFamily.GenericSerif, srf))
			{
				g.FillRectangle(DrawToolI.TextBackBr, 0, 0, result.Width, result.Height);
				g.DrawRectangle(DrawToolI.GrayPen, 0, 0, result.Width - 1, result.Height - 1);
				g.DrawString(txt, fnt, DrawToolI.BlackBrush, sx, sy);
			}
			return result;
		}

		private static Bitmap CommonCreate(int w, int h, string txt, int sx, int sy, int srf)
		{
			var result = new Bitmap(w,h);
			using (var g = Graphics.FromImage(result))
			using (Font fnt = new Font(FontFamily.GenericSerif, srf))
			{
				g.FillRectangle(DrawToolI.WhiteBrush, 0, 0, result.Width, result.Height);
				g.DrawString(txt, fnt, DrawToolI.BlackBrush, sx, sy);
			}
			return result;
		}

	}
}

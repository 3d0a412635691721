/*
 * Shared GDI+ drawing resources and small factories for them. DrawTool and DrawToolS hold static
 * readonly fonts, pens and brushes that are created once when each class is first used and are
 * shared by every caller. DrawTemp returns a new Pen, Brush, Font or StringFormat on each call, so
 * the caller owns that object. DrawToolS builds some of its translucent brushes through
 * DrawTemp.GetBrush. FontFormBox chooses a font and string format pair from a code string.
 */
using System.Drawing;
using System.Windows.Forms;


namespace DalnoBex
{
	public static class DrawTool
	{
		/// <summary>
		/// The size is in points, the Font default unit. These instances are shared by all users,
		/// so disposing one would break every later draw that uses it.
		/// </summary>
		public static readonly Font Font9 = new Font(FontFamily.GenericSerif, 9);
		public static readonly Font Font10 = new Font(FontFamily.GenericSerif, 10);
		public static readonly Font Font11 = new Font(FontFamily.GenericSerif, 11);
		public static readonly Font Font12 = new Font(FontFamily.GenericSerif, 12);

		public static readonly Pen Pen = new Pen(Color.Black);
		public static readonly Pen RedPen = new Pen(Color.Red);
		public static readonly Pen BluePen = new Pen(Color.Blue);
		public static readonly Pen GreenPen = new Pen(Color.Green);
		public static readonly Pen GrayPen = new Pen(Color.Gray);
		/// <summary>
		/// RGB 180 lies between Color.Gray (128) and Color.LightGray (211).
		/// </summary>
		public static readonly Pen PreGrayPen = new Pen(Color.FromArgb(180, 180, 180));
		public static readonly Pen LightGrayPen = new Pen(Color.LightGray);

		/// <summary>
		/// Alpha 255 is written out, so this brush is fully opaque, the same as Color.Black.
		/// </summary>
		public static readonly Brush BlackBrush = new SolidBrush(Color.FromArgb(255, 0, 0, 0));
		public static readonly Brush WhiteBrush = new SolidBrush(Color.FromArgb(255, 255, 255, 255));
		public static readonly Brush RedBrush = new SolidBrush(Color.Red);
		public static readonly Brush BlueBrush = new SolidBrush(Color.Blue);
		public static readonly Brush GreenBrush = new SolidBrush(Color.Green);
		public static readonly Brush GrayBrush = new SolidBrush(Color.Gray);
		public static readonly Brush PreGrayBrush = new SolidBrush(Color.FromArgb(180, 180, 180));
		public static readonly Brush LightGrayBrush = new SolidBrush(Color.LightGray);


	}

	public static class DrawToolS
	{
		/// <summary>
		/// Alpha 50 of 255 gives about 20% opacity, so lines and fills only darken what lies under
		/// them.
		/// </summary>
		public static readonly Pen PalePen = new Pen(Color.FromArgb(50, Color.Black));

		public static readonly Brush PaleBrush = new SolidBrush(Color.FromArgb(50, Color.Black));

		public static readonly Brush FMarkR = new SolidBrush(Color.FromArgb(80, Color.Red));
		public static readonly Brush FMarkB = new SolidBrush(Color.FromArgb(80, Color.Blue));
		public static readonly Brush FMarkG = new SolidBrush(Color.FromArgb(80, Color.Green));


		/// <summary>
		/// GetBrush keeps the colour's RGB and replaces its alpha. For example, Red with 36 becomes
		/// ARGB(36, 255, 0, 0). Each field gets its own brush object.
		/// </summary>
		public static readonly Brush PaleRed = DrawTemp.GetBrush(Color.Red, 36);
		public static readonly Brush PaleBlue = DrawTemp.GetBrush(Color.Blue, 54);
		public static readonly Brush PaleGreen = DrawTemp.GetBrush(Color.LightGreen, 128);
		public static readonly Brush PaleGray = DrawTemp.GetBrush(Color.Black, 28);

		public static readonly Brush PalePaleRed = DrawTemp.GetBrush(Color.Red, 12);
	}


	public static class DrawTemp
	{
		/// <summary>
		/// The colour's own alpha is discarded and replaced by alpha. b is the pen width and
		/// defaults to 1.
		/// </summary>
		public static Pen GetPen(Color c, byte alpha, int b = 1)
		{
			return new Pen(Color.FromArgb(alpha, c.R, c.G, c.B), b);
		}

		public static Brush GetBrush(Color c, byte alpha)
		{
			return new SolidBrush(Color.FromArgb(alpha, c.R, c.G, c.B));
		}

		public static Font GetFont(int size)
		{
			return new Font(FontFamily.GenericSerif, size);
		}

		public static Font GetFontSans(int size)
		{
			return new Font(FontFamily.GenericSansSerif, size);
		}

		public static StringFormat GetFormat()
		{
			// Text is centred on both axes and kept on one line.
			StringFormat sf = GetFormatCenter();
			sf.FormatFlags = StringFormatFlags.NoWrap;
			return sf;
		}

		/// <summary>
		/// ptn 0 gives no wrapping, ptn 1 gives path-style ellipsis trimming with wrapping still
		/// allowed, and ptn 2 gives both. Any other value returns the plain centred format.
		/// Assigning FormatFlags replaces the flags, which is harmless here because GetFormatCenter
		/// starts with none set.
		/// </summary>
		public static StringFormat GetFormat(int ptn)
		{
			StringFormat sf = GetFormatCenter();
			if (ptn == 0) { sf.FormatFlags = StringFormatFlags.NoWrap; }
			else if (ptn == 1) { sf.Trimming = StringTrimming.EllipsisPath; }
			else if (ptn == 2) { sf.FormatFlags = StringFormatFlags.NoWrap;  sf.Trimming = StringTrimming.EllipsisPath; }
			return sf;
		}

		public static StringFormat GetFormatCenter()
		{
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			return sf;
		}

		/// <summary>
		/// Turns off antialiasing so lines are drawn on whole pixels.
		/// </summary>
		public static void SmoothOff(System.Drawing.Graphics g)
		{
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
		}

		static void TestDraw(Bitmap prime)
		{
			Bitmap output = new Bitmap(prime.Width, prime.Height);
			using (Graphics g = Graphics.FromImage(output))
			{
				g.VisibleClipBounds.ToString();
				g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
				g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
				g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.None;

				// The image is drawn at the origin of a bitmap of the same size, so each pixel of
				// prime lands at the same coordinates in output.
				g.DrawImage(prime, Point.Empty);
			}
		}
	}


	//強固なcodeに対して、testcode的な位置
	public class FontFormBox
	{
		/// <summary>
		/// Both stay null for any code other than exactly "mini" or "ssrhead", because the
		/// comparison is case-sensitive.
		/// </summary>
		Font font { get; set; }
		StringFormat frmt { get; set; }

		public FontFormBox(string code)
		{
#pragma warning disable CA1314 // 'SetMini'に 'Mini' のリテラル値が渡されます。'Mini' のリテラルを定数に置き換えて、値を割り当てます。
			if (code == "mini") { SetMini(); }
#pragma warning restore CA1314 // 'SetMini'に 'Mini' のリテラル値が渡されます。'Mini' のリテラルを定数に置き換えて、値を割り当てます。
#pragma warning disable CA1314 // 'SetSsrHead'に 'SsrHead' のリテラル値が渡されます。'SsrHead' のリテラルを定数に置き換えて、値を割り当てます。
			if (code == "ssrhead") { SetSsrHead(); }
#pragma warning restore CA1314 // 'SetSsrHead'に 'SsrHead' のリテラル値が渡されます。'SsrHead' のリテラルを定数に置き換えて、値を割り当てます。
		}

		private void SetMini()
		{
			// 8-point sans serif, centred, on one line, and cut with "…" when it does not fit.
			Font f = new Font(FontFamily.GenericSansSerif, 8);
			StringFormat sf = DrawTemp.GetFormatCenter();
			sf.FormatFlags = StringFormatFlags.NoWrap;
			sf.Trimming = StringTrimming.EllipsisCharacter;
			font = f;
			frmt = sf;
		}

		private void SetSsrHead()
		{
			// Far alignment on both axes puts the text in the bottom-right corner of the layout
			// rectangle for left-to-right text.
			Font f = new Font(FontFamily.GenericSansSerif, 10);
			var sf = new StringFormat();
			sf.Alignment = StringAlignment.Far;
			sf.LineAlignment = StringAlignment.Far;
			sf.FormatFlags = StringFormatFlags.NoWrap;
			sf.Trimming = StringTrimming.EllipsisCharacter;
			font = f;
			frmt = sf;
		}

		/// <summary>
		/// Returns the same instance every time, so callers share it and should not dispose it.
		/// </summary>
		public Font Font
		{
			get
			{
				return font;
			}
		}

		public StringFormat Format
		{
			get
			{
				return frmt;
			}
		}
	}



}

/*
 * Static helpers that build sample color bitmaps and convert between RGB and an integer HSV, with
 * hue in 0–360 and saturation and value in 0–255. Defo1, LightBar and ColorMap each fill a byte
 * buffer from BitmapConvert pixel by pixel, in B, G, R, A order, and turn it back into a Bitmap.
 * SideMapDraw converts a core color to HSV and then fills a square grid of cells. Each cell shifts
 * two of H, S and V by a fixed step, chosen by ptn. The hue offsets are wrapped, S and V are
 * clamped, and the result goes back through FromHSV.
 */
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Windows.Forms;
using ImageCD;

namespace ColorPick.ViewForm.Picker
{
	/// <summary>
	/// 見本の色マップを作ったりする
	/// </summary>
	static class SampleMap
	{
		public static Bitmap Defo1()
		{
			// 360 columns, so column x is hue x; each column is that hue at full saturation and
			// value, repeated down all 255 rows.
			Bitmap b = new Bitmap(360, 255);
			byte[] bts = BitmapConvert.ToByteData(b);
			for (int y = 0; y < b.Height; y++)
			{
				for (int x = 0; x < b.Width; x++)
				{
					Color c = FromHSV(x, 255, 255);
					bts[(y * b.Width + x) * 4 + 2] = c.R;
					bts[(y * b.Width + x) * 4 + 1] = c.G;
					bts[(y * b.Width + x) * 4 + 0] = c.B;
					bts[(y * b.Width + x) * 4 + 3] = 255;
				}
			}
			b = BitmapConvert.ToBitmap(bts, b.Size);
			return b;
		}

		/// <summary>サイドマップを作る</summary>
		public static void SideMapDraw(Bitmap result, Color core, int herf, int w, int ptn)
		{
			// The grid has 2*herf+1 cells per side, for example 5 when herf is 2. Cell sizes use
			// integer division, so any leftover pixels on the right and bottom are not painted.
			int num = herf * 2 + 1;
			int x_length = result.Width / num;
			int y_length = result.Height / num;

			int h;
			int s;
			int v;
			ToHSV(core, out h, out s, out v);

			Graphics g = Graphics.FromImage(result);
			for (int i = 0; i < num; i++)
			{
				for (int j = 0; j < num; j++)
				{
					// Offsets run from -herf to +herf, so the center cell has offset zero and
					// shows the core color.
					int difx = i - herf;
					int dify = j - herf;
					Brush b = new SolidBrush(GetSideColor(h, s, v, difx, dify, w, ptn));
					g.FillRectangle(b, i * x_length, j * y_length, x_length, y_length);
					b.Dispose();
				}
			}
			g.Dispose();
		}

		/// <summary>サイドマップを決める</summary>
		private static Color GetSideColor(int H, int S, int V, int x, int y, int width, int ptn)
		{
			int n_x = 0;
			int n_y = 0;
			int n_z = 0;
			// ptn 1 steps H across and S down; ptn 2 steps H across and V down. Any other value
			// steps S across and V down. Each step changes the channel by width units.
			if (ptn == 1)
			{
				n_x = x;
				n_y = y;
			}
			else if (ptn == 2)
			{
				n_x = x;
				n_z = y;
			}
			else
			{
				n_y = x;
				n_z = y;
			}
			int h = H + n_x * width;
			int s = S + n_y * width;
			int v = V + n_z * width;
			int h_ = __ToGoodH(h);
			s = __ToGoodNum(s);
			v = __ToGoodNum(v);
			return FromHSV(h_, s, v);
		}

		private static int __ToGoodH(int h)
		{
			// Wraps hue into 0–359. For 370, wg is 1, giving 10. For -30, wg is 0 by truncation,
			// so 360 is added to give 330. For -400, wg is -1, so 720 is added to give 320.
			int wg = h / 360;
			if (0 < wg)
			{
				h -= wg * 360;
			}
			if (h < 0)
			{
				h += (1 - wg) * 360;
			}
			return h;
		}

		private static int __ToGoodNum(int num)
		{
			if (num < 0)
			{
				num = 0;
			}
			if (255 < num)
			{
				num = 255;
			}
			return num;
		}

		/// <summary>HSVから変換</summary>
		private static Color FromHSV(int H, int S, int V)
		{
			byte m_num = (byte)V;
			// The minimum channel is V reduced by the fraction S/255 of itself; S of 0 gives a
			// gray whose channels all equal V.
			byte m_mi = (byte)(m_num - (((float)S / 255) * m_num));
			if (H < 0) H = 0;
			if (360 < H) H = 360;
			return __VerAllow(H, m_num, m_mi);
		}

		private static Color __VerAllow(int H, byte max, byte min)
		{
			// wg picks the 60-degree sector and m is the offset inside it. num falls and num2
			// rises from min toward max across the sector. For example, H=90 with max 255 and min
			// 0 gives sector 1, num 127 and the color (127, 255, 0).
			int wg = H / 60;
			int m = H % 60;
			int sabun = max - min;
			byte num = (byte)((float)sabun * ((float)(60 - m) / 60f) + min);
			byte num2 = (byte)((float)sabun * ((float)m / 60f) + min);
			switch (wg)
			{
				case 0:
					return Color.FromArgb(max, num2, min);
				case 1:
					return Color.FromArgb(num, max, min);
				case 2:
					return Color.FromArgb(min, max, num2);
				case 3:
					return Color.FromArgb(min, num, max);
				case 4:
					return Color.FromArgb(num2, min, max);
				case 5:
					return Color.FromArgb(max, min, num);
			}
			return Color.Black;
		}

		/// <summary>HSVに変換する</summary>
		/// <param name="c">色</param>
		private static void ToHSV(Color c, out int H, out int S, out int V)
		{
			int r = c.R;
			int g = c.G;
			int b = c.B;

			int max;
			int min;
			// ptn is 0 only when r, g and b are equal, so each division by max-min below runs only
			// when max is greater than min.
			int ptn = __CheckPtn(r, g, b);
			__MaxAndMin(r, g, b, out max, out min);

			if (ptn == 1)
			{
				// For (255, 128, 0), ptn is 1 with max 255 and min 0. H is 60*128/255, which is 30
				// in integer math, and S and V are 255.
				H = 60 * (g - b) / (max - min);
			}
			else if (ptn == 2)
			{
				H = 60 * (b - r) / (max - min) + 120;
			}
			else if (ptn == 3)
			{
				H = 60 * (r - g) / (max - min) + 240;
			}
			else
			{
				//Black
				H = 0;
			}


			if (H < 0)
			{
				H = H + 360;
			}

			if (max != 0)
			{
				S = (max - min) * 255 / max;
			}
			else
			{
				//Black
				S = 255;
			}
			V = max;
		}

		private static int __CheckPtn(int r, int g, int b)
		{
			int ptn = 0;
			// Ties are settled by the branch order. When red ties blue above green, the result is
			// 3; when green ties blue above red, it is also 3.
			if (r > g)
			{
				if (r > b)
					ptn = 1; //r大
				else
					ptn = 3; //b大
			}
			else if (g > b)
				ptn = 2; //g大
			else if (b > r)
				ptn = 3; //b大
			return ptn;
		}

		private static void __MaxAndMin(int r, int g, int b, out int max, out int min)
		{
			max = r;
			min = r;
			if (max < g)
			{
				max = g;
			}
			if (g < min)
			{
				min = g;
			}
			if (max < b)
			{
				max = b;
			}
			if (b < min)
			{
				min = b;
			}
		}

		/// <summary>明度マップを作る</summary>
		public static Bitmap LightBar()
		{
			// 510 rows, so the brightness offset 255-y runs from +255 down to -254.
			Bitmap b = new Bitmap(30, 510);
			byte[] bts = BitmapConvert.ToByteData(b);
			for (int y = 0; y < b.Height; y++)
			{
				Color c = Sub_LightBar(y, Color.Cyan);
				for (int x = 0; x < b.Width; x++)
				{
					bts[(y * b.Width + x) * 4 + 2] = c.R;
					bts[(y * b.Width + x) * 4 + 1] = c.G;
					bts[(y * b.Width + x) * 4 + 0] = c.B;
					bts[(y * b.Width + x) * 4 + 3] = 255;
				}
			}
			b = BitmapConvert.ToBitmap(bts, b.Size);
			return b;
		}

		//COLORに対してInt数値で色差変更した色を返す
		private static Color Sub_LightBar(int I, Color C)
		{
			// Adds 255-I to each channel of C and clamps. For Cyan, row 0 gives white, row 255
			// gives pure cyan and row 509 gives (0, 1, 1).
			int num = 255 - I;
			int num2 = C.R + num;
			int num3 = C.G + num;
			int num4 = C.B + num;
			if (num2 < 0) num2 = 0;
			if (255 < num2) num2 = 255;
			if (num3 < 0) num3 = 0;
			if (255 < num3) num3 = 255;
			if (num4 < 0) num4 = 0;
			if (255 < num4) num4 = 255;
			return Color.FromArgb(num2, num3, num4);
		}

		public static Bitmap ColorMap()
		{
			// 1530 is six segments of 255 columns; x/255 picks the segment, from 0 to 5.
			Bitmap b = new Bitmap(1530, 30);
			byte[] bts = BitmapConvert.ToByteData(b);
			for (int y = 0; y < b.Height; y++)
			{
				for (int x = 0; x < b.Width; x++)
				{
					Color c = Sub_ColorMap(x);
					bts[(y * b.Width + x) * 4 + 2] = c.R;
					bts[(y * b.Width + x) * 4 + 1] = c.G;
					bts[(y * b.Width + x) * 4 + 0] = c.B;
					bts[(y * b.Width + x) * 4 + 3] = 255;
				}
			}
			b = BitmapConvert.ToBitmap(bts, b.Size);
			return b;
		}

		private static Color Sub_ColorMap(int num)
		{
			int num2 = 255;
			int num3 = (int)num;
			// In each segment one channel ramps with the remainder while the others stay at 0 or
			// 255. For example, x=255 starts segment 1 and gives (255, 255, 0).
			int num4 = num3 / 255;
			int num5 = num3 % 255;
			byte num6 = (byte)(255f * ((float)(255 - num5) / 255f));
			byte num7 = (byte)(255f * ((float)num5 / 255f));
			byte b = 0;
			Color result = Color.Black;
			switch (num4)
			{
				case 0:
					result = Color.FromArgb(num2, 255, (int)num7, (int)b);
					break;
				case 1:
					result = Color.FromArgb(num2, (int)num6, 255, (int)b);
					break;
				case 2:
					result = Color.FromArgb(num2, (int)b, 255, (int)num7);
					break;
				case 3:
					result = Color.FromArgb(num2, (int)b, (int)num6, 255);
					break;
				case 4:
					result = Color.FromArgb(num2, (int)num7, (int)b, 255);
					break;
				case 5:
					result = Color.FromArgb(num2, 255, (int)b, (int)num6);
					break;
			}
			return result;
		}

		/// <summary>
		/// Computes the same segment colors as Sub_ColorMap from num; num2 is not read.
		/// </summary>
		private static Color ColorControl(int num, int num2)
		{
			int num3 = 255;
			int num4 = (int)num;
			int num5 = num4 / 255;
			int num6 = num4 % 255;
			byte num7 = (byte)(255f * ((float)(255 - num6) / 255f));
			byte num8 = (byte)(255f * ((float)num6 / 255f));
			byte num9 = 0;
			System.Drawing.Color result = System.Drawing.Color.Black;
			switch (num5)
			{
				case 0:
					result = System.Drawing.Color.FromArgb(num3, 255, (int)num8, (int)num9);
					break;
				case 1:
					result = System.Drawing.Color.FromArgb(num3, (int)num7, 255, (int)num9);
					break;
				case 2:
					result = System.Drawing.Color.FromArgb(num3, (int)num9, 255, (int)num8);
					break;
				case 3:
					result = System.Drawing.Color.FromArgb(num3, (int)num9, (int)num7, 255);
					break;
				case 4:
					result = System.Drawing.Color.FromArgb(num3, (int)num8, (int)num9, 255);
					break;
				case 5:
					result = System.Drawing.Color.FromArgb(num3, 255, (int)num9, (int)num7);
					break;
			}
			return result;

		}
	}
}

/*
 * Maps a cube state to a fill colour: states 1, 2 and 3 each have their own colour, and any other
 * value gives light gray. CloneCube fills at alpha 60, draws a thick dark blue border and writes
 * text at the top-left corner. TopCube draws only a black outline.
 */
using System.Drawing;

namespace DropTray.Raws.OldLines
{
	static class OldCCDraw
	{
		static Color GetColor(int state)
		{
			switch (state)
			{
				case 1: return CubeColor;
				case 2: return InvisibleColor;
				case 3: return CrossColor;
				default: return EmptyColor;
			}
		}
		static Color CubeColor { get { return Color.FromArgb(100, 200, 255); } }
		static Color InvisibleColor { get { return Color.FromArgb(180, 220, 200); } }
		static Color CrossColor { get { return Color.FromArgb(100, 255, 150); } }
		static Color EmptyColor { get { return Color.LightGray; } }
		public static void TopCube(Graphics g, Rectangle rect, int state, bool read)
		{
			g.DrawRectangle(new Pen(Color.Black), rect);
		}
		public static void CloneCube(Graphics g, Rectangle rect, int state, string st)
		{
			Brush b = new SolidBrush(Color.FromArgb(60, GetColor(state)));
			g.FillRectangle(b, rect);
			g.DrawRectangle(new Pen(Color.DarkBlue, 3), rect);
			g.DrawString(st, DrawToolI.Font, new SolidBrush(Color.Black), new Point(rect.X, rect.Y));
		}
	}
}

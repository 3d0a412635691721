/*
 * Rectangle helpers for resizing by dragging. MyRect converts between left-top-right-bottom form
 * and position-plus-size form. RectArroundOn divides a band of width 2*dif, centred on the
 * rectangle's outline, into four side strips and four corner squares. It returns the number of the
 * piece under the mouse, which NumToCursor turns into a VectPtn and a matching resize cursor.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace DalnoBex
{
	public static class MyRect
	{
		public static Rectangle FromLTRB(int l, int t, int r, int b)
		{
			return new Rectangle(l, t, r - l, b - t);
		}

		public static RectangleF FromLTRB(float l, float t, float r, float b) 
		{
			return new RectangleF(l, t, r - l, b - t);
		}
		
		public static (int,int,int,int) GetLTRB(Rectangle rect)
		{
			return (rect.X , rect.Y , rect.Right , rect.Bottom);
		}

		public static (float,float,float,float) GetLTRB(RectangleF rect)
		{
			return (rect.X , rect.Y , rect.Right , rect.Bottom);
		}

		public static (int,int,int,int) GetLTWH(this Rectangle rect)
		{
			return (rect.X , rect.Y , rect.Width , rect.Height);
		}
		
		public static (float , float , float , float) GetLTWH(RectangleF rect)
		{
			return (rect.X , rect.Y , rect.Width , rect.Height);
		}

	}

	//格子のボーダー部分を指す矩形
	public static class RectArroundOn
	{

		//dif分減らしたもの、増やしたものが矩形になる必要がある
		public static bool PreCheck(Rectangle rect , Point m , int dif)
		{
			Rectangle inR = rect.GetDeflate(dif);
			Rectangle outR = rect.GetDeflate(-dif);

			// True only when m lies in the band between the rectangle grown by dif and the
			// rectangle shrunk by dif.
			return outR.Contains(m) && !inR.Contains(m);
		}

		//これで負担は減る
		//ダイソン球検索的な
		public static int GetPtnNum(Rectangle rect , Point m , int dif)
		{
			Rectangle[] rs = GetRects(rect, dif);
			// Index 0 is Rectangle.Empty and is skipped, so 0 means no piece was hit. Example:
			// rect (10, 10, 100, 50) with dif 3 makes the left strip x 7..12 and y 13..56, so (8,
			// 30) returns 1 and (8, 8) falls in the top-left corner square, returning 5.
			for(int i = 1; i < rs.Length; i++)
			{
				if (rs[i].Contains(m)) { return i; }
			}
			return 0;
		}

		//Rectangle.Emptyに注意
		static Rectangle[] GetRects(Rectangle rect , int dif)
		{
			int l = rect.Left - dif;
			int L = rect.Left + dif;
			int r = rect.Right - dif;
			int R = rect.Right + dif;
			int t = rect.Top - dif;
			int T = rect.Top + dif;
			int b = rect.Bottom - dif;
			int B = rect.Bottom + dif;
			return new Rectangle[]
			{
				Rectangle.Empty,
				MyRect.FromLTRB(l,T,L,b),
				MyRect.FromLTRB(r,T,R,b),
				MyRect.FromLTRB(L,t,r,T),
				MyRect.FromLTRB(L,b,r,B),
				MyRect.FromLTRB(l,t,L,T),
				MyRect.FromLTRB(r,t,R,T),
				MyRect.FromLTRB(l,b,L,B),
				MyRect.FromLTRB(r,b,R,B)
			};
		}



		/// <summary>
		/// The number is cast directly, so VectPtn's values must match the indexes that GetPtnNum
		/// returns.
		/// </summary>
		public static VectPtn NumToPtn(int num) => (VectPtn)num;

		public static Cursor NumToCursor(int num)
		{
			VectPtn vct = NumToPtn(num);
			if(vct == VectPtn.None) { return Cursors.Default; }
			if (vct == VectPtn.Left || vct == VectPtn.Right) { return Cursors.SizeWE; }
			if (vct == VectPtn.Top || vct == VectPtn.Bottom) { return Cursors.SizeNS; }
			if (vct == VectPtn.LT || vct == VectPtn.RB) { return Cursors.SizeNWSE; }
			if (vct == VectPtn.RT || vct == VectPtn.LB) { return Cursors.SizeNESW; }
			// Any number that maps to none of the listed directions ends here and throws.
			throw new Exception();
		}
	}


}

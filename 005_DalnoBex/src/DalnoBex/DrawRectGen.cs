/*
 * Works out where an image is drawn inside a view so that it fits and is centred. DrawParamsData
 * takes the view size minus a padding, finds the largest scale at which the whole image fits, and
 * exposes that as a centred rectangle, as centre plus ratio, or as a DrawParamsEchoer. The echoer
 * keeps the centre and ratio so it can place other image sizes at the same scale. ImageSizes
 * supplies the fit ratio and a rectangle built from its centre.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalnoBex
{
	//viewサイズとimgサイズから描画領域
	public class DrawParamsData
	{
		/// <summary>
		/// Default padding in pixels, taken off the view's width and height.
		/// </summary>
		static int PadDefault { get { return 2; } }
		int rbPad;

		int w;
		int h;

		float cW;
		float cH;

		float ratio = 1.0f;

		float bW;
		float bH;

		/// <summary>
		/// SetData1 must run before SetData2, because the fit ratio is computed against the w and h
		/// that SetData1 sets.
		/// </summary>
		public DrawParamsData(Size viewS, Size primeS, int pad)
		{
			this.rbPad = pad;
			SetData1(viewS);
			SetData2(primeS);
		}

		public DrawParamsData(Size viewS, Size primeS) : this(viewS, primeS, PadDefault) { }

		public DrawParamsData(int vw, int vh, int pw, int ph, int pad) : this(new Size(vw, vh), new Size(pw, ph), pad) { }


		private void SetData1(Size viewS)
		{
			// The padding comes off the right and bottom only, since the centre is computed from
			// 0. Example: view 102x52 with pad 2 gives w=100, h=50 and centre (50, 25). Views at
			// or below the padding are clamped to 1.
			w = viewS.Width - rbPad;
			h = viewS.Height - rbPad;

			if (w < 1) { w = 1; }
			if (h < 1) { h = 1; }

			cW = w / 2f;
			cH = h / 2f;
		}

		private void SetData2(Size primeS)
		{
			// Example: an image of 200x50 in w=100, h=50 gives xRatio 0.5 and yRatio 1, so the
			// ratio is 0.5 and bW=100, bH=25. An image with a zero dimension gets ratio 0, which
			// makes SelfCheck fail.
			ratio = ImageSizes.GetFitRatio(primeS.Width, primeS.Height, w, h);

			bW = primeS.Width * ratio;
			bH = primeS.Height * ratio;

			if (bW < 1) { bW = 1; }
			if (bH < 1) { bH = 1; }
		}


		private bool SelfCheck()
		{
			if (w < 1) { return false; }
			if (h < 1) { return false; }

			if (bW < 1) { return false; }
			if (bH < 1) { return false; }

			if (ratio <= 0) { return false; }

			return true;
		}

		public static RectangleF StaticDrawRectF(Size viewS, Size imgS)
		{
			DrawParamsData dpd = new DrawParamsData(viewS, imgS);
			return dpd.GetDrawRectF();
		}

		public RectangleF GetDrawRectF()
		{
			// Continuing the example: l = 50 - 50 = 0 and t = 25 - 12.5 = 12.5, so the image fills
			// the width and is centred vertically. A failed SelfCheck throws a bare Exception.
			if (!SelfCheck()) { throw new Exception(); }

			float l = cW - bW/2;
			float t = cH - bH/2;

			return new RectangleF(l, t, bW, bH);
		}

		public void GetParams1(out PointF center,out float r)
		{
			if (!SelfCheck()) { throw new Exception(); }
			center = new PointF(cW, cH);
			r = ratio;
		}

		public void GetParamsCCZ(out float cx,out float cy,out float r)
		{
			if (!SelfCheck()) { throw new Exception(); }
			cx = cW;
			cy = cH;
			r = ratio;
		}

		public DrawParamsEchoer GetEchoer()
		{
			if (!SelfCheck()) { throw new Exception(); }
			return new DrawParamsEchoer(cW, cH, ratio);
		}


	}

	//上の続き、cw hw z dx dyから
	public class DrawParamsEchoer
	{
		float cX { get; set; }
		float cY { get; set; }
		float R { get; set; }

		internal DrawParamsEchoer(float cx, float cy, float r)
		{
			this.cX = cx;
			this.cY = cy;
			this.R = r;
		}


		public RectangleF GetDrawRectF(float imgW,float imgH,GeneralR.PosC pos)
		{
			throw new Exception();
		}

		public RectangleF GetDrawRectF(float imgW, float imgH, float dx, float dy, float z)
		{
			throw new Exception();
		}

		/// <summary>
		/// Scales the given size by R and centres it on the stored centre. Unlike DrawParamsData,
		/// there is no clamp to 1 pixel here.
		/// </summary>
		public RectangleF GetDrawRectF(float imgW,float imgH)
		{
			float l = cX - imgW / 2 * R;
			float t = cY - imgH / 2 * R;
			float w = imgW * R;
			float h = imgH * R;
			return new RectangleF(l,t,w,h);
		}


	}




	//PictureBoxサイズとimageサイズから倍率を返す
	public static class ImageSizes
	{
		public static float GetFitRatio(Size primeS , Size viewS)
		{
			return GetFitRatio(primeS.Width, primeS.Height, viewS.Width, viewS.Height);
		}

		/// <summary>
		/// Taking the smaller ratio keeps both sides inside the view. The result is 0 for a zero
		/// image dimension, and also for a zero view dimension.
		/// </summary>
		public static float GetFitRatio(float primeW,float primeH , float viewW , float viewH)
		{
			if (primeW == 0 || primeH == 0) { return 0; }

			float xRatio = viewW / primeW;
			float yRatio = viewH / primeH;
			return (xRatio < yRatio ? xRatio : yRatio);
		}

		public static RectangleF GetRectFromCenter(PointF center,SizeF size)
		{
			return GetRectFromCenter(center, size.Width, size.Height);
		}

		public static RectangleF GetRectFromCenter(PointF center,float width, float height)
		{
			return new RectangleF(center.X - width / 2, center.Y - height / 2, width, height);
		}

	}




}

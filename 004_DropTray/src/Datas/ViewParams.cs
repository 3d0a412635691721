/*
 * Stores a view's core size, frame rate, inner and outer margins, a center point and a selection
 * rectangle. Setting a size or margin clamps it to 0 or 1 up to 10000. The percentage setters
 * write the margin fields directly and do not clamp them. Default builds a fresh instance from a
 * hard-coded fallback or from the project values that DefaultView_Load reads from disk.
 * DefaultView_Save writes a file and then reloads it, so later calls to Default match the file.
 */
using System.Drawing;

namespace DropTray.Datas
{
	//描画サイズ情報
	public class ViewParams
	{
		internal const int defaultMax = 10000;
		public float FPS;
		int _w;
		int _h;
		int blankW;
		int blankH;
		int outblankW;
		int outblankH;

		public int W { get { return _w; } set { _w = value; if (_w < 1) { _w = 1; } if (defaultMax < _w) { _w = defaultMax; } } }
		public int H { get { return _h; } set { _h = value; if (_h < 1) { _h = 1; } if (defaultMax < _h) { _h = defaultMax; } } }
		public Size CoreSize { get { return new Size(W, H); } }
		public int BlankW { get { return blankW; } set { blankW = value; if (blankW < 0) { blankW = 0; } if (defaultMax < blankW) { blankW = defaultMax; } } }
		public int BlankH { get { return blankH; } set { blankH = value; if (blankH < 0) { blankH = 0; } if (defaultMax < blankH) { blankH = defaultMax; } } }

		/// <summary>
		/// The margin is value minus 100 percent of the current W and H. On 640x480, 125 gives 160
		/// and 120. W and H must be set first.
		/// </summary>
		public float Blank { set { if (value > 100) { blankW = (int)((value - 100) * W / 100f); blankH = (int)((value - 100) * H / 100f); } } }

		public float WBlankPer
		{
			// Inverse of the setter: 640 plus 160 gives 125.
			get { return (W + blankW) / (float)W * 100; }
			// Same rule as Blank, so 125 on W 640 stores 160. Values
			// of 100 or less leave the margin unchanged.
			set { if (value > 100) blankW = (int)((value - 100) * W / 100f); }
		}
		public float HBlankPer
		{
			get { return (H + blankH) / (float)H * 100; }
			set { if (value > 100) { blankH = (int)((value - 100) * H / 100f); } }
		}

		public int OutBlankW { get { return outblankW; } set { outblankW = value; if (outblankW < 0) { outblankW = 0; } if (defaultMax < outblankW) { outblankW = defaultMax; } } }
		public int OutBlankH { get { return outblankH; } set { outblankH = value; if (outblankH < 0) { outblankH = 0; } if (defaultMax < outblankH) { outblankH = defaultMax; } } }

		public float OutBlank
		{ set { if (value > 100) { outblankW = (int)((value - 100) * W / 100f); outblankH = (int)((value - 100) * H / 100f); } } }

		public float WOutBlankPer
		{
			get { return (W + outblankW) / (float)W * 100f; }
			set { if (value > 100) outblankW = (int)((value - 100) * W / 100f); }
		}
		public float HOutBlankPer
		{
			get { return (H + outblankH) / (float)H * 100f; }
			set { if (value > 100) { outblankH = (int)((value - 100) * H / 100f); } }
		}

		/// <summary>
		/// Each call returns a new instance, so callers can change it without affecting the stored
		/// project values.
		/// </summary>
		public static ViewParams Default
		{
			get
			{
				ViewParams ret = new ViewParams();
				if (_project == null)
				{
					ret.W = 640;
                    ret.H = 480;
                    ret.FPS = 24f;
					// The margins depend on W and H, so these two lines must come after the size
					// is set.
					ret.Blank = 125f;
					ret.OutBlank = 125f;
				}
				else
				{
					ret.FPS = _project.FPS;
					ret.W = _project.W;
                    ret.H = _project.H;
                    ret.BlankW = _project.BlankW;
					ret.BlankH = _project.BlankH;
					// Writes the fields directly, so the out margins skip the clamp that the
					// properties apply.
					ret.outblankW = _project.OutBlankW;
					ret.outblankH = _project.OutBlankH;
				}
				return ret;
			}
		}
		static ViewParams _project;
		public static void DefaultView_Save(ViewParams pro)
		{
			System.IO.StreamWriter stw = new System.IO.StreamWriter(
				new System.IO.FileStream(Files.ProjectPath.DefaultViewPath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite));
			Files.SaveLoad.ViewParam_Write(stw, pro);
			stw.Close();
			// Reloads the file so that _project reflects what was just written.
			DefaultView_Load();
		}
		public static void DefaultView_Load()
		{
			string path = Files.ProjectPath.DefaultViewPath;
			// If the file is missing, _project keeps its previous value, or null, which falls back
			// to 640x480.
			if (System.IO.File.Exists(path))
			{
				System.IO.StreamReader str = new System.IO.StreamReader(
					new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite));
				_project = Files.SaveLoad.ViewParam_Read(str);
				str.Close();
			}

		}
		/// <summary>
		/// Core size plus margin.
		/// </summary>
		public int FullWidth { get { return W + blankW; } }
		public int FullHeight { get { return H + blankH; } }
		public int FullOutWidth { get { return W + outblankW; } }
		public int FullOutHeight { get { return H + outblankH; } }
		public Size ViewSize { get { return new Size(FullWidth, FullHeight); } }
		public Size OutSize { get { return new Size(FullOutWidth, FullOutHeight); } }
		public Size ToCoreSize(int w, int h)
		{
			// Divides out the margin percentage: a width of 800 at 125% gives 640.
			return new Size((int)(w / (WBlankPer / 100)), (int)(h / (HBlankPer / 100)));
		}
		//======================================================================================
		public void ZoomChange(int per)//全体にたいして同じパーセンテージを掛けて拡縮する
		{
			float ps = per / 100f;
			// The result passes through the clamp, so per 50 on 640 gives 320, and per 0 gives 1,
			// not 0.
			W = (int)(_w * ps);
			H = (int)(_h * ps);
			this.BlankW = (int)(blankW * ps);
			this.BlankH = (int)(blankH * ps);
			this.OutBlankW = (int)(outblankW * ps);
			this.OutBlankH = (int)(outblankH * ps);
		}
		//==============================================================================
		int cX, cY;
		bool _useCenter;
		
		Rectangle serect;
		/// <summary>
		/// Stored as an int in tenths, so 12.34 is kept as 123 and read back as 12.3.
		/// </summary>
		public float CenterX { get { return cX / 10f; } set { cX = (int)(value * 10); } }
		public float CenterY { get { return cY / 10f; } set { cY = (int)(value * 10); } }

		public Point CenterPoint { get { return new Point((int)CenterX, (int)CenterY); } set { CenterX = value.X; CenterY = value.Y; UseCenter = true; } }
		public Point? CenterPointN
		{
			get
			{
				if (!UseCenter)
				{ return null; }
				return new Point((int)CenterX, (int)CenterY);
			}
		}
		/// <summary>
		/// Setting false calls the CenterPoint setter, which sets UseCenter true. The assignment
		/// after it runs last, so the flag still ends up false.
		/// </summary>
		public bool UseCenter { get { return _useCenter; } set { if (!value) CenterPoint = Point.Empty; _useCenter = value; } }
		public Rectangle Serect { get { return serect; } set { serect = value; } }
		public Rectangle? SerectN
		{
			get
			{
				// An all-zero rectangle counts as no selection.
				if (serect == Rectangle.Empty) return null;
				return serect;
			}
		}
		//表示する範囲を指定して、それを囲む平行四辺形を作る。なので範囲外をカットするわけじゃない。
		internal void CutOut(Raws.RawBar target, Raws.RawBar parent)
		{
			Rectangle serect = this.serect;
			//サイズ０
			if (serect.Width < 1 || serect.Height < 1) return;
			//それぞれの格納する位置
			int ox = serect.X + serect.Width / 2;
			int oy = serect.Y + serect.Height / 2;
			//t0のセンター
			int tox = ox;
			int toy = oy;
			//t1のサイズ
			int twi = serect.Width;
			int thi = serect.Height;
			// A separate ViewParams sized to the selection, with this view's FPS and its
			// OverTopPos placed at the selection center.
			ViewParams p = new ViewParams();
			p.W = twi;
			p.H = thi;
			p.FPS = FPS;
			IceDatas.Pos pos = IceDatas.Pos.Default;
			pos.PointX = tox;
			pos.PointY = toy;
			p.OverTopPos = pos;
		}
		public IceDatas.Pos OverTopPos
		{
			get { return _otPos; }
			set { _otPos = value; }
		}
		IceDatas.Pos _otPos = IceDatas.Pos.Default;


	}
}

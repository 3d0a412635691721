/*
 * Displays a source bitmap in a main view and a sub view, and maps mouse positions back to its
 * pixels. The main view scales by FinalZoom (fit zoom times user zoom) and is panned by UserPoint.
 * The sub view draws the whole image at fit size and outlines the area the main view shows in red.
 * Positions use an image-centered space with Y pointing up. __ToCenTerPoint converts canvas pixels
 * into that space for ColorSearch and SetClickPoint, and GetClickPoint converts a stored point
 * back. Paint draws the Name and a border, in red with a faint tint when On is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ImageCD;
using DalnoBex;

namespace ColorPick.ViewForm.Picker
{
    public class ImagePanel : UserControl
    {
        #region ABS
        protected Bitmap img;
        protected byte[] bt;
        Point? cPoint;
        #region Zoom + Point
        /// <summary>
        /// MainZoom and SubZoom come from GetRatio in the public constructor. They stay 1 when only
        /// the protected constructor runs.
        /// </summary>
        float MainZoom = 1;     //必要な倍率
        float SubZoom = 1;      //必要な倍率
        /// <summary>
        /// The sub view draws at SubZoom * 0.8, so a fitted image fills 80% of the sub canvas.
        /// </summary>
        readonly float correct = .8f;   //サブを少し大きく見せるため
        public virtual float UserZoom { get => _userZoom; set => _userZoom = value; }
        float _userZoom = 1f;
        public virtual Point UserPoint { get => _userPoint; set => _userPoint = value; }
        Point _userPoint = Point.Empty;
        /// <summary>
        /// Example: the image fits the main canvas at 0.5 and the user zoom is 2, so pixels draw at
        /// 1:1.
        /// </summary>
        public float FinalZoom => MainZoom * UserZoom;
        /// <summary>
        /// This is the reciprocal of the sub drawing scale: SubZoom 0.5 gives 1 / 0.5 / 0.8 = 2.5.
        /// </summary>
        public float DifConvertZoom => 1f / SubZoom / correct;
        #endregion
        #region pen
        readonly Pen FreePen = new Pen(Color.Red);//特定目的に使い回すのでSet関数を与えない
        readonly Pen Red2Pen = new Pen(Color.Red, 2f);
        readonly Font NameFont = new Font(FontFamily.GenericSerif, 10f);
        #endregion
        #region New
        /// <summary>
        /// img and bt stay null here; subclasses using this constructor must supply their own
        /// image.
        /// </summary>
        protected ImagePanel(string st)
        {
            Size = new Size(100, 35);
            Name = st;
            Paint += Panel_Paint;
        }
        public ImagePanel(string st, Bitmap prime, Size cunvas, Size sub) : this(st)
        {
            // A null image is rejected with a plain Exception before any zoom is computed.
            if (prime == null) throw new Exception();
            img = prime;
            bt = BitmapConvert.ToByteData(img);
            MainZoom = GetRatio(img.Size, cunvas);
            SubZoom = GetRatio(img.Size, sub);
        }

        #endregion
        #endregion
        #region Paint
        public bool On;
        private void Panel_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Color c = Color.Black;
            if (On) c = Color.Red;
            if (On)
            {
                // A translucent fill (alpha 20) of the state color marks the active panel.
                Brush s = new SolidBrush(Color.FromArgb(20,c));
                g.FillRectangle(s, 0, 0, this.Width, this.Height);
                s.Dispose();
            }
            Brush b = new SolidBrush(c);
            g.DrawString(Name, NameFont, b, Point.Empty);
            b.Dispose();
            FreePen.Color = c;
            // Width-1 and Height-1 keep the right and bottom border lines inside the client area.
            g.DrawRectangle(FreePen, 0, 0, Width-1, Height-1);
        }
        #endregion
        #region Graphic
        public virtual Bitmap GraphicImage(Size size)
        {
            Bitmap result = new Bitmap(size.Width, size.Height);
            float zoom = FinalZoom;
            __ImageDraw(result, size, zoom,UserPoint);
            return result;
        }

        void __ImageDraw(Bitmap result,Size size,float zoom,Point p)
        {
            // Halves round up: a size of 101 gives 51.
            int wh = (size.Width + 1) / 2;
            int hh = (size.Height + 1) / 2;
            int wh2 = (img.Width + 1) / 2;
            int hh2 = (img.Height + 1) / 2;

            // X subtracts p.X but Y adds p.Y because the positive Y of UserPoint points up.
            // Example: canvas 200, image 100, zoom 1, p (0,0) gives x = 100 - 50 = 50, which
            // centers the image.
            float x = wh - wh2 * zoom - p.X * zoom, y = hh - hh2 * zoom + p.Y * zoom;
            float w = img.Width * zoom, h = img.Height * zoom;
            Graphics g = Graphics.FromImage(result);
            g.DrawImage(img, x, y, w, h);
            g.Dispose();
        }
        public virtual Bitmap ForSubImage(Size size, Size mainSize)
        {
            Bitmap result = new Bitmap(size.Width, size.Height);
            float zoom = SubZoom * correct;
            __ImageDraw(result, size, zoom,Point.Empty);
            __SubDraw(result, size, mainSize);
            return result;
        }
        void __SubDraw(Bitmap result, Size size, Size mainSize)
        {
            // This ratio converts main-canvas pixels into sub-canvas pixels, so the main canvas
            // size times it is the size of the visible area in the sub view.
            float difZoom = SubZoom / MainZoom / UserZoom;

            int wh = (size.Width + 1) / 2;
            int hh = (size.Height + 1) / 2;

            float width = mainSize.Width * difZoom * correct;
            float height = mainSize.Height * difZoom * correct;

            // The rectangle moves with the pan in X and against it in Y, matching the Y-up
            // convention used in __ImageDraw.
            float x = wh - width / 2 + UserPoint.X * SubZoom * correct;
            float y = hh - height / 2 - UserPoint.Y * SubZoom * correct;

            Graphics g = Graphics.FromImage(result);
            g.DrawRectangle(Red2Pen, x, y, width, height);
            g.Dispose();
        }

        #endregion
        #region Handle
        public virtual Color ColorSearch(int x,int y,Size canvus)
        {
            __ToCenTerPoint(x, y, canvus, out int X, out int Y);
            return __GetColor(X, Y);
        }
        void __ToCenTerPoint(int x,int y,Size canvus,out int newX,out int newY)
        {
            int ww = (canvus.Width + 1) / 2;
            int hh = (canvus.Height + 1) / 2;
            // Example: canvas 200, zoom 2, UserPoint (0,0). Mouse x = 101 gives floor(0.5) = 0,
            // and y = 99 gives ceil(0.5) = 1.
            float zoom = FinalZoom;
            // Inverse of GetClickPoint. X is floored and Y is rounded up (centered Y points up), so
            // each point maps to the pixel drawn under it.
            newX = (int)Math.Floor((x - ww) / zoom + UserPoint.X);
            newY = (int)Math.Ceiling((hh - y) / zoom + _userPoint.Y);
        }
        Color __GetColor(int x,int y)
        {
            // Converts centered coordinates to array indices. For an image 100 wide, ww is 50, so
            // x = 0 reads column 50, and y = 1 reads row 50 - 1 = 49.
            int ww = (img.Width + 1) / 2;
            int hh = (img.Height + 1) / 2;

            int AReadX = ww + x, AReadY = hh - y;
            if (-1 < AReadX && AReadX < img.Width && -1 < AReadY && AReadY < img.Height)
            {
                int ptn = AReadY * img.Width + AReadX;
                // A zero fourth byte counts as transparent and yields Color.Empty.
                if (bt[ptn * 4 + 3] == 0) return Color.Empty;
                return ColorBit.GetColor(bt, ptn);
            }
            return Color.Empty;
        }
        public virtual void SetClickPoint(int x, int y, Size canvus)
        {
            __ToCenTerPoint(x, y, canvus, out int X, out int Y);
            // The point is kept in image space, so it stays on the same pixel after later zoom or
            // pan changes.
            cPoint = new Point(X, Y);
        }
        public virtual Point? GetClickPoint(Size canvus)
        {
            if (cPoint.HasValue)
            {
                var p = cPoint.Value;
                int cx = p.X;int cy = p.Y;
                int ww = (canvus.Width + 1) / 2;
                int hh = (canvus.Height + 1) / 2;
                float zoom = FinalZoom;
                // The cast truncates, so the marker can land up to one canvas pixel short of the
                // exact position.
                int x = (int)(ww + (cx - UserPoint.X) * zoom);
                int y = (int)(hh + (UserPoint.Y - cy) * zoom);
                return new Point(x, y);
            }
            return null;
        }
        #endregion
        #region Calculate
        /// <summary>
        /// 基本サイズと現在のサイズを渡す事で、拡大率を返す関数
        /// </summary>
        /// <param name="prime"></param>
        /// <param name="current"></param>
        /// <returns></returns>
        static float GetRatio(Size prime, Size current)
        {
            var oRatio = (float)prime.Width / prime.Height;
            float result; var resizeRatio = (float)current.Width / current.Height;
            // The image is fitted by the dimension that limits it. Example: prime 200x100 (ratio
            // 2) into 100x100 (ratio 1) gives 100/200 = 0.5.
            if (oRatio >= resizeRatio)
                result = (float)current.Width / prime.Width;
            else
                result = (float)current.Height / prime.Height;
            return result;
        }
        #endregion
    }
}

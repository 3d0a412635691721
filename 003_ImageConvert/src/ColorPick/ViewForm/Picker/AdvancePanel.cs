/*
 * Shows a grid of color swatches around CoreColor in place of a loaded image, using the ImagePanel
 * contract. GraphicImage builds the grid once with SampleMap.SideMapDraw and caches it with a byte
 * copy. HsvPtn, UserZoom and ColorRelord discard that cache so the next draw rebuilds it. Clicks
 * are stored as cell offsets from the center cell, and GetClickPoint turns them back into cell
 * centers for whatever canvas size it is given. Panning is disabled, because UserPoint is pinned
 * to Point.Empty.
 */
using System.Drawing;
using ImageCD;
namespace ColorPick.ViewForm.Picker
{
    public class AdvancePanel : ImagePanel
    {
        readonly int herfCount = 5;
        int hsvPtn;
        public Color CoreColor = Color.White;
        Point? bPoint;
        #region Override
        /// <summary>
        /// The setter drops any value and the getter returns Point.Empty, so the base panning math
        /// never moves this panel.
        /// </summary>
        public override Point UserPoint { get => Point.Empty; set { } }
        #endregion
        #region New
        public AdvancePanel(string st) : base(st)
        {
        }
        #endregion
        #region Event
        public int HsvPtn
        {
            get => hsvPtn;
            set
            {
                hsvPtn = value;
                // Clearing the cache makes the next GraphicImage call redraw with the new pattern.
                __ImageReset();
            }
        }
        public override float UserZoom
        {
            set
            {
                base.UserZoom = value;
                __ImageReset();
            }
            get => base.UserZoom;
        }
        /// <summary>
        /// The swatch border width grows with zoom: UserZoom 1.5 gives (int)15.
        /// </summary>
        int sideWidth => (int)(10 * UserZoom);
        #endregion
        #region Graphic
        /// <summary>
        /// The size is used only when no cached image exists. Later calls return the cached bitmap
        /// at its first size until __ImageReset clears it.
        /// </summary>
        public override Bitmap GraphicImage(Size size)
        {
            if (img == null)
            {
                var result = new Bitmap(size.Width, size.Height);
                SampleMap.SideMapDraw(result, CoreColor, herfCount, sideWidth, HsvPtn);
                img = result;
                // bt is refreshed together with img so that __NormalGetColor reads the same pixels
                // that were drawn.
                bt = BitmapConvert.ToByteData(img);
                
            }
            // Returns a clone so the caller can dispose what it receives without disposing the
            // cached bitmap.
            return (Bitmap)img.Clone();
        }
        public override Bitmap ForSubImage(Size size, Size mainSize) => new Bitmap(size.Width,size.Height);
        #endregion
        #region Handle
        /// <summary>
        /// x and y are read directly as bitmap pixels, and canvus is ignored. Before the first draw
        /// the result is Color.Empty.
        /// </summary>
        public override Color ColorSearch(int x, int y, Size canvus)
        {
            if (img == null) return Color.Empty;
            return __NormalGetColor(x, y);
        }
        Color __NormalGetColor(int X, int Y)
        {
            if (-1 < X && X < img.Width && -1 < Y && Y < img.Height)
            {
                int ptn = Y * img.Width + X;
                // The pixel's fourth byte is tested; if it is zero the result is Color.Empty.
                if (bt[ptn * 4 + 3] == 0) return Color.Empty;
                return DalnoBex.ColorBit.GetColor(bt, ptn);
            }
            return Color.Empty;
        }
        public override void SetClickPoint(int x, int y, Size canvus)
        {
            // With herfCount 5 the grid is 11 cells per side. For a canvas 220 wide, ow is 20, so
            // x = 115 gives 115/20 - 5 = 0, which is the center cell; x = 0 gives -5.
            int wCount = herfCount * 2 + 1;
            int ow = canvus.Width / wCount;
            int oh = canvus.Height / wCount;
            int cX = (x / ow - herfCount);
            int cY = (y / oh - herfCount);
            bPoint = new Point(cX, cY);
        }
        public override Point? GetClickPoint(Size canvus)
        {
            if (bPoint.HasValue)
            {
                var bp = bPoint.Value;
                int wCount = herfCount * 2 + 1;
                int ow = canvus.Width / wCount;
                int oh = canvus.Height / wCount;
                int ax = bp.X + herfCount, ay = bp.Y + herfCount;
                // This reverses SetClickPoint: cell 0 gives ax 5, so x = 5*20 + 20/2 = 110, the
                // middle of the center cell.
                int x = ax * ow + ow / 2, y = ay * oh + oh / 2;
                return new Point(x, y);
            }
            return null;
        }
        #endregion
        #region Filter
        public void ColorRelord(Color c)
        {
            // Transparent colors are ignored. Colors equal in RGB are ignored too, so an
            // alpha-only difference does not rebuild the grid.
            if (c.A == 0) return;
            if (!__ColorCheck(c, CoreColor))
            {
                CoreColor = c;
                // A new core color moves the selection back to the center cell.
                bPoint = Point.Empty;
                __ImageReset();
            }
        }
        bool __ColorCheck(Color cat, Color dog)
        {
            if (cat.R != dog.R) return false;
            if (cat.G != dog.G) return false;
            if (cat.B != dog.B) return false;
            return true;
        }
        void __ImageReset()
        {
            // The field is cleared before the dispose, so img never refers to a disposed bitmap.
            var temp = img;
            img = null;
            temp?.Dispose();
        }
        #endregion
    }
}

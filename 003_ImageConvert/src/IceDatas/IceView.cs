/*
 * Bitmap-backed layer views that keep their own Pos (position, zoom, alpha) instead of deriving it
 * from a centre point. Point is read from pos and its setter does nothing, so moves go through
 * Pos. IceKeeping stores a rescaled copy, and ZeroSizeData is a placeholder that always reports an
 * empty size.
 */
using System.Drawing;
using PsdConvert;

namespace IceDatas
{
    public class IceView:IceImage
    {
        protected Bitmap _img=null;
        protected IceView()
        {
        }

        public IceView(Bitmap img, Size s, Pos p)
        {
            if (img == null) return;
            _img = img;
            pos = p;
            size = s;
        }

        public IceView( IceData data) : this(data.Data, data.Size, data.Pos)
        {
        }
        public IceView( byte[] fullData, Size s, Pos p)
        {
            // Null bytes leave the image null, size empty and pos at Default.
            if (fullData == null) return;
            _img = ImageCD.BitmapConvert.ToBitmap(fullData, s);
            size = s;
            pos = p;
        }

        public override Bitmap Img { get { return _img; } set { _img = value; } }

        protected Pos pos = Pos.Default;
        public override Pos Pos { get { return pos; } set { pos = value; } }
        public override Point Point { get { return pos.Point; } set {  }  }
        private bool posLock;
        public override bool PosLock { get => posLock; set => posLock = value; }
    }
    public class IceKeeping:IceView
    {
        /// <summary>
        /// Nothing is set when the size is not positive or the bytes are null. The temporary
        /// full-size bitmap is disposed after scaling. Zoom becomes 100/ReadZoom, so ReadZoom 0.5
        /// gives Zoom 200 (PrimeZoom 2).
        /// </summary>
        public IceKeeping(byte[] bt,Size s,Point p)
        {
            if (s.IsUnUse()) return;
            if (bt == null) return;

            Bitmap btm = ImageCD.BitmapConvert.ToBitmap(bt, s);
            _img = ImageCD.BitmapConvert.ZoomChange(btm, ReadZoom );
            btm.Dispose();
            pos = new Pos(p, 1f/ ReadZoom * 100f);
            size = s;
        }
        public static float ReadDefault = 1f;
        /// <summary>
        /// Field initialisers run before the constructor body, so each instance takes ReadDefault
        /// as it was at construction.
        /// </summary>
        readonly float ReadZoom = ReadDefault;
    }
    public class ZeroSizeData : IceView
    {
        public ZeroSizeData()
        {
        }
        public ZeroSizeData(LayerData ly)
        {
            InfoSet(ly,false);
        }
        /// <summary>
        /// An empty size makes canvas sizing skip this object.
        /// </summary>
        public override Size Size { get=>Size.Empty; set{ } }
    }
    internal static class ExPand2
    {
        public static bool IsUnUse(this Size s)
        {
            if (s.Width < 1) return true;
            if (s.Height < 1) return true;
            return false;

        }
    }
}

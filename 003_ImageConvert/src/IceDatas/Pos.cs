/*
 * Position, zoom and alpha, stored as fixed-point integers. Coordinates are kept ×10, which gives
 * 0.1-pixel steps. Zoom and alpha are kept in thousandths: Zoom reads as a percentage (1000 → 100)
 * and PrimeZoom as a factor (1000 → 1.0). Default sets zoom and alpha to 1.0, whereas new Pos()
 * leaves them at zero. Setters truncate toward zero.
 */
using System.Drawing;

namespace IceDatas
{
    public struct  Pos
    {

        public Pos(Point p)
        {
            // Starting from Default keeps zoom and alpha at 1.0 rather than 0.
            this = Pos.Default;
            Point = p;
        }
        public Pos(Point p,float zoomPer)
        {
            this = Pos.Default;
            Point = p;
            Zoom = zoomPer;
        }
        /// <summary>
        /// For example, 12.37 is stored as 123 and reads back as 12.3.
        /// </summary>
        public float PointX { get => pX/10f; set => pX = (int)(value * 10f); }//(位置は10倍して持たせる)
        public float PointY { get => pY / 10f; set => pY = (int)(value * 10f); }
        public Point Point { get => new Point((int)PointX, (int)PointY); set { PointX = value.X; PointY = value.Y; } }
       public PointF PointF { get => new PointF(PointX, PointY); set { PointX = value.X; PointY = value.Y; } }
        public PointF ReversePoint { get => new PointF(PointF.X,-PointF.Y); }
        public float Zoom { get => zoom / 10f; set => zoom = (int)(value * 10f); }//(倍率は10倍して持たせる)
        public float PrimeZoom { get => zoom / 1000f; set => zoom = (int)(value * 1000f); }
        public float Alpha { get => alpha / 10f; set { alpha = (short)(value * 10f); } }
        public float PrimeAlpha { get => alpha / 1000f; set => alpha = (short)(value * 1000f); }
        public static Pos Default { get =>new Pos() { alpha = 1000, zoom = 1000 }; }
        /// <summary>
        /// Alphas and zooms are multiplied. This point is scaled by dog's zoom and then offset by
        /// dog's point. For example, (10,0) combined with dog (5,5) at zoom 2 gives (25,5) at zoom
        /// 2.
        /// </summary>
        public Pos Plus(Pos dog)
        {
            Pos ans = Pos.Default;
            ans.PrimeAlpha = this.PrimeAlpha * dog.PrimeAlpha;
            ans.PrimeZoom = this.PrimeZoom * dog.PrimeZoom;
            ans.pX = (int)(this.pX * dog.PrimeZoom + dog.pX);
            ans.pY = (int)(this.pY * dog.PrimeZoom + dog.pY);
            return ans;
        }
        /// <summary>
        /// Alpha is kept, while zoom and the raw coordinates are scaled. For example, (10,4)*0.5
        /// gives (5,2) and halves PrimeZoom.
        /// </summary>
        public static Pos operator *(Pos cat, float z)
        {
            Pos ans = Pos.Default;
            ans.alpha = cat.alpha;
            ans.PrimeZoom = cat.PrimeZoom * z;
            ans.pX = (int)(cat.pX * z);
            ans.pY = (int)(cat.pY * z);
            return ans;
        }

        /// <summary>
        /// Each raw field moves from dog toward cat by ratio: 0 gives dog and 1 gives cat. Zoom
        /// going from 1000 to 2000 at 0.25 gives 1250. dog is a copy, so the caller's value is
        /// unchanged.
        /// </summary>
        public static Pos InSide(Pos dog, Pos cat, float ratio)
        {
            dog.alpha += (short)((cat.alpha - dog.alpha) * ratio);
            dog.zoom += (int)((cat.zoom - dog.zoom) * ratio);
            dog.pX += (int)((cat.pX - dog.pX) * ratio);
            dog.pY += (int)((cat.pY - dog.pY) * ratio);
            return dog;
        }
        public bool Equals(Pos cat)
        {
            if (PointF != cat.PointF) return false;
            if (alpha != cat.alpha) return false;
            if (zoom != cat.zoom) return false;

            return true;
        }
        /// <summary>
        /// Compares the integer Point, so an offset of 0.5 truncates to 0 and counts as default.
        /// Equals compares PointF and would see the difference.
        /// </summary>
        public bool IsNotD
        {
            get
            {
                if (Point != Point.Empty) return true;
                if (alpha != 1000) return true;
                if (zoom != 1000) return true;

                return false;
            }
        }
        int pX;
        int pY;
        int zoom;
        short alpha;
        public override string ToString()
        {
            // Non-default values list only the fields that differ, with Y shown negated through
            // ReversePoint.
            if (Equals(Default)) return "デフォルト";

            string p = "";
            if (PointF != PointF.Empty)
                p = " 位置:"+ReversePoint.ToString();

            string z = "";
            if (zoom!=1000)
            z = " 倍率:" + Zoom.ToString();

            string a = "";
            if (alpha!=1000)
            a = " 透明度:"+Alpha.ToString();

            string an = "";
            return (p + a + z+an) ;
        }



    }
}

/*
 * Draws a bitmap at a Pos placement: its center sits at the Pos point relative to an origin,
 * scaled by the Pos zoom and a view zoom, with the Pos alpha and a view filter.
 */
using System.Drawing;
using System.Linq.Expressions;
using IceDatas;
using ImageCD;

namespace ImageConvert
{
    public static class ImageDrawD
    {
        public static void DrawToBitmap(Graphics g,Size size,Bitmap image,Pos pos)
        {
            if (image == null) return;
            float cw = size.Width; float ch = size.Height;
            PointF center = new PointF(cw / 2, ch / 2);
            // Uses the target's center as the origin, view zoom 1 and the Normal filter.
            DrawToView(g, image, pos, center, 1, ViewFilter.Normal);
        }
        public static void DrawToView(Graphics g,Bitmap image,Pos pos,PointF zero,float vZoom,ViewFilter view)
        {
            if (image == null) return;
            // 画像描画
            float zoom = pos.PrimeZoom; 
            // Example: zero.X 100, PointX 10, width 40, zoom 1, vZoom 2 gives x = 100 + (10 - 20)
            // * 2 = 80. Note that image.Width / 2 is integer division, done before the zoom is
            // applied.
            float x = zero.X + (pos.PointX - (image.Width / 2 * zoom)) * vZoom;
            float y = zero.Y + (pos.PointY - (image.Height / 2 * zoom)) * vZoom;
            float w = image.Width * zoom * vZoom;
            float h = image.Height * zoom * vZoom;
            ImageDraw._Draw(g, image, x, y, w, h, pos.PrimeAlpha, view);
        }
    }
}

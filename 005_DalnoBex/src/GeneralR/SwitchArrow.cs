/*
 * Draws a switch as a filled triangle in the middle of its rectangle, pointing right when On is
 * true and mirrored to point left when it is false.
 */
using System;
using System.Drawing;
using System.Linq;

using DalnoBex;
using Microsoft.Win32;

namespace GeneralR {
    public class SwitchArrow : SwitchRecter {

        protected override void TextDraw(Graphics g, Rectangle Rect) {
            float w = Rect.Width;
            float h = Rect.Height;
            var mid = w;

            // The square side is the smaller of width and height, and the square is centered in
            // the rectangle before GetDeflateR is applied.
            var size = Math.Min(mid, h);

            var nrect = Extend_Rectangle.GetDeflateR(new RectangleF(Rect.X + mid / 2 - size / 2, Rect.Y + h / 2 - size / 2, size, size), 0.2f);

            PointF[] ps = GetPoints_RightArrow(nrect);
            if (On == false) {
                ps = PointsRevers(ps, nrect);
                
            }
            g.FillPolygon(DrawTool.BlackBrush, ps);
        }

        /// <summary>
        /// 右向きの三角点リストを作成
        /// </summary>
        /// <param name="box"></param>
        /// <returns></returns>
        private PointF[] GetPoints_RightArrow(RectangleF box) {
            return new PointF[] {
        new PointF(box.Left, box.Top),
        new PointF(box.Right, box.Top + box.Height / 2),
        new PointF(box.Left, box.Bottom),
        new PointF(box.Left, box.Top)};
        }

        private PointF[] PointsRevers(PointF[] ps,RectangleF box) {
            var left = box.Left;
            var right = box.Right;

            PointF[] temp = new PointF[ps.Length];
            for(int i = 0;i < temp.Length;i++) {
                var p = ps[i];
                // Mirrors each X about the box center: with left 10 and right 30, a point at 30
                // moves to 10 and one at 10 moves to 30.
                temp[i] = new PointF(right - (p.X - left), p.Y);
            }
            return temp;
        }

    }

}

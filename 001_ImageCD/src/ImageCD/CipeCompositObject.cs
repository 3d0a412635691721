/*
 * Merges a list of CipeView images into one bitmap centred on the union of their bounds. Prepare
 * stores the list, Operation computes the bounding size and centre and then draws, and GetResult
 * packages the image, centre and size. Calling GetResult before Operation yields default values.
 */
using DalnoBex;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ImageCD {
    internal class CipeCompositObject {
        private List<CipeView> list;
        private Size size;
        private Point point;
        private Bitmap img;

        internal void Prepare(List<CipeView> l) {
            list = l;
            if (list == null) {
                throw new Exception();
            }
        }
        internal void Operation() {
            SetSize();
            SetImage();
        }
        private void SetSize() {
            // left and up collect the top and bottom edges on Y, and down and right collect the
            // left and right edges on X. All stay null until an item with positive width and
            // height is seen.
            int? left = null, right = null, down = null, up = null;

            foreach (var item in list) {
                if (item.WH.Width > 0) {
                    if (item.WH.Height > 0) {

                        // An item's XY is its centre, and an odd size puts the extra pixel on the
                        // far side, so width 5 at X 10 spans 8 to 13.
                        int y = item.XY.Y - (item.WH.Height / 2);
                        int y2 = item.XY.Y + ((item.WH.Height + 1) / 2);

                        int x1 = item.XY.X + ((item.WH.Width + 1) / 2);
                        int x2 = item.XY.X - (item.WH.Width / 2);
                        
                        if (!left.HasValue || left.Value > y) {
                            left = y;
                        }
                        if (!up.HasValue || up.Value < y2) {
                            up = y2;
                        }
                        if (!right.HasValue || right.Value < x1) {
                            right = x1;
                        }
                        if (!down.HasValue || down.Value > x2) {
                            down = x2;
                        }
                    }
                }
            }

            if (!left.HasValue) { return; }
            int s1 = right.Value - down.Value;
            int s2 = up.Value - left.Value;
            size = new Size(s1, s2);

            // Example: items centred at X 0 and X 10, both width 4, give down -2, right 12, width
            // 14 and centre X 5.
            point = new Point(down.Value + (s1 / 2), left.Value + (s2 / 2));
        }
        private void SetImage() {
            if (size.IsNothing()) { return; }

            img = new Bitmap(size.Width, size.Height);
            using (var gra = Graphics.FromImage(img)) {
                foreach (var item in list) {
                    if (item.Img != null) {
                        // Converts the centre-based position to a top-left position in the canvas;
                        // in the example above the two items land at X 0 and X 10.
                        var p = new PointF(item.XY.X - point.X + size.Width / 2 - item.WH.Width / 2,
                            item.XY.Y - point.Y + size.Height / 2 - item.WH.Height / 2);
                        gra.DrawImage(item.Img, p);
                    }
                }
            }
        }

        internal CipeView GetResult() {
            var v = new CipeView() {
                Img = img,
                XY = point,
                WH=size,
            };
            return v;
        }
    }
}

/*
 * Merges CipeData layers into a single buffer of 4 bytes per pixel, sized to their combined
 * bounds. Prepare flattens banks into leaf CipeBytes, Operation computes the bounds and writes
 * each non-empty layer into the buffer through ByteComposite.ByteCanvas, and GetResultView or
 * GetResultByte hands out the buffer with its centre and size.
 */
using DalnoBex;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ImageCD {
    internal class CipeDompositObject {
        private List<CipeByte> list;
        private Size size;
        private Point point;
        private byte[] bts;

        internal void Prepare(List<CipeData> l) {
            if (l == null) {
                throw new Exception();
            }
            list = GetBytes(l);
        }
        internal void Operation() {
            // Stops Operation from running before Prepare has set the list.
            if (list == null) { throw new Exception(); }

            SetSize();
            SetImage();
        }
        private List<CipeByte> GetBytes(List<CipeData>l) {
            var ds = new List<CipeByte>();

            foreach (var item in l) {
                // The bank test comes first, so a CipeBank, though a CipeByte, has its children
                // expanded.
                if (item as CipeBank is CipeBank cb) {
                    ds.AddRange(GetBytes(cb.Datas));
                }
                else if (item as CipeByte is CipeByte c) {
                    ds.Add(c);
                }
            }

            return ds;
        }

        private void SetSize() {
            int? left = null, right = null, down = null, up = null;

            foreach (var item in list) {
                if (item.Size.Width > 0) {
                    if (item.Size.Height > 0) {

                        // Uses the same centre-based bounds as the view compositor: a height of 5
                        // at Y 10 spans 8 to 13, with the odd pixel going to the bottom.
                        int y = item.Point.Y - (item.Size.Height / 2);
                        int y2 = item.Point.Y + ((item.Size.Height + 1) / 2);

                        int x1 = item.Point.X + ((item.Size.Width + 1) / 2);
                        int x2 = item.Point.X - (item.Size.Width / 2);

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

            // If no item has a positive size, size and point keep their default values.
            if (!left.HasValue) { return; }
            int s1 = right.Value - down.Value;
            int s2 = up.Value - left.Value;
            size = new Size(s1, s2);

            point = new Point(down.Value+(s1/2), left.Value+(s2/2));
        }
        private void SetImage() {
            if (size.IsNothing()) { return; }

            // Uses four bytes per pixel, so a 14 by 4 canvas takes 224 bytes.
            bts = new byte[size.Width * size.Height * 4];

            foreach (var item in list) {
                if (item.IsEmpty()) {
                    continue;
                }
                // Offsets are relative to the composite centre, so a layer centred on it passes
                // (0, 0).
                var p = new Point(item.Point.X - point.X,item.Point.Y - point.Y);
                ByteComposite.ByteCanvas(bts, size, p, item.Data, item.Size);
            }
        }
        
        internal CipeView GetResultView() {
            var v = new CipeView();
            // When no buffer was made, the view has no image but still carries the point and size.
            if (bts!=null) {
                v.Img = BitmapConvert.ToBitmap(bts, size);
            }
            v.XY = point;
            v.WH = size;

            // FirstX and FirstY are set to the same centre as XY.
            v.FirstX = point.X;
            v.FirstY = point.Y;
            return v;
        }
        internal CipeByte GetResultByte() {
            // The buffer array is handed over directly, not copied.
            var b = new CipeByte() {
                Data = bts,
                Point=point,
                Size=size,
            };
            return b;
        }
    }
}

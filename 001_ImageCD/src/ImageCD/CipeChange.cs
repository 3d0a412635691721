/*
 * Flattens a CipeData tree into its leaf CipeByte layers, and decodes a single ICipe into a Bitmap
 * plus its stored point for display. GetImage returns null when the ICipe holds no data, and
 * throws when the size is not positive or decoding fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DalnoBex;

namespace ImageCD {
    public static class CipeChange {

        public static List<CipeByte> GetLayers(CipeData data) {

            var list = new List<CipeByte>();
            // CipeBank derives from CipeByte, so the bank test must come first; other CipeData
            // kinds are dropped.
            if (data as CipeBank is CipeBank cipeBank) {
                foreach (var item in cipeBank.Datas) {
                    list.AddRange(GetLayers(item));
                }
            }
            else if (data as CipeByte is CipeByte cipeByte) {
                list.Add(cipeByte);
            }
            return list;
        }

        public static Bitmap ToForView(GeneralR.ICipe data, out float x, out float y) {
            var img = GetImage(data);
            if (img==null) {
                // Both out values must be assigned, so they are zeroed when there is no image.
                x = y = 0;
                return null;
            }
            x = data.Point.X;
            y = data.Point.Y;
            return img;
        }
        private static Bitmap GetImage(GeneralR.ICipe data) {
            var bt = data.Data;
            if (bt.IsNothing()) { return null; }

            var size = data.Size;
            if (size.Width < 1 || size.Height < 1) {
                throw new Exception();
            }

            try {
                return BitmapConvert.ToBitmap(bt, size);
            }
            catch {
                throw new Exception();
            }
        }
        
    }
}

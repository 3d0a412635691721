/*
 * Public conversions between layer data and bitmaps: merging lists into one view or byte layer,
 * flattening a tree into views, and moving between a CipeView's Bitmap and a CipeByte's byte
 * array. Null lists and unsupported inputs throw a bare Exception rather than returning null.
 */
using GeneralR;
using DalnoBex;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ImageCD {
    public static class CipeConvert {

        public static CipeView ToOneView(List<CipeData> list) {
            if (list == null) { throw new Exception(); }
            return CipeComposit.GetCompositView(list);
        }
        public static CipeView ToOneView(List<CipeView> list) {
            if (list == null) { throw new Exception(); }
            return CipeComposit.GetCompositView(list);
        }
        public static CipeByte ToOneByte(List<CipeData> list) {
            if (list == null) { throw new Exception(); }
            return CipeComposit.GetCompositByte(list);
        }


        public static List<CipeView> ToViewSet(CipeData data) {
            if (data != null) {
                // CipeBank is itself a CipeByte, so it is excluded here and handled by the branch
                // below.
                if (data is CipeByte && !(data is CipeBank)) {
                    return new List<CipeView> { ByteToView(data as CipeByte) };
                }
                if (data is CipeBank) {
                    return RangeView(data as CipeBank);
                }
            }
            // Reached for null data, or for a CipeData that is neither a CipeByte nor a CipeBank.
            throw new Exception();
        }
        
        private static List<CipeView> RangeView(CipeBank bank) {
            var list = new List<CipeView>();

            foreach (var item in bank.Datas) {
                if (item is CipeByte && !(item is CipeBank)) {
                    list.Add(ByteToView(item as CipeByte));
                }
                else if (item is CipeBank) {
                    list.AddRange(RangeView(item as CipeBank));
                }
            }
            return list;
        }

        public static CipeByte ViewToByte(CipeView v) {
            var cpb = new CipeByte();
            // A view without an image yields a CipeByte with no data and a default point and size.
            if (v.Img != null) {
                cpb.Data = BitmapConvert.ToByteData(v.Img);
                cpb.Size = v.WH;
                cpb.Point = v.XY;
            }
            return cpb;
        }
        public static CipeView ByteToView(ICipe data) {
            var v = new CipeView();

            var img = GetImage(data);
            if (img!=null) {
                v.Img = img;
                v.XY = data.Point;
                // WH comes from the decoded bitmap, which GetImage builds from data.Size.
                v.WH = img.Size;
            }
            return v;
        }

        private static Bitmap GetImage(ICipe data) {
            var bt = data.Data;
            if (bt.IsNothing()) { return null; }

            var size = data.Size;
            // Non-empty data with a zero or negative dimension cannot be decoded, so it is treated
            // as an error.
            if (size.Width < 1 || size.Height < 1) {
                throw new Exception();
            }

            try {
                return BitmapConvert.ToBitmap(bt, size);
            }
            catch {
                // Any conversion failure is rethrown as a plain Exception, so the original cause
                // is not carried along.
                throw new Exception();
            }
        }

        public static CipeByte EmptyConvert(CipeData ice) {
            var cpb = new CipeByte {
                Name = ice.Name,
            };
            // Copies only the name and the flags; the new layer has no pixel data, point or size.
            cpb.Flag.DataCopy(ice.Flag);

            return cpb;
        }

        public static void HeadCopy(CipeData cat,CipeData dog) {
            // Copies from dog into cat.
            cat.Name = dog.Name;
            cat.Flag.DataCopy(dog.Flag);
        }
    }
}

/*
 * Helpers over ICipe items, which this code treats as placed by a center Point and a Size. They
 * give a combined bounding box for a collection and a top-left corner for one item. They also
 * flatten ICbank trees read through InCdatas, either with the banks themselves (GetAllRaws) or
 * with only their non-bank contents (GetInLayers). The flatteners recurse depth first and keep
 * child order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GeneralR {
    /// <summary>
    /// 拡張メソッド集
    /// </summary>
    public static class CipeStatic {

        /// <summary>
        /// 議事情報のサイズと座標の大きさを取り出す
        /// </summary>
        /// <param name="Ds"></param>
        /// <returns></returns>
        public static (Size size, Point point) GetSizePoint(ICollection<ICipe> Ds) {
            // Bounds stay null until an item with positive width and height is seen; items with
            // zero or negative size are skipped entirely.
            int? left = null;
            int? right = null;
            int? top = null;
            int? bottom = null;

            foreach (var item in Ds) {
                if (item.Size.Width > 0) {
                    if (item.Size.Height > 0) {
                        var wt = item.Point.Y - item.Size.Height / 2;
                        if (top == null || wt < top) top = wt;

                        var hf = wt + item.Size.Height;
                        if (bottom == null || bottom < hf) bottom = hf;

                        var ht = item.Point.X - item.Size.Width / 2;
                        var wf = ht + item.Size.Width;
                        if (right == null || right < wf) right = wf;

                        if (left == null || ht < left) left = ht;
                    }
                }
            }

            var size = Size.Empty;
            var point = Point.Empty;
            // All four bounds are set together, so checking top is enough; no sized items gives
            // Size.Empty and Point.Empty. Example: centers (10,10) size 4x6 and (20,0) size 2x2
            // give left 8, right 21, top -1, bottom 13, so size 13x14 and center (14,6).
            if (top != null) {
                int width = right.Value - left.Value;
                int height = bottom.Value - top.Value;

                size = new Size(width, height);
                point = new Point(left.Value + width * 1 / 2, top.Value + height * 1 / 2);
            }
            return (size, point);
        }

        /// <summary>
        /// ディレクトリなら内側
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static List<ICipe> GetAllRaws(ICipe c) {
            if (c == null) return new List<ICipe>();
            // The pattern variable has static type ICbank, so this calls the bank overload rather
            // than this method again.
            if (c is ICbank cb) return GetAllRaws(cb);
            return new List<ICipe> { c };
        }
        /// <summary>
        /// 自身を配下データを
        /// </summary>
        /// <param name="cb"></param>
        /// <returns></returns>
        public static List<ICipe> GetAllRaws(ICbank cb) {
            List<ICipe> list = new List<ICipe>();
            list.Add(cb);
            foreach (var item in cb.InCdatas()) {
                // A bank that lists itself among its own contents is rejected with an exception
                // instead of being recursed into.
                if (item == cb) throw new Exception();
                if (item is ICbank child) {
                    list.AddRange(GetAllRaws(child));

                } else {
                    list.Add(item);

                }
            }
            return list;
        }

        /// <summary>
        /// 内側にあるディレクトリでないデータ
        /// </summary>
        /// <param name="cb"></param>
        /// <returns></returns>
        public static List<ICipe> GetInLayers(ICbank cb) {
            List<ICipe> ls = new List<ICipe>();

            foreach (var item in cb.InCdatas()) {
                if (item == cb) throw new Exception();
                // Nested banks contribute only their leaves, whereas GetAllRaws also adds each
                // bank.
                if (item is ICbank child) {
                    ls.AddRange(GetInLayers(child));

                } else {
                    ls.Add(item);

                }
            }
            return ls;
        }

        /// <summary>
        /// 画素の左上タプル
        /// </summary>
        /// <param name="cipe"></param>
        /// <returns></returns>
        public static (int x, int y) LT(this ICipe cipe) {
            return GetLT(cipe);
        }

        /// <summary>
        /// 画素の左上タプル
        /// </summary>
        /// <param name="cipe"></param>
        /// <returns></returns>
        public static (int x, int y) GetLT(ICipe cipe) {
            // Integer division truncates, so a center of (10,10) with size 5x4 gives (8,8).
            int left = cipe.Point.X - cipe.Size.Width / 2;
            int top = cipe.Point.Y - cipe.Size.Height / 2;
            return (left, top);
        }



    }
}

/*
 * Shifts a CipeByte's centre point by a PosC offset, with each part cast to int; a null argument
 * or a default offset leaves the point unchanged.
 */
using System.Drawing;

namespace ImageCD {
    public static class PosApply {
        public static void BytePointChange(CipeByte b,GeneralR.PosC p) {
            if (b == null || p is null) { return; }
            if (p.IsDefault) { return; }

            int x = b.Point.X + (int)p.X;
            int y = b.Point.Y + (int)p.Y;
            b.Point =new Point(x, y);
        }
    }
}

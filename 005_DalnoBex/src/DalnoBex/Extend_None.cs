/*
 * Emptiness checks that combine a null test with a size or state test, so one call covers both
 * cases for strings, byte arrays, collections, sizes, rectangles, PosC values and controls.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace DalnoBex
{
    public static class Extend_None
    {
        public static bool IsNothing(this string st)
        {
            if (st == null) { return true; }
            if (st.Length == 0) { return true; }
            return false;
        }
        public static bool IsNothing(this byte[] bt)
        {
            if (bt == null) { return true; }
            if (bt.Length == 0) { return true; }
            return false;
        }
        public static bool IsNothing(this ICollection bt)
        {
            if (bt == null) { return true; }
            if (bt.Count == 0) { return true; }
            return false;
        }

        public static bool IsNothing(this Size s)
        {
            // A size counts as nothing when either side is below 1, so negative sizes and zero
            // sizes are included.
            if (s.Width < 1) { return true; }
            if (s.Height < 1) { return true; }
            return false;
        }
        public static bool IsNothing(this Rectangle rect)
        {
            // Only the size is checked; the rectangle's position does not matter.
            var s = rect.Size;
            if (s.Width < 1) { return true; }
            if (s.Height < 1) { return true; }
            return false;
        }

        public static bool IsNothing(this GeneralR.PosC p)
        {
            if (p == null) { return true; }
            // Besides null, a PosC whose IsDefault is true counts as nothing.
            if (p.IsDefault) { return true; }
            return false;
        }

        public static bool IsNothing(this Control obj)
        {
            if (obj == null) { return true; }
            // A control that is disposed counts as nothing even though the reference is not null.
            if (obj.IsDisposed) { return true; }
            return false;
        }

    }
}

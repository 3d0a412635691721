/*
 * Reads and writes rectangle sizes in the shared screen package by pattern number. Pattern 0 is
 * the core, 1 is the blank, and 2 upward index into SubRects at position pattern minus 2. Reading
 * an unknown or out-of-range pattern returns (0, 0), and writing to one does nothing.
 */
using DalnoBex;

namespace GeneralR.Scr
{
    public class ScrGetSeter : ScrerPrime
    {
        public (int, int) GetCoreWH()
        {
            return Core.GetWH();
        }
        public (int, int) GetCoreBlankWH()
        {
            return Union(Core, Blank);
        }
        /// <summary>
        /// Divides by the zoom: for z = 2 the ratio given to PlusRatio is 0.5. A zoom of zero or
        /// less uses ratio 1, so there is no division by zero.
        /// </summary>
        public (int, int) GetOriginalWH()
        {
            float z = main.Data.Z;
            float zz = 0 < z ? 1 / z : 1;
            return Union(Core, Blank).PlusRatio(zz);
        }
        public (int, int) GetWH(int ptn)
        {
            if (ptn == 0) return Core.GetWH();
            if (ptn == 1) return Blank.GetWH();
            if (1 < ptn)
            {
                int dd = ptn - 2;
                var s = main.Data.SubRects;
                if (s.IndexContains(dd))
                {
                    return s[dd].GetWH();
                }
            }

            return (0, 0);
        }

        /// <summary>
        /// The second rectangle counts only when it is relative. For an absolute one, the core size
        /// is returned alone.
        /// </summary>
        private (int, int) Union(ScreenRect core, ScreenRect plus)
        {
            var t1 = core.GetWH();
            if (plus.Relative)
            {
                return (t1).Plus(plus.GetWH());
            }
            return t1;
        }

        // sets

        public void SetWH(int ptn, int w, int h)
        {
            ScreenRect rect = null;
            if (ptn == 0) rect = Core;
            if (ptn == 1) rect = Blank;
            if (1 < ptn)
            {
                int dd = ptn - 2;
                var s = main.Data.SubRects;
                if (s.IndexContains(dd))
                {
                    rect = s[dd];
                }
            }

            if (rect == null) return;
            rect.SetWH(w, h);
        }
    }
}

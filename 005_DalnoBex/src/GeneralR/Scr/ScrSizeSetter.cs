/*
 * Writes a width and height into the rectangle chosen by pattern number, with the same numbering
 * as ScrGetSeter. A pattern with no matching rectangle is ignored without error.
 */
using DalnoBex;

namespace GeneralR.Scr
{
    public class ScrSizeSetter: ScrerPrime
    {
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

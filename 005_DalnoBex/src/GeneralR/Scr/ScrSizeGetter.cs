/*
 * Read-only size queries on the shared screen package with ScrGetSeter's numbering: 0 core, 1
 * blank, 2 and up SubRects at index pattern minus 2. Anything else returns (0, 0).
 */
using DalnoBex;

namespace GeneralR.Scr
{
    public class ScrSizeGetter: ScrerPrime
    {
        public (int, int) GetCoreWH()
        {
            return Core.GetWH();
        }
        public (int,int) GetCoreBlankWH()
        {
            return Union(Core, Blank);
        }
        public (int,int) GetOriginalWH()
        {
            float z = main.Data.Z;
            // A zoom of zero or less falls back to ratio 1 instead of dividing by it.
            float zz = 0 < z ? 1 / z : 1;
            return Union(Core, Blank).PlusRatio(zz);
        }
        public (int,int) GetWH(int ptn)
        {
            if(ptn == 0) return Core.GetWH();
            if(ptn == 1) return Blank.GetWH();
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
        /// A blank that is not relative adds nothing, and the core size is returned unchanged.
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
    }
}

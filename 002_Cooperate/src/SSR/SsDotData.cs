/*
 * Computes the positions of the grid lines on both axes. SetAndMakeW and SetAndMakeH store the
 * zero coordinate, start the lines sp pixels after it and let SsDotOne.Make fill its list; the row
 * axis also takes per-row lengths. GetDoubleA copies both lists into arrays for GridDataSs, so
 * ToGridData has to follow the Make calls, and a grid it returned does not see later changes.
 */
using G = DalnoBex;

namespace Cooperate.SSR
{
    class SsDotData
    {
        SsDotOne Wot { get; } = new SsDotOne();
        SsDotOne Hot { get; } = new SsDotOne();

        internal int ZeroX { get; set; }
        internal int ZeroY { get; set; }

        internal void SetDefaultW(int xw, int yw)
        {
            var wot = this.Wot;
            var hot = this.Hot;

            var c = (float)xw;
            var d = (float)yw;
            wot.OneW = c;
            hot.OneW = d;
        }
        internal void SetAndMakeW(int xzero, int sp, int xc, int xW)
        {
            var sx = xzero + sp;
            // ZeroX stays at xzero while the lines start at xzero + sp, so the -1 cell of
            // GridDataSs is sp wide.
            ZeroX = xzero;
            var box = Wot;

            var b = xc;
            var c = xW;
            box.Set(sx, b, c);
            box.Make();
        }
        internal void SetAndMakeH(int yzero, int sp, int yc, int yH, int[] rows)
        {
            var sy = yzero + sp;
            ZeroY = yzero;
            var box = Hot;

            var b = yc;
            var c = yH;
            box.Set(sy, b, c);
            box.Ws = rows;
            box.Make();
        }

        internal (System.Collections.Generic.List<float> vte1, System.Collections.Generic.List<float> vte2) GetDouble()
        {
            return (Wot.List, Hot.List);
        }
        internal (float[] vte1, float[] vte2) GetDoubleA()
        {
            return (Wot.List.ToArray(), Hot.List.ToArray());
        }

        internal GridDataSs ToGridData()
        {
            return new GridDataSs(this);
        }
    }

    class SsDotOne
    {
        internal int Start { get; set; }
        internal int Count { get; set; }
        internal System.Collections.Generic.List<float> List { get; } = new System.Collections.Generic.List<float>();
        internal int[] Ws { get; set; }
        internal int AllWidth { get; set; }
        internal float OneW { get; set; } = 50;

        int EndPad { get { return 10; } }

        internal void Set(int s, int c, int l)
        {
            int a = s;
            int b = c;
            int d = l;
            Start = a;
            Count = b;
            AllWidth = d;
        }

        internal void Make()
        {
            var list = List;
            list.Clear();

            // Count cells need Count + 1 lines; with Count below 1 the list stays empty.
            var count = Count + 1;
            if (count < 2) return;

            var padS = Start;
            var padE = EndPad;
            var x = (float)padS;
            var w = OneW;
            var ws2 = AllWidth;
            // The usable length leaves Start at the front and EndPad at the back.
            var all = ws2 - (padS + padE);

            //幅が均等の場合
            if (Ws == null)
            {
                Make2FromOne(list, x, all, count, w);
            }
            else
            {
                Make2FromLens(list, x, all, count, w, Ws);
            }
        }

        void Make2FromOne(System.Collections.Generic.List<float> list, float x, float all, int count, float w)
        {
            // Steps shrink evenly only when they would overrun. Example: Start 108 and AllWidth
            // 400 give all 282; Count 4 with OneW 50 needs 200 and keeps 108, 158, 208, 258, 308,
            // while Count 8 needs 400 and steps by 35.25.
            if (w * (count - 1) > all)
            {
                w = all / (count - 1);
            }
            for (int i = 0; i < count; i++)
            {
                list.Add(x);
                x += w;
            }
        }

        void Make2FromLens(System.Collections.Generic.List<float> list, float x, float all, int count, float w, int[] ws)
        {
            float LenGet(int i)
            {
                // Indices outside ws fall back to the default step w.
                if (!G.Extend_Once.IndexContains(ws, i)) return w;

                return ws[i];
            }

            float len = 0;
            for (int i = 0; i < count - 1; i++)
            {
                len += LenGet(i);
            }

            if (len <= 0) return;
            // The ratio is at most 1, so lengths only shrink to fit. Example: Count 3 with lengths
            // [35, 60, 60] totals 155, under 282, so the steps stay 35, 60 and 60.
            var rato = (float)System.Math.Min(all / len, 1);
            for (int i = 0; i < count; i++)
            {
                list.Add(x);
                x += LenGet(i) * rato;
            }
        }
    }
}

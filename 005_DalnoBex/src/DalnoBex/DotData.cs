/*
 * Builds evenly spaced float positions along one axis between a start padding and an end padding,
 * either at a fixed step or stretched to fill a total length. DotData keeps padding and sizing
 * settings in a DotCustomData and writes results into its own List, which each make call clears
 * first. The Fit, MinFit and Interval makers work on a copy that carries only the padding, so they
 * never change Custom. DotStatic performs the same layout without state and returns arrays, but it
 * produces one point more than the count it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalnoBex
{
    public class DotData
    {
        public DotCustomData Custom { get; } = new DotCustomData();
        public List<float> List { get; } = new List<float>();

        public DotData() { }
        /// <summary>
        /// This sets only the padding and the fit mode; Count, OneW and AllLen stay at zero until a
        /// CustomPost call.
        /// </summary>
        public DotData(int start, int end, bool absFit)
        {
            var t = Custom;
            t.Start = start;
            t.EndPad = end;
            t.AbsFit = absFit;
        }

        public void CustomPost(int count, float oneW)
        {
            var t = Custom;
            t.OneW = oneW;
            t.Count = count;
        }

        /// <summary>
        /// Example: Start 10, EndPad 10, allLen 200, count 5 gives more 180 and perW 45, so AllLen
        /// is 200 and OneW is 45, or the smaller of oneW and 45 when AbsFit is off.
        /// </summary>
        public void CustomPost(int count, float oneW, int allLen)
        {
            var t = Custom;
            float more = allLen - (t.Start + t.EndPad);
            // This runs after more is computed, yet nothing is stored, so Custom keeps its
            // previous values.
            if (count < 2) { return; }// 必要無し
            // The usable span never drops below 50, so allLen 60 with 10+10 padding widens AllLen
            // to 70.
            if (more < 50) { more = 50; }// 最低値

            float perW = more / (count - 1);
            t.Count = count;
            t.AllLen = t.Start + t.EndPad + (int)more;
            t.OneW = t.AbsFit ? perW : Math.Min(oneW, perW);
        }

        public void DotMake()
        {
            MyMake(Custom);
        }
        public void FitMake(int count, int allLen)
        {
            // Only Start and EndPad are copied, so AbsFit and MinFit from Custom do not carry over
            // into this layout.
            var copy = Custom.GetPadCopy();
            copy.Count = count;
            copy.AllLen = allLen;
            copy.AbsFit = true;
            MyMake(copy);
        }

        public void MinFitMake(int count, float oneW, int allLen)
        {
            var copy = Custom.GetPadCopy();
            copy.Count = count;
            copy.OneW = oneW;
            copy.AllLen = allLen;
            copy.MinFit = true;
            MyMake(copy);
        }
        public void IntervalMake(int count, float oneW)
        {
            var copy = Custom.GetPadCopy();
            copy.Count = count;
            copy.OneW = oneW;
            MyMake(copy);
        }
        void MyMake(DotCustomData data)
        {
            var list = List;
            int s = data.Start;
            int e = data.EndPad;
            int count = data.Count;
            float oneW = data.OneW;
            int allLen = data.AllLen;

            list.Clear();
            // With fewer than two points there is no gap to divide, so the list stays empty.
            if (count < 2) { return; }

            float des = s;
            float len = allLen - (s + e);
            // When fitting, the step is chosen so that the last point lands on allLen minus
            // EndPad; for Start 10, EndPad 10, allLen 100 and count 5 that is 10, 30, 50, 70, 90.
            if (CheckNeedFit(data, count, oneW, len))
            {
                oneW = len / (count - 1);
            }
            for (int i = 0; i < count; i++)
            {
                list.Add(des);
                des += oneW;
            }
        }
        bool CheckNeedFit(DotCustomData data, int count, float w, float len)
        {
            if (data.AbsFit) { return true; }
            // MinFit only shrinks the step, and only when the spaced points would run past the
            // usable length; a step that fits is kept.
            if (data.MinFit && w * (count - 1) > len) { return true; }
            return false;
        }
    }

    public class DotDataCross
    {
        /// <summary>
        /// Both axes start as empty DotData and are replaced in the constructor, each carrying its
        /// own padding and fit flag.
        /// </summary>
        DotData Wot { get; set; } = new DotData();
        DotData Hot { get; set; } = new DotData();
        public DotDataCross(int leftPad, int rightPad, bool wFit, int topPad, int bottomPad, bool hFit)
        {
            Wot = new DotData(leftPad, rightPad, wFit);
            Hot = new DotData(topPad, bottomPad, hFit);
        }

        public (float[] xArray, float[] yArray) GetArrays()
        {
            // The arrays are copies of whatever the two lists hold at the moment of the call.
            return (Wot.List.ToArray(), Hot.List.ToArray());
        }
    }
    public class DotCustomData
    {
        public int Start { get; set; }
        public int EndPad { get; set; }
        public float OneW { get; set; }
        public int Count { get; set; }
        public int AllLen { get; set; }
        public bool AbsFit { get; set; }
        public bool MinFit { get; set; }
        public void SetSE(int S, int E)
        {
            int s = S;
            int e = E;
            Start = s;
            EndPad = e;
        }
        public void SetCWL(int C, float W, int L)
        {
            int c = C;
            float w = W;
            int l = L;
            Count = c;
            OneW = w;
            AllLen = l;
        }

        /// <summary>
        /// Sizing values and both fit flags stay at their defaults in the copy.
        /// </summary>
        public DotCustomData GetPadCopy()
        {
            return new DotCustomData()
            {
                Start = Start,
                EndPad = EndPad,
            };
        }
    }

    public static class DotStatic
    {
        public static float[] Make(int count, float oneW, int allLen, int start, int endPad)
        {
            var t = new DotCustomData();
            t.SetSE(start, endPad);
            t.SetCWL(count, oneW, allLen);
            return MyMake(t).ToArray();
        }

        public static float[] FitMake(int count, int allLen, int start, int endPad)
        {
            var t = new DotCustomData();
            t.SetSE(start, endPad);
            // The 10f step is replaced because AbsFit always recomputes the step.
            t.SetCWL(count, 10f, allLen);
            t.AbsFit = true;
            return MyMake(t).ToArray();
        }

        public static float[] MinFitMake(int count, float oneW, int allLen, int start, int endPad)
        {
            var t = new DotCustomData();
            t.SetSE(start, endPad);
            t.SetCWL(count, oneW, allLen);
            t.MinFit = true;
            return MyMake(t).ToArray();
        }

        static List<float> MyMake(DotCustomData data)
        {
            var list = new List<float>();
            int s = data.Start;
            int e = data.EndPad;
            float oneW = data.OneW;
            int allLen = data.AllLen;
            // count is one more than the value passed, so Make(3, 20, …, start 0, …) returns 0,
            // 20, 40, 60.
            int count = data.Count + 1;
            if (count < 2) { return list; }

            float des = s;
            float len = allLen - (s + e);
            if (CheckNeedFit(data, count, oneW, len))
            {
                oneW = len / (count - 1);
            }
            for (int i = 0; i < count; i++)
            {
                list.Add(des);
                des += oneW;
            }
            return list;
        }
        static bool CheckNeedFit(DotCustomData data, int count, float w, float len)
        {
            if (data.AbsFit) { return true; }
            if (data.MinFit && w * (count - 1) > len) { return true; }
            return false;
        }
    }
}

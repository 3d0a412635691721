/*
 * Walks a RawBar's Parent chain upward to answer questions about its ancestors. It finds the root
 * joint, an offset summed from ancestor positions, the nearest bar that accepts view settings, and
 * the ViewParams that apply. NearView and TopView stop their walk at IceForm.MyRaw. The remaining
 * helpers read the centre, selection and output size from the ViewParams found.
 */
using DropTray.Raws.Joint;
using DropTray.Raws;
using IceDatas;

using System;

using System.Drawing;
using DropTray.Datas;

namespace DropTray.Rawser
{
    internal static class GetPData
    {
        public static JointPrime TopJoint(RawBar rw)
        {
            var p = rw.Parent;
            // The root is returned only when it is a JointPrime; otherwise the result is null.
            return p == null ? rw as JointPrime : TopJoint(p);
        }
        /// <summary>
        /// Sums the Pos of every ancestor, root included, but never rw's own Pos. For root R, child
        /// A and rw under A, the result is A.Pos plus R.Pos, and a root passed in gets Pos.Default.
        /// </summary>
        public static Pos AddPos(RawBar rw, bool start = true)
        {
            if (rw.Parent == null)
            {
                return start ? Pos.Default : rw.Pos;
            }
            var p = AddPos(rw.Parent, false);
            return start ? p : rw.Pos.Plus(p);
        }
        public static RawBar ViewSettable(RawBar rw)
        {
            if (rw == null) return null;
            if (rw.ViewSettable) return rw;
            return rw.Parent == null ? null : ViewSettable(rw.Parent);
        }

        public static ViewParams NearView(RawBar rw, bool notThisView = false)
        {
            if (rw == null) return null;

            // notThisView skips only rw's own ViewSet; the recursion checks each ancestor's
            // ViewSet, and reaching MyRaw without one gives null.
            if (!notThisView)
            {
                if (rw.ViewSet != null) return rw.ViewSet;
            }

            if (rw == IceForm.MyRaw) return null;

            return rw.Parent == null ? null : NearView(rw.Parent);
        }
        public static ViewParams TopView(RawBar rw)
        {
            if (rw == null) return null;

            if (rw == IceForm.MyRaw)
            {
                return rw.ViewSet;
            }

            // An ancestor's result overrides rw.ViewSet, so the outermost non-null ViewSet up to
            // MyRaw wins, and MyRaw's own ViewSet wins whenever it is set.
            ViewParams vp = null;
            if (rw.Parent != null)
            {
                vp = TopView(rw.Parent);
            }

            vp = vp ?? rw.ViewSet;

            return vp;
        }
        public static Point? ViewCenter(RawBar rw)
        {
            var vp = NearView(rw);
            return vp?.CenterPointN;
        }
        public static Rectangle? ViewSerect(RawBar rw)
        {
            var vp = NearView(rw);
            return vp?.SerectN;
        }
        public static Size ViewOutSize(RawBar rw)
        {
            var vp = TopView(rw);
            if (vp != null) return new Size(vp.FullOutWidth, vp.FullOutHeight);
            // Finding no ViewParams anywhere up the chain throws.
            throw new Exception();

        }



        private static object CommonTest(RawBar rw)
        {
            var b = rw.Parent;

            return b == null ? rw : CommonTest(b);
        }
    }
}

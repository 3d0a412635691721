/*
 * Thin entry points for editing a JointPrime's list of RawBar items and a bar's length. Each
 * method turns its arguments into an insert position, a pair of lists or a new length and hands
 * them to IceAction. AddLoad is the one exception: it calls AddJoinner on the joint directly.
 */
using DropTray.Raws.Joint;
using System.Collections.Generic;
using DropTray.Raws;
using DropTray.Rawser;

namespace DropTray.Act
{
    static class ActRigger
    {
        public static void AddTop(JointPrime jr, RawBar target)
        {
            IceAction.AddRaw(jr, target, 0);
        }
        public static void AddBottom(JointPrime jr, RawBar target )
        {
            // The bottom position is the current count of joint raws, so the bar lands after the
            // last one; with 3 raws it is inserted at index 3.
            int last = jr.GetRaws(RawsMode.Joint).Count;
            IceAction.AddRaw(jr, target, last);
        }
        public static void AddLoad(JointPrime jr, RawBar target)
        {
            int last = jr.GetRaws(RawsMode.Joint).Count;
            // Because this goes straight to AddJoinner, IceAction's checks, Fitter substitution
            // and CommonReload do not run for this path.
            jr.AddJoinner(target, last);
        }
        //デフォルト挿入
        public static void DefaultInsert(JointPrime jr, int index)
        {
            var target = GetDefaultPlus(jr, index);
            if (jr.RawCheckAll(target))
                IceAction.AddRaw(jr, target, index);
        }
        static RawBar GetDefaultPlus(JointPrime jr, int refIndex)
        {
            return jr.GetDefaultRaw();
        }
        public static void ExcStart(JointPrime target, RawBar rem, RawBar add)
        {
            // Single bars are wrapped in one-element lists so every overload ends in the
            // list-to-list version.
            ExcStart(target, new List<RawBar>() { rem }, new List<RawBar>() { add });
        }
        public static void ExcStart(JointPrime target, RawBar rem, List<RawBar> adds)
        {
            ExcStart(target, new List<RawBar>() { rem }, adds);
        }
        public static void ExcStart(JointPrime target, List<RawBar> rems, RawBar add)
        {
            ExcStart(target, rems, new List<RawBar>() { add });
        }
        public static void ExcStart(JointPrime target, List<RawBar> rems, List<RawBar> adds)
        {
            IceAction.ExchangeRaw(target, rems, adds);
        }
        //長さを変更
        public static void LenChange(RawBar rw, bool plus)
        {
            // true maps to +1 and false to -1; a bar with Len 5 and plus false is sent to LenJust
            // as 4.
            int dif = plus ? 1 : -1;
            LenChange(rw, dif);
        }
        public static void LenChange(RawBar rw, int dif)
        {
            int len = rw.Len + dif;
            IceAction.LenJust(rw, len);
        }
    }
}

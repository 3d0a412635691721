/*
 * Applies edits to RawBar and JointPrime objects and refreshes afterwards through CommonReload,
 * but only when the edit reports a change. CommonReload looks up the bar's top joint, runs
 * RawAfter.Care with an ActPtn naming the kind of edit, then asks IceTop to reload. Length edits
 * pass Len, adds pass Add and removals pass Rem. Exchange, move, split and pre-frame edits use
 * Other.
 */
using DropTray.Rawser;
using DropTray.Rawser.Control;
using DropTray.Rawser.Remad;
using DropTray.Raws;
using DropTray.Raws.Joint;

namespace DropTray.Act
{
    static class IceAction
    {
        #region リロード系

        internal static void CommonReload(RawBar rw)
        {
            CommonReload(rw, ActPtn.Other);
        }
        static void CommonReload(RawBar rw, ActPtn ptn)
        {
            // When no top joint is found, Care is skipped and only a debug message is shown, but
            // the IceTop reload below still runs.
            var world = GetPData.TopJoint(rw);
            if (world != null)
                RawAfter.Care(world, rw, ptn);
            else
                IceForm.DebugState("エラー：アフターできなかった");
            IceTop.LoL(IceTopElm.TopFree, IceTopOpr.ReLoad);
        }
        public static void LenJust(RawBar rw, int len, bool isRedo = false)
        {
            // The comparison reads rw.Len back after the assignment, so a set that leaves the
            // value unchanged triggers no reload.
            int lenBefore = rw.Len;
            rw.Len = len;
            if (rw.Len != lenBefore)
            {
                CommonReload(rw, ActPtn.Len);
            }
        }
        public static void PreFrame(RawBar rw, int dif, bool isRedo = false)
        {
            int pfBefore = rw.PreFrame;
            // PreFrame is shifted by dif; 10 with dif -2 becomes 8, and a reload follows only if
            // the stored value actually differs from before.
            int pfNow = pfBefore + dif;
            rw.PreFrame = pfNow;
            if(rw.PreFrame != pfBefore)
            {
                CommonReload(rw);
            }
        }
        public static void AddRaw(JointPrime jr, RawBar target, int i)
        {
            // The steps run in order: validate the bar, then the index, then let Fitter.TryChange
            // possibly swap the bar. The reload is given the returned bar, not the one passed in.
            if (!jr.RawCheckAll(target)) return;
            if (!Checker.IsCanAddIndex(jr, i)) return;
            target = Fitter.TryChange(jr, target);
            if (jr.AddJoinn(target, i)) CommonReload(target, ActPtn.Add);
        }
        public static void RemoveRaw(JointPrime jr, RawBar target)
        {
            var ind = 0;
            // The reload is run on the joint rather than the removed bar, which is no longer in
            // it.
            if (jr.RemoveJoint(target, ref ind)) CommonReload(jr, ActPtn.Rem);
        }
        public static void ExchangeRaw(JointPrime jr,
            System.Collections.Generic.List<RawBar> rems, System.Collections.Generic.List<RawBar> adds)
        {
            // Exchange, move and split delegate to ExMove and reload the joint only when that call
            // returns true.
            if (ExMove.ExcCore(jr, rems, adds))
                CommonReload(jr);
        }
        public static void MoveRaw(JointPrime target, int index, RawBar cat, JointPrime catP)
        {
            if (ExMove.MoveCore(target, index, cat, catP))
                CommonReload(target);
        }
        public static void Split(JointPrime target, MainCube cat, int amari)
        {
            if (ExMove.Split(target, cat, amari))
                CommonReload(target);
        }
        #endregion
    }
}

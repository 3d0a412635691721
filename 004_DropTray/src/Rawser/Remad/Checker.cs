/*
 * Structural guards run before raws are inserted, removed or moved in a joint; each one reads the
 * joint's child list from GetRaws(RawsMode.Joint) and only answers yes or no.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DropTray.Raws;
using DropTray.Raws.Joint;
using DropTray.Raws.Test;

namespace DropTray.Rawser.Remad
{
    static class Checker
    {
        //ブランチ絡み
        /// <summary>
        /// 挿入前にテストする。
        /// </summary>
        /// <param name="jr"></param>
        /// <param name="rw"></param>
        /// <returns></returns>
        internal static bool BefoerRawCheck(JointPrime jr, RawBar rw)
        {
            if (jr == null || rw == null) throw new Exception();
            // The types are compared exactly, so subclasses of the trays or of ChildCube do not
            // match.
            if (jr.GetType() == typeof(MainTray) || jr.GetType() == typeof(ChildTray))
            {
                if (rw.GetType() == typeof(ChildCube)) return true;
            }
            return false;
        }
        internal static bool IsCanRemove(JointPrime jr) => IsCanRemove(jr, 1);
        internal static bool IsCanRemove(JointPrime jr, int count)
        {
            // Removing count children is allowed only when at least count + 1 are present, so one
            // child remains; a FreeLine may be emptied. Example: with 2 children and count 1 it
            // passes, with 1 child it fails unless the joint is a FreeLine.
            if (jr.GetRaws(RawsMode.Joint).Count < (count + 1))
            {
                if (jr is FreeLine) return true;
                return false;
            }
            return true;
        }
        /// <summary>
        ///  3つの要素を持つ場合なら  list.Count=3
        ///  0ならinsert 0 かpushBeforeを使う
        /// 3ならinsert 3 か pushを使う
        /// </summary>
        /// <param name="jr"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        internal static bool IsCanAddIndex(JointPrime jr, int index)
        {
            if (index < 0) return false; 
            // Valid insert positions run from 0 to Count inclusive.
            if (jr.GetRaws(RawsMode.Joint).Count < index) return false;
            return true;
        }
        internal static bool ChildCheck(JointPrime parent, List<RawBar> cs)
        {
            var nl = parent.GetRaws(RawsMode.Joint);
            foreach (var rw in cs)
            {
                // An empty cs list passes.
                if (!nl.Contains(rw)) return false;
            }
            return true;
        }
    }
}

/*
 * Rearranges raws inside joints. ExCore swaps a set of one joint's children for new raws placed
 * where the first removed child stood. MoveCore moves one raw to an index in the same joint or
 * another one, and Split cuts a MainCube in two. Each runs its pre-check first and returns false
 * when a check or a joint call fails. ExCore also undoes its partial work through Ex_Rollback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DropTray.Raws;
using DropTray.Raws.Joint;
using DropTray.Raws.Test;

namespace DropTray.Rawser.Remad
{
    /// <summary>
    /// 入れ替え系
    /// </summary>
    static class ExMove
    {
        /// <summary>
        /// 別ジョイントの 子 が含まれていた場合は失敗するようにした。
        /// 同ジョイント間の入れ替えだけを認めるようにした
        /// </summary>
        /// <param name="target"></param>
        /// <param name="rems"></param>
        /// <param name="adds"></param>
        /// <returns></returns>
        internal static bool ExcCore(JointPrime target, List<RawBar> rems, List<RawBar> adds)
        {
            if (!Ex_PreChecks(target, rems, adds)) return false;
            // The index is taken before any change, so later inserts and removals cannot shift the
            // target position.
            int index = GetAddIndex(target, rems);
            //入れ替えに入る前に構成をチェック。
            var added = new List<KeyValuePair<RawBar, RawBar>>();
            var removed = new List<KeyValuePair<int, RawBar>>();
            // Inserting the adds in reverse at one fixed index leaves them in their given order.
            // Example: children [A,B,C], rems [B], adds [X,Y]: index is 1, Y gives [A,Y,B,C], X
            // gives [A,X,Y,B,C], and removing B leaves [A,X,Y,C].
            foreach (var rw in GetReverse(adds))
            {
                // The parent is read before the add, which can change it, so rollback can restore
                // it.
                var from = rw.Parent;
                // A failing add returns false after the earlier adds are taken out again.
                if (!target.AddJoinner(rw, index)) { Ex_Rollback(target, added, removed); return false; }
                // Fitter may insert a converted raw, so the one now at index is kept with the old parent.
                added.Add(new KeyValuePair<RawBar, RawBar>(target.GetRaws(RawsMode.Joint)[index], from));
            }
            //消してチェック用ブロック
            foreach (var rw in rems)
            {
                int at = 0;
                // RemoveJoint reports in at where the raw stood, so rollback can put it back
                // there.
                if (!target.RemoveJoint(rw, ref at)) { Ex_Rollback(target, added, removed); return false; }
                removed.Add(new KeyValuePair<int, RawBar>(at, rw));
            }
            return true;
        }
        private static void Ex_Rollback(JointPrime target, List<KeyValuePair<RawBar, RawBar>> added, List<KeyValuePair<int, RawBar>> removed)
        {
            // Removals are undone newest first so each recorded index is valid again when its raw
            // returns; then every added raw is taken out and given back its earlier parent.
            for (int i = removed.Count - 1; i >= 0; i--) target.AddJoinner(removed[i].Value, removed[i].Key);
            foreach (var a in added) { target.RemoveJoint(a.Key); a.Key.Parent = a.Value; }
        }
        private static bool Ex_PreChecks(JointPrime target, List<RawBar> rems, List<RawBar> adds,JointPrime addP = null)
        {
            if (target == null) return false;
            if (rems == null) return false;
            if (adds == null) return false;
            if (!Checker.ChildCheck(target, rems)) return false; //自身と同じ系統に属しているか
            if (addP != null)
            {
                if (!Checker.ChildCheck(addP, adds)) return false;//自身と同じ系統に属しているか
                // When a source joint is given, it must keep enough children after losing all of
                // adds.
                if (!Checker.IsCanRemove(addP, adds.Count)) return false; //取り除かれた場合、最小値を下回らないか確認
            }
            return true;
        }
        /// <summary>
        /// 入れ替えする上で一番始めにあった位置。
        /// </summary>
        /// <param name="target"></param>
        /// <param name="rems"></param>
        /// <returns></returns>
        private static int GetAddIndex(JointPrime target, List<RawBar> rems)
        {
            var joints = target.GetRaws(RawsMode.Joint);
            // Starting at Count makes empty rems yield the end position; a rem missing from the
            // joint would give -1 and throw, which ChildCheck in the pre-check already rules out.
            int addIndex = joints.Count;
            foreach (var rw in rems)
            {
                int ixs = joints.IndexOf(rw);
                if (ixs < addIndex) addIndex = ixs;
            }
            if (addIndex < 0) throw new Exception();
            return addIndex;
        }
        private static List<RawBar> GetReverse(List<RawBar> adds)
        {
            var li = adds.ToList();
            li.Reverse();
            return li;
        }
        /// <summary>
        /// 引数の rowに対して マキシに移動
        /// </summary>
        /// <param name="target"></param>
        /// <param name="index"></param>
        /// <param name="cat"></param>
        /// <param name="catP"></param>
        /// <returns></returns>
        internal static bool MoveCore(JointPrime target, int index, RawBar cat, JointPrime catP)
        {
            // A null source joint means the move stays inside target.
            if (catP == null) catP = target;
            // Example of the index shift: same joint with children [A,B,C], A at 0 moved to 3;
            // once A is removed only 2 children remain, so the index becomes 2 and A ends last.
            if (!Move_PreCheck(target, index, cat, catP)) return false;
            //移動前に判定する以下2つ
            if (Move_IsInsideJustCount(target, catP, index, cat)) index--; //同じ系統かつ最後の要素を超えないかつ一つ上の自分あと　なら。
            //削除したあとの挿入判定
            if (!catP.RemoveJoint(cat)) return false;
            if (!target.AddJoinner(cat,index)) return false;
            return true;
        }
        private static bool Move_PreCheck(JointPrime target,int index,RawBar cat,JointPrime catP)
        {
            if (target == null) return false;
            if (cat == null) return false;
            if (catP == null) return false;
            if (!target.RawCheckAll(cat)) return false; //target == catParent ならカウント込みで最低数未満の流動的判定
            if (!Checker.ChildCheck(catP, new List<RawBar>() { cat })) return false;
            // The source must keep at least one child after the move unless it is a FreeLine.
            if (!Checker.IsCanRemove(catP)) return false;
            if (!Checker.IsCanAddIndex(target, index)) return false;
            return true;
        }
        /// <summary>
        /// 々 方向上向きかをチェック
        /// </summary>
        /// <param name="target"></param>
        /// <param name="catP"></param>
        /// <param name="insert"></param>
        /// <param name="current"></param>
        /// <returns></returns>
        private static bool Move_IsInsideUpper(JointPrime target, JointPrime catP, int insert, int current)
        {
            if (target != catP) return false;
            if (current < insert) return true;
            return false;
        }
        /// <summary>
        /// 最小数を下回る場合は挿入を位置を変える
        /// </summary>
        /// <param name="target"></param>
        /// <param name="catP"></param>
        /// <param name="insert"></param>
        /// <param name="cat"></param>
        /// <returns></returns>
        private static bool Move_IsInsideJustCount(JointPrime target, JointPrime catP, int insert, RawBar cat)
        {
            // The shift applies only when the raw moves to a later position inside its own joint
            // and the insert is exactly the end position; every other insert keeps its index.
            int current = catP.GetRaws(RawsMode.Joint).IndexOf(cat);
            if (current < 0) throw new Exception();
            if (!Move_IsInsideUpper(target, catP, insert, current)) return false;
            if (target.GetRaws(RawsMode.Joint).Count == insert) return true;
            return false;
        }

        /// <summary>
        /// 引数のmain.Lenを幅として自身より amariを改めて Lengthとして合計化した。
        /// </summary>
        /// <param name="target"></param>
        /// <param name="cb"></param>
        /// <param name="amari"></param>
        /// <returns></returns>
        internal static bool Split(JointPrime target, MainCube cb, int amari)
        {
            int index = 0;
            if (!Split_PreCheck(target,cb,amari,ref index))return false;
            MainCube rest = new MainCube();
            // Example: cb.Len 10 and amari 4 give a new cube with Len 6 and cb's state copied,
            // cb's SecretLen becomes 4, and the new cube goes right after cb.
            rest.Len = cb.Len - amari;
            rest.StateCopy(cb);
            cb.SecretLen = amari;
            return target.AddJoinn(rest, index + 1);
        }
        //極めて単純なメッソス
        internal static bool Split_PreCheck(JointPrime target,MainCube cb,int amari,ref int index)
        {
            // A zero amount and a cube that is not a direct child of target are rejected; index
            // receives the cube's position.
            if (amari == 0) return false;
            var np = target.GetRaws(RawsMode.Joint).IndexOf(cb);
            if (np < 0) return false;
            index = np;
            return true;
        }
    }
}

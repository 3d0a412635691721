/*
 * Keeps the parallel rows of a table JointRaw in step after an edit. TableSynchro tries three
 * searches in order and stops at the first that matches. The changed bar may be one of the table's
 * rows, a cell of a row, or something deeper inside a cell. AddOrRem mirrors additions and
 * removals by padding or trimming other rows to the same child count. LenSynchro mirrors length
 * changes by copying one Len to the sibling cells.
 */
using DropTray.Act;
using DropTray.Raws.Joint;
using DropTray.Raws.Joint.Table;
using DropTray.Raws;
using System.Collections.Generic;
using System.Linq;
using DropTray.Raws.OldLines;
using System;

namespace DropTray.Rawser.Control
{
    //基本イベントの仕様ポイント
    //なし　いわゆるChange
    //Add　順番的にAddされた要素の次にあたる要素を1たせばよい
    //Rem　同じく、次にあたる要素を1減らせばよい
    //これをSeekでできる限り実装することができる

    internal static class SynchroSystem
    {
        internal static void TableSynchro(JointRaw parent, RawBar changed, ActPtn ptn)
        {
            // A null changed bar leaves nothing to mirror.
            if (changed == null) return;
            //既定のキャストが失敗した場合のreturn
            //　基本起きない

            var list = parent.GetRaws(RawsMode.Joint);
            //テーブルが持つ段落リスト
            //パレットの場合は同期対象と、対象でない段落が入り乱れている
            //最初にメインプロセスで対象パレットを振り分けているため
            //実質すべて同期対象の段落リスト

            if (FirstSearch(parent, list, changed, ptn)) return;
            //Add System
            //Rem System

            foreach (var n in list)
            {
                if (SecondSearch(parent, list, n, changed, ptn)) return;
            }
            //Add System
            //Rem System

            foreach (var n in list)
            {
                if (ThirdEndSearch(parent, n, changed, ptn)) return;
            }
            //Others System
            //END
        }

        private static bool FirstSearch(RawBar top, List<RawBar> tank, RawBar changed, ActPtn ptn)
        {

            // The changed bar is a row itself. Add makes the new row match another row's child
            // count, and Rem resizes every other row to the changed row's count. Value stops the
            // search without any change, and other patterns are logged but still stop it.
            if (tank.Contains(changed))
            {
                if (ptn == ActPtn.Add) First_Add(tank, changed);
                else if (ptn == ActPtn.Rem) First_Rev(tank, changed);
                else if (ptn != ActPtn.Value) IceForm.DebugState("シンクロ：アナザー発生");
                return true;
            }
            return false;
        }

        private static bool SecondSearch(
            RawBar top,
            List<RawBar> tank,
            RawBar check,
            RawBar changed,
            ActPtn ptn)
        {
            var all = check.GetRaws(RawsMode.Joint);
            // The changed bar is a cell of row check. Add resizes every other row to check's new
            // child count. Rem and Value copy the changed cell's Len to the other cells in the
            // same row.
            if (all.Contains(changed))
            {
                if (ptn == ActPtn.Add) First_Rev(tank, check);
                else if (ptn == ActPtn.Rem || ptn == ActPtn.Value) 
                    LenSynchro(all, changed);
                else IceForm.DebugState("シンクロ：アナザー発生");

                return true;
            }

            return false;
        }

        private static bool ThirdEndSearch(
            RawBar top,
            RawBar check,
            RawBar changed,
            ActPtn ptn)
        {
            var all = check.GetRaws(RawsMode.Joint);

            foreach (var n in all)
            {
                // The changed bar lies somewhere under cell n, so n's Len is copied to the other
                // cells in its row.
                if (n.GetAllRaws().Contains(changed))
                {
                    if (ptn == ActPtn.Add || ptn == ActPtn.Rem || ptn == ActPtn.Value)
                        LenSynchro(all, n);
                    else IceForm.DebugState("シンクロ：アナザー発生");

                    return true;
                }
            }
            return false;
        }




        private static void First_Add(List<RawBar> tank, RawBar changed)
        {
            // Any other row serves as the template. A table holding only the changed row has
            // nothing to copy from.
            var sample = tank.FirstOrDefault(r => r != changed);
            if (sample == null) return;//起きない

            var change = changed as JointRaw;
            var source = sample as JointRaw;
            if (change == null || source == null) throw new Exception();
            //基本通らない
            //テーブルJointだったらタンクのサンプルは確実にJoinであり
            //JointであればJointRawにキャスト可能


            //サンプルとの比較
            AddOrRem(change, source);
        }
        private static void First_Rev(List<RawBar> tank, RawBar changed)
        {
            //JointRawにキャスト可能なものだけを抜き出す
            var sameRaws = tank.Select(r => r as JointRaw)
                .Where(r => r != null && r != changed);


            // The query is lazy, so it is evaluated here for the count and again when AddOrRem
            // enumerates it.
            if (sameRaws.Count() == 0) return;
            //起きない可能性が極めて高い

            var change = changed as JointRaw;
            if (change == null) throw new Exception();

            AddOrRem(sameRaws, change);
            //テーブルJointであればJointRawにキャスト可能なので
            //シンクロ関数の変更とサンプルの型参照を反対にしている
        }

        private static void AddOrRem(IEnumerable<JointRaw> ts, JointRaw sample)
        {
            foreach (var n in ts)
            {
                AddOrRem(n, sample);
            }
        }

        private static void AddOrRem(JointRaw target, JointRaw sample)
        {
            var tgList = target.GetRaws(RawsMode.Joint);
            // count is the sample's child count minus the target's. Positive pads the target and
            // negative trims it. Children are only appended or taken off the end, so surviving
            // children keep their positions. With a sample of 5 and a target of 3, children are
            // added at indexes 3 and 4. With a sample of 3 and a target of 5, the items at indexes
            // 4 and then 3 are removed.
            var count = sample.GetRaws(RawsMode.Joint).Count - tgList.Count;

            if (0 < count)
            {
                //足りない

                for (int i = 0; i < count; i++)
                {
                    // Each added child is a default cell that takes the target's Len.
                    var add_rw = target.GetDefaultRaw();
                    //デフォルトセルを取得

                    add_rw.Len = target.Len;
                    //lenが共有している

                    target.AddJoinner(add_rw, tgList.Count + i);
                    //一個ずつ末端に足す
                }
            }
            else if (count < 0)
            {
                //差がある

                for (int i = 0; i < -count; i++)
                {
                    //数量分区切る
                    RawBar rb = tgList[tgList.Count - 1 - i];
                    //後ろから取ると、減るのに合わせて配列の前方を指定することになる
                    target.RemoveJoint(rb);
                    //最後の数量分オブジェクトを削除
                }
            }
            else
            {
                //変化なし
                //中に入った（サイズの変化しない）変化があっても何もしない
                return;
            }
        }
        private static void LenSynchro(List<RawBar> tank, RawBar sample)
        {
            // The sample itself is skipped. A CubePrime takes the value as Len and a SpritCube as
            // SecretLen, and any other type is only logged.
            int lenSync = sample.Len;
            //テーブルの行に入った際にメッセージDが来るので
            //インデックスは同じ

            foreach (var n in tank)
            {
                if (n == sample) continue;

                if (n is CubePrime cp)
                {
                    cp.Len = lenSync;
                }
                else if (n is SpritCube sc)
                {
                    sc.SecretLen = lenSync;
                }
                else IceForm.DebugState("サポート外：LenSynchro");
            }
        }
    }
}

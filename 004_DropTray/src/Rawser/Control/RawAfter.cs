/*
 * Repairs a JointPrime tree after loading or after an edit. Care runs two passes in order. First,
 * EmptyCheck gives every joint without joined children one default child, recursing into nested
 * JointRaws. Then TableCheck copies Open from BoxTables to their children, synchronises parallel
 * table joints, and lastly has each DualLine rebuild its sub-lines. LoadAfter runs Care with the
 * root as both top and changed.
 */
using DropTray.Act;
using DropTray.Raws.Joint;
using DropTray.Raws.Joint.Table;
using DropTray.Raws;


namespace DropTray.Rawser.Control
{
    internal static class RawAfter
    {
        //デシリアライズ後の修正Method
        //このMethodは読み込み時の１回のみ使用の想定

        internal static void LoadAfter(RawBar rw)
        {
            // Only a JointPrime root is repaired; any other bar is left as it is.
            if (rw is JointPrime lp)
            {
                Care(lp, lp, ActPtn.Other);
            }
        }

        internal static void Care(JointPrime top, RawBar changed, ActPtn ptn)
        {
            EmptyCheck(top);
            TableCheck(top, changed, ptn);
        }

        private static void EmptyCheck(JointPrime top)
        {
            // An empty joint gets its default child before the children are walked, so the new
            // child is also checked.
            if (top.GetRaws(RawsMode.Joint).Count == 0)
            {
                var rw = top.GetDefaultRaw();
                top.AddJoinn(rw);
            }
            foreach (var n in top.GetRaws(RawsMode.Joint))
            {
                if (n is JointRaw jr)
                {
                    EmptyCheck(jr);
                }
            }
        }
        private static void TableCheck(JointPrime top, RawBar changed, ActPtn ptn)
        {

            // The list is fetched once, so both loops below walk the same children.
            var all = top.GetRaws(RawsMode.Joint);

            //Lineの段落整理pre
            //これは長さが確定したかどうかに関わらず
            //増減があったらセットする必要がある
            foreach (var n in all)
            {
                if (n is BoxTable)
                {
                    OpenSynchro(n);
                }
                SynchroCheck(n, changed, ptn);
            }

            //Lineの段落整理after
            //段落の長さ確定の情報をsub段落にも共有する
            //このとき段落は確定している必要がある
            foreach (var n in all)
            {
                if (n is DualLine dl)
                {
                    dl.SubLinesCreate();
                }
            }
        }
        private static void SynchroCheck(RawBar check, RawBar changed, ActPtn ptn)
        {

            if (check is JointRaw_Table jrt && jrt.IsParallelRaw)
            {
                // ActPtn.Other, as passed by LoadAfter, triggers no synchronisation; only Add, Rem
                // and Value edits are propagated.
                if (ptn == ActPtn.Add || ptn == ActPtn.Rem || ptn == ActPtn.Value)
                {
                    SynchroSystem.TableSynchro(jrt, changed, ptn);
                }
            }
        }
        private static void OpenSynchro(RawBar parent)
        {
            var op = parent.Open;
            foreach (var n in parent.GetRaws(RawsMode.Joint))
            {
                // Each joined child takes the parent's Open value, so a BoxTable's children open
                // and close with it.
                if (n.Open != op)
                {
                    n.Open = op;
                }
            }
        }
    }
}

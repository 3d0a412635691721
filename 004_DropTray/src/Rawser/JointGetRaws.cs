/*
 * Builds fresh lists of RawBars from a JointPrime for reading, selection, display and output. Each
 * method fills a new list, so adding to or removing from the result leaves the prime's own lists
 * unchanged. ReadRaws can expand PreRead bars one level into their Read bars. SelectedRaws filters
 * the All set by Selected. ViewsRaws puts the prime first and then each visible child's Views
 * expansion.
 */
using DropTray.Raws.Joint;
using DropTray.Raws;

using DalnoBex;
using System;
using System.Collections.Generic;
using System.Linq;



namespace DropTray.Rawser
{
    internal static class JointGetRaws
    {
        public static List<RawBar> ReadRaws(JointPrime prime, bool train)
        {
            var newRaws = new List<RawBar>();

            var tankRaws = prime.GetRaws(RawsMode.PreRead);

            // With train, each PreRead bar is replaced in order by its Read list; without it, the
            // PreRead bars are returned as they are.
            if (train)
            {
                foreach (var n in tankRaws)
                {
                    newRaws.AddRange(n.GetRaws(RawsMode.Read));
                }
            }
            else
            {
                newRaws.AddRange(tankRaws);
            }

            return newRaws;
        }
        public static List<RawBar> SelectedRaws(JointPrime prime)
        {
            var newRaws = new List<RawBar>();
            var all = prime.GetRaws(RawsMode.All);
            foreach (var n in all)
            {
                // The prime itself is left out even when it is selected, so only the other bars of
                // the All set can appear.
                if (n == prime) continue;

                if (n.Selected)
                {
                    newRaws.Add(n);
                }
            }
            return newRaws;
        }

        public static List<RawBar> ViewsRaws(JointPrime prime)
        {
            var newRaws = new List<RawBar>();
            var viewRaws = prime.ViewRaws;

            // The prime comes first, ahead of every child's expansion.
            newRaws.Add(prime);
            foreach (var n in viewRaws)
            {
                newRaws.AddRange(n.GetRaws(RawsMode.Views));
            }
            return newRaws;
        }

        public static List<RawBar> OutPut_Each(JointPrime prime, bool side)
        {
            var newRaws = new List<RawBar>();
            // With side set, the result is an empty list.
            if (!side)
            {
                newRaws.AddRange(prime.GetRaws(RawsMode.Joint));
            }
            return newRaws;
        }
        private static List<RawBar> CrossLine(JointRaw prime, bool side, int i)
        {
            // Only the side layout is accepted. From each joined child it takes the visible bar at
            // index i, when that index exists and the bar is not a CompoLine.
            if (!side) throw new Exception();
            var ls = new List<RawBar>();
            var vs = prime.GetRaws(RawsMode.Joint);
            foreach (var vn in vs)
            {
                var ws = vn.ViewRaws;
                if (ws.IndexContains(i))
                {
                    var lnn = ws[i];
                    if (!(lnn is CompoLine))
                    {
                        ls.Add(lnn);
                    }
                }
            }
            return ls;
        }


    }
}

using System.Drawing;
using DropTray.Freeze;
using DropTray.Raws;
using IceDatas;

namespace DropTray.Rawser
{
    internal static class RawSub
    {
        /// <summary>
        /// Rubber-band selection: every shown item whose content rectangle meets the rectangle is
        /// selected and the others are cleared. A zero-size rectangle picks the item under that
        /// point. Open joints are never selected, since their children show in their place.
        /// </summary>
        public static void Select(RawBar top, Rectangle rect)
        {
            foreach (var rw in top.GetRaws(RawsMode.Views))
            {
                if (rw == top) continue;
                bool hit = rw.ContRect.IntersectsWith(rect) || rw.ContRect.Contains(rect.Location);
                rw.Selected = hit && !(rw is Raws.Joint.JointRaw && rw.Open);
            }
        }

        /// <summary>
        /// Once target is active, its siblings are switched off so it is the only active one.
        /// </summary>
        public static void OnlyActive(RawBar target)
        {
            if (!target.Active || target.Parent == null) return;
            foreach (var rw in target.Parent.GetRaws(RawsMode.Joint))
            {
                if (rw != target) rw.Active = false;
            }
        }

        /// <summary>
        /// Puts the operated item's position on the clipboard; cut also resets it.
        /// </summary>
        public static void PosCopy(Freezer fr, bool cut)
        {
            IceForm.Clip = fr.CurrentPos;
            if (cut) fr.CurrentPos = Pos.Default;
        }

        /// <summary>
        /// Sets the clipboard position on the operated item; nothing happens when it holds no Pos.
        /// </summary>
        public static void PosPaste(Freezer fr)
        {
            if (IceForm.Clip is Pos pos) fr.CurrentPos = pos;
        }
    }
}

using System.Drawing;
using DropTray.Raws;
using DropTray.Raws.Joint;
using DropTray.Rawser;

namespace DropTray.Freeze
{
    /// <summary>
    /// Paints the Freezer's bands from the rectangles SetRect laid out.
    /// </summary>
    static class DrawRect
    {
        /// <summary>
        /// The top-left corner: the tray's name with its output and pallet marks.
        /// </summary>
        public static void Top(Graphics g, RawBar raw)
        {
            var rect = new Rectangle(FreezeSize.DrawX, FreezeSize.DrawY, FreezeSize.HeadW, FreezeSize.MapCompoH);
            g.DrawString(raw.TopName, DrawToolI.Font, DrawToolI.BlackBrush, rect.X, rect.Y);
            if (raw.OutData != null) CCDraw.OutDataDraw(g, rect, raw.OutData.OutMode);
            if (raw.PalletActive) CCDraw.PalletActiveDraw(g, rect);
        }

        /// <summary>
        /// The heads of the shown rows; child lines draw theirs with their content.
        /// </summary>
        public static void Head(Graphics g, RawBar raw, bool isTop)
        {
            if (!isTop && raw is JointPrime) OneHead(g, raw.HeadRect, raw);
            foreach (RawBar rw in raw.ViewRaws)
            {
                if (rw == raw || !(rw is JointPrime) || rw is ChildLine) continue;
                OneHead(g, rw.HeadRect, rw);
            }
        }

        /// <summary>
        /// The frame strip above the content: one gray cell per frame of the tray, numbered.
        /// </summary>
        public static void GrayCompo(Graphics g, float locatX, float zoomX, RawBar raw)
        {
            float step = (FreezeSize.FrameW + FreezeSize.SpaceW) * zoomX;
            int w = (int)(FreezeSize.FrameW * zoomX);
            for (int f = 0; f < raw.Len; f++)
            {
                var rect = new Rectangle((int)(locatX + step * f), FreezeSize.DrawY, w, FreezeSize.MapCompoH);
                g.FillRectangle(DrawToolI.CompoBrush, rect);
                CCDraw.NumberDraw(g, rect, f, Color.Black);
            }
        }

        /// <summary>
        /// The content, then in move mode the move handles of the items that have one.
        /// </summary>
        public static void Cont(Graphics g, RawBar raw, Rectangle clip, Size sp)
        {
            raw.ContentDraw(g, clip, sp);
            if (!IceForm.MoveSystemOn) return;
            foreach (RawBar rw in raw.GetRaws(RawsMode.Views))
            {
                if (rw is JointPrime jp && !jp.MoveRect.IsEmpty)
                {
                    g.FillRectangle(DrawToolI.MoveBrush, jp.MoveRect);
                    g.DrawRectangle(DrawToolI.MovePen, jp.MoveRect);
                }
            }
        }

        /// <summary>
        /// One head box: name, selection, and the active, output, pallet and number marks.
        /// </summary>
        public static void OneHead(Graphics g, Rectangle rect, RawBar rw)
        {
            if (rect.IsEmpty) return;
            if (rw.Selected) CCDraw.SelectedFill(g, rect);
            g.DrawRectangle(DrawToolI.Pen, rect);
            g.DrawString(rw.Name, DrawToolI.Font, DrawToolI.BlackBrush, rect.X + 2, rect.Y + 2);
            if (rw.Active) CCDraw.ActiveFill(g, rect);
            if (rw.OutData != null) CCDraw.OutDataDraw(g, rect, rw.OutData.OutMode);
            if (rw.PalletActive) CCDraw.PalletActiveDraw(g, rect);
            if (rw.Number != 0) CCDraw.NumberDraw(g, rect, rw.Number, Color.Black);
        }
    }
}

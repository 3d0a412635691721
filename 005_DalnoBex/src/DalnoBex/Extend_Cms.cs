/*
 * Opens context menus and drop-downs at a screen point computed from the mouse cursor or from a
 * control. Control-based overloads change a client coordinate into a screen coordinate with
 * PointToScreen before showing, and each one shows nothing when the control is null.
 */
using System.Windows.Forms;
using System.Drawing;

namespace DalnoBex
{
    public static class Extend_Cms
    {
        public static void Show_MouseDif(this ContextMenuStrip cms)
        {
            // The default offset puts the menu 30 pixels right of the cursor and 17 below it.
            Show_MouseDif(cms, 30, 17);
        }

        public static void Show_MouseDif(this ContextMenuStrip cms, int x, int y)
        {
            Point p = Cursor.Position;
            p.X += x;
            p.Y += y;
            cms.Show(p);
        }

        public static void Show_ControlUnder(this ToolStripDropDown cms, Control ctrl)
        {
            if (ctrl == null) { return; }
            // Client point (0, Height) is the control's bottom-left corner, so the menu opens
            // directly underneath it.
            Point p = ctrl.PointToScreen(new Point(0, ctrl.Height));
            cms.Show(p);
        }

        public static void Show_ControlUnder(this ToolStripDropDown cms, Control ctrl, Point plus)
        {
            if (ctrl == null) { return; }
            // plus is added to the bottom-left corner, so (5, 2) moves the menu 5 pixels right and
            // 2 down.
            Point p = ctrl.PointToScreen(new Point(plus.X, ctrl.Height + plus.Y));
            cms.Show(p);
        }
        public static void Show_RectUnder(this ToolStripDropDown cms, Rectangle rect, Control ctrl)
        {
            if (ctrl == null) { return; }
            int x = rect.Left;
            // rect is in ctrl's client coordinates, and the menu opens 3 pixels below its bottom
            // edge, in line with its left side.
            int y = rect.Bottom + 3;
            Point p = ctrl.PointToScreen(new Point(x, y));
            cms.Show(p);
        }

        public static void Show_ControlLeft(this ToolStripDropDown cms, Control ctrl)
        {
            if (ctrl == null) { return; }
            // BelowLeft makes the drop-down grow left from the control's top-left corner, so it
            // opens beside the control's left edge.
            cms.Show(ctrl, Point.Empty, ToolStripDropDownDirection.BelowLeft);
        }

        public static void Show_ControlUnderLeft(this ToolStripDropDown cms, Control ctrl)
        {
            if (ctrl == null) { return; }
            // Anchoring at the bottom-right corner with BelowLeft lines the menu's right edge up
            // with the control's right edge.
            cms.Show(ctrl, new Point(ctrl.Width, ctrl.Height), ToolStripDropDownDirection.BelowLeft);
        }

        public static bool IsEmpty(this ToolStripDropDown cms)
        {
            return cms.Items.Count == 0;
        }
    }
}

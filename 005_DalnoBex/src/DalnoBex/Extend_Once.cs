/*
 * Small one-off helpers: index checks for lists, mirroring points on the Y axis, reading mouse and
 * drag positions, and a default drag-enter effect that accepts only file drops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace DalnoBex
{
    public static class Extend_Once
    {
        public static bool IndexContains(this System.Collections.IList List, int index)
        {
            // Negative indexes and indexes at or beyond Count give false.
            if (-1 < index && index < List.Count) { return true; }
            return false;
        }
        public static T IndexTryGet<T>(this System.Collections.Generic.IList<T> List, int index)
        {
            // When the index is out of range the result is default(T), null or 0, so it cannot be
            // told apart from a stored default value.
            if (-1 < index && index < List.Count) { return List[index]; }
            return default;
        }

        public static Point YReverse(this Point p)
        {
            // Only Y is negated, which mirrors the point across the X axis.
            return new Point(p.X, -p.Y);
        }

        public static PointF YReverse(this PointF p)
        {
            return new PointF(p.X, -p.Y);
        }

        public static Point GetPoint(this MouseEventArgs e)
        {
            return new Point(e.X, e.Y);
        }
        public static (int X, int Y) GetPointXY(this MouseEventArgs e)
        {
            return (e.X, e.Y);
        }
        public static Point GetPoint(this DragEventArgs e, Control c)
        {
            // DragEventArgs gives screen coordinates, so they are changed to the control's client
            // space.
            Point p = new Point(e.X, e.Y);
            return c.PointToClient(p);
        }

        public static void EnterDefault(this DragEventArgs e)
        {
            // Only file-drop data gets the Copy effect; anything else is refused with None.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else { e.Effect = DragDropEffects.None; }
        }
    }
}

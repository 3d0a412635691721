/*
 * Extension helpers for WinForms controls: they get a drawable client rectangle, fill a parent
 * with a control, set its position and size at once, and bring forms forward. Calls act directly
 * on the control passed in.
 */
using System.Windows.Forms;
using System.Drawing;

namespace DalnoBex
{
    public static class Extend_Ciontrol
    {
        public static Rectangle GetDrawRect(this Control c)
        {
            // One is subtracted because a drawn outline is one pixel wider and taller than its
            // rectangle, so a 100×50 control gets (0,0,99,49) and its border stays inside.
            int w = c.Width - 1;
            int h = c.Height - 1;
            return new Rectangle(0, 0, w, h);
        }

        /// <summary>
        /// 親を指定して形をフィットする
        /// </summary>
        public static void DockOn(this Control cat, Control panel)
        {
            // The parent is set before Fill so the control is sized to its new container.
            cat.Parent = panel;
            cat.Dock = DockStyle.Fill;
        }

        public static void LocatRect(this Control c, int x, int y, int w, int h)
        {
            c.Left = x;
            c.Top = y;
            c.Width = w;
            c.Height = h;
        }

        public static void ShowOrActive(this Form fm)
        {
            // A hidden form is shown instead of activated, because activation has no effect on a
            // form that is not visible.
            if (fm.Visible)
            {
                fm.Activate();
            }
            else
            {
                fm.Show();
            }
        }

        public static void ParentActive(this Control cont)
        {
            // Only a direct Form parent is activated; a control nested inside panels finds no form
            // here.
            if (cont.Parent is Form form && form.Visible)
            {
                form.Activate();
            }
        }
    }
}

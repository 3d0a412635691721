/*
 * Builds context-menu items whose Click runs a given action: SetItem adds the item to a menu,
 * ToItem returns it, and TimeCheckItem runs the action count times between TimeCheck.Start and
 * TimeCheck.Result.
 */
using System;
using System.Windows.Forms;
namespace DropTray.Test
{
    static class Tester
    {
        internal static void SetItem(ContextMenuStrip cms, string name, Action action)
        {
            var tsmi = new ToolStripMenuItem(name);
            tsmi.Click += (sender, e) => { action(); };
            cms.Items.Add(tsmi);
        }
        internal static ToolStripMenuItem ToItem(string name, Action action)
        {
            var tsmi = new ToolStripMenuItem(name);
            tsmi.Click += (sender, e) => { action(); };
            return tsmi;
        }
        internal static ToolStripMenuItem TimeCheckItem(string name, int count, Action action)
        {
            var tsmi = new ToolStripMenuItem(name);
            tsmi.Click += (sender, e) =>
            {
                DalnoBex.TimeCheck.Start();
                // A count of zero or less skips the action but still starts and reports the timer.
                for (int i = 0; i < count; i++) action();
                DalnoBex.TimeCheck.Result(false);
            };
            return tsmi;
        }


    }
}

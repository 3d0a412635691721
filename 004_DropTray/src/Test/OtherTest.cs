/*
 * Adds two test items to a context menu: the first runs Files.Out.SourceListTest.nameCheck when
 * clicked, and the second has an empty click handler.
 */
using System.Windows.Forms;

namespace DropTray.Test
{
    static class OtherTest
    {

        public static void Tempkaikikaki(ContextMenuStrip cms)
        {
            var n = new ToolStripMenuItem("tempテスト");
            n.Click += (sender, e) =>
            {
                Files.Out.SourceListTest.nameCheck();
            };
            cms.Items.Add(n);

            var r = new ToolStripMenuItem("Readテスト");
            r.Click += (sender, e) =>
            {
            };
            cms.Items.Add(r);

        }
    }
}

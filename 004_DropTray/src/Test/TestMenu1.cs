/*
 * Debug helpers that add test items to a ContextMenuStrip or run small threading checks. The menu
 * items either show a MessageBox, open a control in a MockForm, or write a result into
 * IceForm.State.Text.
 */
using ColorPick.ViewForm.Picker;
using DalnoBex;
using DropTray.Freeze;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DropTray.Raws.Joint;

namespace DropTray.Test
{
    static class TestMenu1 {
        /// <summary>
        /// Appends a sample of ToolStrip item types (separator, text box, status label, button, and
        /// a hosted NumericUpDown) between two separators. Clicking the first separator shows the
        /// text box's current text.
        /// </summary>
        public static void __TestToolStrip(ContextMenuStrip cms) {
            ToolStripSeparator tss = new ToolStripSeparator();
            cms.Items.Add(tss);
            ToolStripTextBox tstb = new ToolStripTextBox();
            tstb.Text = @"テキスト";
            tss.Click += delegate { MessageBox.Show(tstb.Text); };
            cms.Items.Add(tstb);
            ToolStripStatusLabel tssl = new ToolStripStatusLabel("ラベル");
            tssl.Click += delegate { MessageBox.Show(tssl.Text); };
            cms.Items.Add(tssl);
            ToolStripButton tsb = new ToolStripButton(@"ボタン");
            tsb.Click += delegate { MessageBox.Show(tsb.Text); };
            cms.Items.Add(tsb);
            ToolStripControlHost tsch = new ToolStripControlHost(new NumericUpDown());
            cms.Items.Add(tsch);
            ToolStripSeparator tss2 = new ToolStripSeparator();
            cms.Items.Add(tss2);

        }


        /// <summary>
        /// Blocks the calling thread for one second. It then starts an empty Task and a StartNew
        /// task that writes to the console, and finally runs an empty delegate through
        /// Control.Invoke on a Label that is never shown.
        /// </summary>
        public static void HidoukiTest() {
            Thread.Sleep(1000);
            Task task1 = new Task(() => {});
            task1.Start();

            Task.Factory.StartNew(()=>{System.Console.Write("StartNew");});

            Label f = new Label();
            // Invoke needs the control's window handle, and this Label is never shown, so the
            // handle is created by reading Handle before the call.
            var handle = f.Handle;
            f.Invoke(new MethodInvoker(() => { }));

        }

        /// <summary>
        /// Each click creates a new control and a new MockForm, so repeated clicks open separate
        /// windows.
        /// </summary>
        public static void MockViews(ContextMenuStrip cms) {
            var TrayItem = new ToolStripMenuItem("PaletteName");
            TrayItem.Click += delegate { var f = new MockForm(new ColorPick.ViewForm.Append.PalletAndAppend()); f.Show(); };

            var ColorPickItem = new ToolStripMenuItem("ColorPick");
            ColorPickItem.Click += delegate { var f = new MockForm(new ColorPickControl()); f.Show(); };

            cms.Items.AddRange(new[] { TrayItem, ColorPickItem });
        }


        /// <summary>
        /// Both items act only when the operated raw is a JointRaw. Otherwise the click does
        /// nothing, and any result replaces IceForm.State.Text.
        /// </summary>
        public static void B(ContextMenuStrip cms,Freezer free)
        {
            ToolStripMenuItem treeItem = new ToolStripMenuItem("treeテスト");
            treeItem.Click += delegate
                {
                    var T = free.Raw.GetOperateRaw() as JointRaw;
                    if (T != null) {
                        List<List<int>> Jag = TreeMap.TrayToIntJag(T);
                        IceForm.State.Text = TreeMap.JagToString(Jag);
                    }
                };
            cms.Items.Add(treeItem);

            ToolStripMenuItem lengthItem = new ToolStripMenuItem("Lengths");
            lengthItem.Click += delegate
                {
                    var T = free.Raw.GetOperateRaw() as JointRaw;
                    if (T != null) {
                        List<int> lst = DropTray.Rawser.Analyze.RawRowAnalyze.RowLengths(T, false);
                        IceForm.State.Text = TreeMap.JagToString(lst);
                    }
                };
            cms.Items.Add(lengthItem);


        }

        /// <summary>
        /// Adds a separator, then an item that shows uint.MaxValue − 2 (4294967293), and an item
        /// that calls DelegateTest.DELEGATE.
        /// </summary>
        public static void A(ContextMenuStrip cms, Freezer free) {
            cms.Items.Add(new ToolStripSeparator());

            ToolStripMenuItem uintItem = new ToolStripMenuItem("uintテスト");
            uintItem.Click += delegate {

                uint nearMax = uint.MaxValue - 2;

                IceForm.State.Text = nearMax.ToString();
            };
            cms.Items.Add(uintItem);

            ToolStripMenuItem deleItem = new ToolStripMenuItem("dele");
            deleItem.Click += delegate { DelegateTest.DELEGATE(); };
            cms.Items.Add(deleItem);
        }

    }
}

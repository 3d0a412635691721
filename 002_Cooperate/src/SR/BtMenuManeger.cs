/*
 * Builds right-click menus for buttons. BtMenuManeger receives the shared SrData, SrLocal and
 * SrUnit and passes them to its two menu units through DataSet, then exposes those units as Cmn
 * and Main. Each menu method creates a new ContextMenuStrip on every call and wires each item's
 * Click to one operation on unit. It then pops the strip through Operation, which shows it only
 * when it holds at least one item.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DalnoBex;

namespace Cooperate.SR
{
    internal class BtMenuManeger
    {
        private SrData data;
        private SrLocal lcl;
        private SrUnit unit;

        /// <summary>
        /// Both units are created by field initializers, so they already exist when the constructor
        /// passes the shared objects to them through DataSet.
        /// </summary>
        internal CommonMenuUnit Cmn = new CommonMenuUnit();
        internal MainMenuUnit Main = new MainMenuUnit();    

        internal BtMenuManeger(SrData dt, SrLocal local, SrUnit uni)
        {
            this.data = dt;
            this.lcl = local;
            this.unit = uni;

            Cmn.DataSet(data, lcl, unit);
            Main.DataSet(data, lcl, unit);
        }
    }

    internal class CommonMenuUnit : SrUnderUnit
    {
        /// <summary>
        /// Single-item menu routed to unit.SV.Save_FromRight. The strip is rebuilt on every call,
        /// so no item or handler carries over from an earlier click.
        /// </summary>
        internal void SaveMenu()
        {
            ContextMenuStrip cms = new ContextMenuStrip();

            var save = new ToolStripMenuItem("別名で保存");
            save.Click += (s, e) =>
            {
                unit.SV.Save_FromRight();
            };

            cms.Items.Add(save);

            Operation(cms);
        }

        internal void OutPutMenu()
        {
            ContextMenuStrip cms = new ContextMenuStrip();

            var option = new ToolStripMenuItem("設定");
            option.Click += (s, e) =>
            {
                unit.TN.OutSendTurn();
            };

            var outPut = new ToolStripMenuItem("別名で保存");
            outPut.Click += (s, e) =>
            {
                // Passes true to SendOut. The simple test item below calls a different method on
                // the same unit.SD.Out.
                unit.SD.Out.SendOut(true);
            };

            var sample = new ToolStripMenuItem("シンプルテスト");
            sample.Click += (s, e) =>
            {
                unit.SD.Out.TestSimple();
            };

            // The items appear in this order: settings, save-as output, then simple test.
            cms.Items.AddRange(
                new ToolStripItem[]
                {
                    option, outPut, sample
                });

            Operation(cms);
        }

        /// <summary>
        /// Guard on the item count: an empty strip is never shown. MainMenuUnit keeps its own copy
        /// of this method.
        /// </summary>
        private void Operation(ContextMenuStrip cms)
        {
            if (cms.Items.Count > 0)
            {
                cms.Show_MouseDif();
            }
        }
    }

    internal class MainMenuUnit : SrUnderUnit
    {
        internal void MainMenu()
        {
            ContextMenuStrip cms = new ContextMenuStrip();

            // The caption reads lcl.DefaultFrame when the menu is built, so it shows the value at
            // the time of the right-click, not a live value.
            var innerF = new ToolStripMenuItem($"デフォルトフレーム数(現在{lcl.DefaultFrame})");
            innerF.Click += (s, e) =>
            {
                unit.GnL.Cmn.DefaulotFrameChange();
            };

            cms.Items.AddRange(
                new ToolStripItem[]
                {
                    innerF
                });

            Operation(cms);
        }

        private void Operation(ContextMenuStrip cms)
        {
            if (cms.Items.Count > 0)
            {
                cms.Show_MouseDif();
            }
        }
    }
}

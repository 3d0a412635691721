/*
 * Builds the context menu for a right-click on the map. SrMenuManeger reads the pattern on
 * lcl.Meady and chooses a builder. For a map address it picks ContMenuPnit or HeadMenuPnit,
 * depending on the grid part; for a send or group entry it picks SendMenuPnit. Each item's Click
 * performs one edit through unit and then calls the matching reload on unit.Rel so the view
 * catches up. MapMenu always ends by running its callback.
 */
using DalnoBex;
using GeneralR;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Cooperate.SR
{
    internal class SrMenuManeger
    {
        private SrData data;
        private SrLocal lcl;
        private SrUnit unit;

        /// <summary>
        /// Cnt has no state and receives the unit on each call, which is why only Hnd and Snd get
        /// DataSet.
        /// </summary>
        private ContMenuPnit Cnt = new ContMenuPnit();
        private HeadMenuPnit Hnd = new HeadMenuPnit();
        private SendMenuPnit Snd = new SendMenuPnit();

        internal SrMenuManeger(SrData dt, SrLocal local, SrUnit uni)
        {
            this.data = dt;
            this.lcl = local;
            this.unit = uni;

            Hnd.DataSet(data, lcl, unit);
            Snd.DataSet(data, lcl, unit);
        }

        /// <summary>
        /// The callback runs once on both paths: from Closed after the menu is shown, or directly
        /// when the menu has no items.
        /// </summary>
        internal void MapMenu(Action callback)
        {
            var cms = GetAssign();
            if (cms.Items.Count > 0)
            {
                cms.Closed += (s, e) => callback();
                cms.Show_MouseDif();
            }
            else
            {
                callback();
            }
        }

        private ContextMenuStrip GetAssign()
        {
            var cms = new ContextMenuStrip();

            switch (lcl.Meady.Ptn)
            {
                case MeadyPtn.Main:
                    Point address = lcl.Meady.Address;
                    // An empty address adds nothing, so MapMenu runs the callback directly.
                    if (address.IsEmpty == false)
                    {
                        Assign_Normal(cms, address);
                    }
                    break;
                case MeadyPtn.Send:
                    var sd = lcl.Meady.Send;
                    // A null send or group entry also leaves the menu empty.
                    if (sd != null)
                    {
                        Snd.SendMenu(cms, sd);
                    }
                    break;
                case MeadyPtn.Group:
                    var gr = lcl.Meady.Group;
                    if (gr != null)
                    {
                        Snd.GroupMenu(cms, gr);
                    }
                    break;
                // An unknown pattern is only reported in the status label, and the empty menu
                // still lets the callback run.
                default:
                    // MEMO 何かしらエラー //
                    unit.Rel.State("メニューパターンが不明");
                    break;
            }

            return cms;
        }

        /// <summary>
        /// Converts the map address into the coordinates the chosen builder expects. Examples: map
        /// (3, 2) becomes content (2, 1), and map (0, 5) becomes head row 4. The corner, the top
        /// row and unknown parts add no items.
        /// </summary>
        private void Assign_Normal(ContextMenuStrip cms, Point address)
        {
            var part = PreAddress.GetPart(address);

            switch (part)
            {
                case MapPart.Cont:
                    var point = PreAddress.AllToCont(address);
                    Cnt.ContMenu(cms, point, unit);
                    break;
                case MapPart.Head:
                    var row = PreAddress.AllToHead(address);
                    Hnd.HeadMenu(cms, row);
                    break;
                default:
                    break;
            }
        }
    }
    internal class ContMenuPnit
    {
        /// <summary>
        /// The offered items depend on whether a cube is selected at the cell. With none, it offers
        /// creation; with one, it offers deletion and a type switch.
        /// </summary>
        internal void ContMenu(ContextMenuStrip cms, Point cont, SrUnit unit)
        {
            var scube = unit.CB.Get.GetSelected(cont);
            if (scube == null)
            {
                var tools = Create(cont, unit);
                cms.Items.AddRange(tools);
            }
            else
            {
                var ptn = unit.CB.Spot.CubeToPtn(scube);
                var tools = EraseChange(cont, unit, ptn);
                cms.Items.AddRange(tools);
            }
        }

        private ToolStripItem[] Create(Point cont, SrUnit unit)
        {
            var layer = new ToolStripMenuItem("レイヤー作成");
            layer.Click += (s, e) =>
            {
                // The layer item passes 0 and the folder item passes 1. These are the same codes
                // that EraseChange compares ptn against.
                unit.CB.Spot.SetToEmpty(cont, 0);
                unit.Rel.MainReload_LevelCube();
            };

            var folder = new ToolStripMenuItem("フォルダ作成");
            folder.Click += (s, e) =>
            {
                unit.CB.Spot.SetToEmpty(cont, 1);
                unit.Rel.MainReload_LevelCube();
            };

            return new ToolStripItem[]{
                    layer, folder
                };
        }

        private ToolStripItem[] EraseChange(Point cont, SrUnit unit, int ptn)
        {
            var era = new ToolStripMenuItem("削除");
            era.Click += (s, e) =>
            {
                unit.CB.Spot.EraseCube(cont);
                unit.Rel.MainReload_LevelCube();
            };
            // A ptn of 0 switches to 1, and any other ptn switches to 0. The caption names the
            // target. Example: ptn 0 gives rev 1 and the folder caption.
            int rev = ptn == 0 ? 1 : 0;
            string name = ptn == 0 ? "フォルダ" : "レイヤー";
            var other = new ToolStripMenuItem($"{name}に変更");
            other.Click += (s, e) =>
            {
                unit.CB.Spot.ChagneCube(cont, rev);
                unit.Rel.MainReload_LevelCube();
            };

            return new ToolStripItem[]{
                    era, other
                };
        }
    }

    internal class HeadMenuPnit
    {
        private SrData data;
        private SrLocal lcl;
        private SrUnit unit;

        internal void DataSet(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
            lcl = local;
            this.unit = uni;
        }

        /// <summary>
        /// tCount is the number of visible rows. Rows 0 through tCount get insert, plus remove when
        /// allowed, so the row just past the end can take an insert. Only existing rows get the
        /// filter test. Example: tCount 5 offers inserts on rows 0 to 5 and the filter test on rows
        /// 0 to 4.
        /// </summary>
        internal void HeadMenu(ContextMenuStrip cms, int row)
        {
            int tCount = unit.FL.Info.GetViewCount();
            if (row < tCount + 1)
            {
                cms.Items.AddRange(Insert(row));
                cms.Items.AddRange(Remove(row));
                if (row < tCount)
                {
                    cms.Items.Add(new ToolStripSeparator());
                    cms.Items.AddRange(Filtest(row));
                }
            }
        }

        private ToolStripItem[] Insert(int row)
        {
            var insert = new ToolStripMenuItem("行を挿入");
            insert.Click += (s, e) =>
            {
                // CheckPtUnder is read when the item is clicked, not when the menu is built.
                if (lcl.CheckPtUnder)
                {
                    unit.FL.Push.InsertUnderPush(row);
                }
                else
                {
                    unit.FL.Push.InsertPush(row);
                }
                // A floor-level reload rebuilds the visible rows before layout, which a row insert
                // or erase requires.
                unit.Rel.MainReload_LevelFloor();
            };

            return new ToolStripItem[]{
                    insert
                };
        }

        private ToolStripItem[] Remove(int row)
        {
            // Checked when the menu is built. When erasing is not allowed, the item is left out
            // rather than disabled.
            if (unit.FL.Erase.CheckCanErase(row))
            {
                var remove = new ToolStripMenuItem("行を削除");
                remove.Click += (s, e) =>
                {
                	unit.FL.Erase.Erase(row);
                    unit.Rel.MainReload_LevelFloor();
                };

                return new ToolStripItem[]{
                        remove
                    };
            }
            else
            {
                return new ToolStripItem[]{

                    };
            }
        }

        private ToolStripItem[] Filtest(int row)
        {
            var filTest = new ToolStripMenuItem("フィルテスト");
            filTest.Click += (s, e) =>
            {
                // Adds the row to unit.FT.List and only repaints, without a layout reload.
                unit.FT.List.Add(row);
                unit.Rel.ReMain();
            };
            return new ToolStripItem[]
            {
                filTest    
            };
        }
    }

    internal class SendMenuPnit : SrUnderUnit
    {
        /// <summary>
        /// The check mark reflects GroupOn when the menu is built. The toggle flips it with no
        /// reload afterwards.
        /// </summary>
        internal void SendMenu(ContextMenuStrip cms, RegionDataS sd)
        {
            if (sd == null)
            {
                throw new Exception();
            }

            var remove = new ToolStripMenuItem("削除");
            remove.Click += (s, e) =>
            {
                unit.SD.List.DeleteSend(sd);
                unit.Rel.MainReload_Region();
            };

            var option = new ToolStripMenuItem("設定");
            option.Click += (s, e) =>
            {
                unit.TN.SendTurn(sd.Option);
            };

            var gOn = new ToolStripMenuItem("グループオン");
            gOn.Checked = sd.GroupOn;
            gOn.Click += (s, e) =>
            {
                sd.GroupOn = !sd.GroupOn;
            };

            cms.Items.AddRange(
                new ToolStripItem[]
                {
                    remove, option, gOn
                });
        }

        internal void SendMenu(ContextMenuStrip cms, SendNewData sd)
        {
            if (sd == null)
            {
                throw new Exception();
            }

            var remove = new ToolStripMenuItem("削除");
            remove.Click += (s, e) =>
            {
                unit.SD.List.DeleteSend(sd);
                unit.Rel.MainReload_Region();
            };

            var option = new ToolStripMenuItem("設定");

            var gOn = new ToolStripMenuItem("グループオン");
            // In this overload, the group flag lives on sd.Option instead of on sd itself.
            gOn.Checked = sd.Option.GroupOn;
            gOn.Click += (s, e) =>
            {
                sd.Option.GroupOn = !sd.Option.GroupOn;
            };

            cms.Items.AddRange(
                new ToolStripItem[]
                {
                    remove, option, gOn
                });
        }

        /// <summary>
        /// Group entries offer only deletion, followed by a region-level reload.
        /// </summary>
        internal void GroupMenu(ContextMenuStrip cms, GroupData sd)
        {
            if (sd == null)
            {
                throw new Exception();
            }

            var remove = new ToolStripMenuItem("削除");
            remove.Click += (s, e) =>
            {
                unit.GP.List.DeleteGroup(sd);
                unit.Rel.MainReload_Region();
            };

            cms.Items.AddRange(
                new ToolStripItem[]
                {
                    remove
                });
        }
    }
}

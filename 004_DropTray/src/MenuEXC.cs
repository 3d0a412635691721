/*
 * Builds context-menu entries that swap one raw element of a JointRaw for another kind. Each Click
 * handler constructs the replacement, or a list of replacements, and passes the parent, the
 * original and the replacement to ActRigger.ExcStart, which performs the exchange. Replacements
 * are created at click time, not when the menu is built. The private Item_ helpers create the
 * sub-items that CubeOrSprit and SpritFromMulti group under one parent item.
 */
using DropTray.Act;
using DropTray.Freeze;
using DropTray.Raws;
using DropTray.Raws.Joint;
using DropTray.Raws.Joint.Table;
using DropTray.Rawser;
using DropTray.Rawser.Remad;
using IceDatas;
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace DropTray
{
    static class MenuEXC
    {
        public static void CubeOrTray(ContextMenuStrip cms,
            JointRaw parent, RawBar target)
        {
            // A negative index means the target is not a child of the parent, so no entry is
            // added.
            if (GetRawIndex(parent, target) < 0) return;

            var item = new ToolStripMenuItem("");
            cms.Items.Add(item);


            // Only DualCube and Tray_ForDual can be swapped for each other here; any other target
            // type throws.
            if (target is DualCube cb)
            {
                item.Text = "トレイに置き換え";
                item.Click += (a, b) =>
                {
                    var tr = new Tray_ForDual();
                    ActRigger.ExcStart(parent, cb, tr);
                };
            }
            else
            if (target is Tray_ForDual tr)
            {
                item.Text = "キューブに置き換え";
                item.Click += (a, b) =>
                {
                    var cube = new DualCube();
                    ActRigger.ExcStart(parent, tr, cube);
                };
            }
            else throw new Exception();
            
        }


        #region ◆Line◆
        //--------------------------------------------

        public static void LineChange(ContextMenuStrip cms,
            JointRaw parent, RawBar target)
        {
            if (GetRawIndex(parent, target) < 0) return;


            // A NewLine target gets a submenu offering conversion to a dual line or to a box
            // table, both built from that line.
            if (target is NewLine ln)
            {
                var DualItem = new ToolStripMenuItem("デュアルライン");
                DualItem.Click += (a, b) =>
                {
                    var dual = RawConvert.Dual_FromLine(ln);
                    ActRigger.ExcStart(parent, ln, dual);
                };

                var boxItem = new ToolStripMenuItem("ボックスライン");
                boxItem.Click += (a, b) =>
                {
                    var box = new BoxTable(ln);
                    ActRigger.ExcStart(parent, ln, box);
                };

                //親子変換
                var cycItem = new ToolStripMenuItem("アイテム変換");
                {
                    cycItem.DropDownItems.AddRange(new ToolStripMenuItem[]
                    {
                        DualItem,boxItem,
                    });
                    cms.Items.Add(new ToolStripSeparator());
                    cms.Items.Add(cycItem);
                }
            }

            // This check is separate from the NewLine one, so a table target gets the reverse
            // conversion back to a line.
            if (target is JointRaw_Table table)
            {
                var BackItem = new ToolStripMenuItem("ラインに変換");
                BackItem.Click += (a, b) =>
                {
                    var ln = RawConvert.Line_FromTable(table);
                    ActRigger.ExcStart(parent, table, ln);
                };

                cms.Items.Add(new ToolStripSeparator());
                cms.Items.Add(BackItem);
            }
        }
        #endregion



        #region ◆キューブ置き換えコンボ◆

        public static void CubeOrSprit(ContextMenuStrip cms, JointRaw prime, RawBar Target)
        {
            // The type test is exact, so it stops only a parent that is exactly SpritCube and not
            // a subtype; an open target also gets no entry.
            if (prime.GetType() == typeof(SpritCube)) return;
            if (Target.Open) return;

            var _i = prime.GetRaws(RawsMode.Joint).IndexOf(Target);
            if (_i < 0) return;

            var Item_Parent = new ToolStripMenuItem("置き換え");



            if (Target is MainCube la)
            {
                var outIndex = new List<RawBar> { la };

                var toSprit = Item_ToSpritCube(prime, outIndex, _i);
                Item_Parent.DropDownItems.Add(toSprit);

                // The child-line option is offered only when the parent's exact type is NewLine.
                if (prime.GetType() == typeof(NewLine))
                {
                    var toLine = Item_ToSpritCube(prime, outIndex, _i, true);
                    Item_Parent.DropDownItems.Add(toLine);
                }
            }

            if (Target is NewLine sc)
            {
                // Here 'is' is used, so a parent that derives from NewLine also gets the expand
                // option.
                var prLine = prime is NewLine;

                var oneCube = Item_OneCube(prime, sc, _i);
                Item_Parent.DropDownItems.Add(oneCube);

                if (prLine)
                {
                    var outPut = Item_CubeOutPut(prime, sc, _i);
                    Item_Parent.DropDownItems.Add(outPut);
                }
            }

            cms.Items.Add(Item_Parent);
        }


        public static void SpritFromMulti(ContextMenuStrip cms, JointRaw prime)
        {
            var mainRaws = prime.GetRaws(RawsMode.Joint);
            var outIndex = new List<RawBar>();
            int? indX = null;

            // Selected MainCubes are gathered in list order, and indX records the position of the
            // first one.
            for (int i = 0; i < mainRaws.Count; i++)
            {
                if (mainRaws[i] is MainCube la && la.Selected)
                {
                    outIndex.Add(la);
                    if (indX == null) indX = i;
                }
            }

            if (outIndex.Count == 0) return;

            var Item_Parent = new ToolStripMenuItem("選択を置き換え");

            // Once outIndex is non-empty, indX is always set, so the fallback of 0 is never used.
            var toSprit = Item_ToSpritCube(prime, outIndex, indX ?? 0);
            Item_Parent.DropDownItems.Add(toSprit);

            if (prime.GetType() == typeof(NewLine))
            {
                var toLine = Item_ToSpritCube(prime, outIndex, indX ?? 0, true);
                Item_Parent.DropDownItems.Add(toLine);
            }

            cms.Items.Add(Item_Parent);
        }


        
        private static ToolStripMenuItem Item_ToSpritCube(JointRaw prime,List<RawBar> raws, int i, bool isLine = false)
        {
            var Item_Sprit = new ToolStripMenuItem("スプリットキューブ");

            if (isLine) Item_Sprit.Text = "子ライン";

            Item_Sprit.Click += (a, b) =>
            {
                NewLine sc = null;
                // ChildLine and SpritCube are both held as NewLine, which supplies AddJoinn. Each
                // raw is deselected before it is joined to the new container, and then the whole
                // list is exchanged for that container.
                if (isLine) sc = new ChildLine();
                else sc = new SpritCube();

                foreach (var l in raws)
                {
                    l.Selected = false;
                    sc.AddJoinn(l);
                }

                ActRigger.ExcStart(prime, raws, sc);
            };

            return Item_Sprit;
        }

        
        
        private static ToolStripMenuItem Item_OneCube(JointRaw prime,
            NewLine sc, int i)
        {
            var Item_One = new ToolStripMenuItem("単一キューブ化");

            Item_One.Click += (a, b) =>
            {
                var mc = new MainCube();
                // The single cube takes its state from the line through StateCopy before the
                // exchange.
                mc.StateCopy(sc, true, true);

                ActRigger.ExcStart(prime, sc, mc);
            };

            return Item_One;
        }

        private static ToolStripMenuItem Item_CubeOutPut(JointRaw prime,
            NewLine sc, int i)
        {
            var Item_out = new ToolStripMenuItem("中身を展開");

            //出力等
            Action act = () =>
            {
                // sc.FullRaws is read when the action runs, so it reflects any Pos changes that
                // the merge option makes just before.
                ActRigger.ExcStart(prime, sc, sc.FullRaws);
            };


            // When the line has the default Pos there is nothing to merge, so the item expands
            // directly. Otherwise the user chooses between adding the line's Pos to each child's
            // Pos and simply dropping it.
            if (sc.Pos.Equals(Pos.Default))
            {
                Item_out.Click += (s, e) => { act() ; };
            }
            else
            {
                var Item_out_syn = new ToolStripMenuItem("Posデータ合成");
                Item_out_syn.Click += (s, e) =>
                {
                    foreach (var l in sc.FullRaws)
                        l.Pos = l.Pos.Plus(sc.Pos);

                    act();
                };

                var Item_out_discard = new ToolStripMenuItem("Posデータ破棄");
                Item_out_discard.Click += (s, e) =>
                {
                    act();
                };

                Item_out.DropDownItems.AddRange(new ToolStripMenuItem[]
                {
                    Item_out_syn,
                    Item_out_discard,
                });
            }

            return Item_out;
        }

        
        /// <summary>
        /// Callers treat a negative result as not found.
        /// </summary>
        static int GetRawIndex(JointRaw parent, RawBar target)
            => parent.GetRaws(RawsMode.Joint).IndexOf(target);
        #endregion

    }
}

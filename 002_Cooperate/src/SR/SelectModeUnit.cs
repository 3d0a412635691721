/*
 * Turns a press-and-drag on the main control into either a rubber-band selection or a cube drag.
 * Each unit's ready method records the press point, sets lcl.Mode to a ready state and attaches
 * MouseMove and MouseUp handlers to lcl.Main. Nothing more happens until the pointer has moved
 * more than 10 pixels on either axis from that point. The selection unit then rebuilds one of
 * three selection kinds on every move, chosen by the map part the press landed on. The cube unit
 * instead starts a drag-and-drop of the cube under the check point, or drops a pending menu. Both
 * units detach their handlers on mouse-up, and the cube unit also detaches them once the threshold
 * is crossed.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using DalnoBex;
using GeneralR;

using System.ComponentModel;

namespace Cooperate.SR
{
    //　SerectClickの判定
    class SelectClickUnit : SrUnderUnit
    {
        /// <summary>
        /// Screen position of the press. It is the origin for the move deltas and the fixed corner
        /// of the selection rectangle.
        /// </summary>
        private Point memo;
        /// <summary>
        /// Map part under the press, looked up once per press. It decides which selection kind the
        /// whole drag edits.
        /// </summary>
        private MapPart startMap = MapPart.Empty;
        /// <summary>
        /// The handlers attached here stay on lcl.Main until Main_MouseUp removes them.
        /// </summary>
        internal void SerectReady(Point m)
        {
            memo = m;
            Point p = lcl.Pointer.BackPoint(m);
            startMap = PreAddress.GetPart(p);
            lcl.Mode = ClickMode.SerectReady;
            lcl.Main.MouseMove += new MouseEventHandler(Main_MouseMove);
            lcl.Main.MouseUp += new MouseEventHandler(Main_MouseUp);
        }

        private void Main_MouseMove(object sender, MouseEventArgs e)
        {
            int difX = e.X - memo.X;
            int difY = e.Y - memo.Y;
            // Once selecting, every move recomputes the rectangle from the original press point,
            // not from the previous move.
            if (lcl.Mode == ClickMode.Serect)
            {
                SerectOperate(difX, difY);
                return;
            }
            if (lcl.Mode == ClickMode.SerectReady)
            {
                // The drag begins only past 10 pixels. A move of (10, 3) stays ready, while (11,
                // 0) or (0, -11) switches to Serect.
                int dif = 10;
                if (dif < Math.Abs(difX) || dif < Math.Abs(difY))
                {
                    lcl.Mode = ClickMode.Serect;
                }
                return;
            }
        }

        private void Main_MouseUp(object sender, MouseEventArgs e)
        {
            // Only the drawn rubber band is cleared. The region data set while dragging is kept as
            // the selection.
            lcl.Selecter = Rectangle.Empty;
            lcl.Main.MouseMove -= new MouseEventHandler(Main_MouseMove);
            lcl.Main.MouseUp -= new MouseEventHandler(Main_MouseUp);
        }

        //Serect
        private void SerectOperate(int difX, int difY)
        {
            Rectangle serect = GetSelecter(difX, difY);
            // A press on empty map selects a free region, on Compo a column range, and on Head a
            // row range. Any other part sets nothing.
            if (startMap == MapPart.Empty)
            {
                SetSelectRegion(serect);
            }
            else if (startMap == MapPart.Compo)
            {
                SetTopRegion(serect);
            }
            else if (startMap == MapPart.Head)
            {
                SetHeadRegion(serect);
            }
            // Clears the other two selection kinds, so only the one being dragged survives. If
            // startMap is some other part, all three are cleared.
            OppoVanish();
            lcl.Selecter = serect;
            unit.Rel.MainReload_Region();
        }
        private Rectangle GetSelecter(int difX, int difY)
        {
            // The rectangle is normalised so width and height are positive whichever way the drag
            // goes. For memo (100,50) and deltas (-30,20) it gives x=70, y=50, w=30, h=20.
            int w = difX < 0 ? -difX : difX;
            int h = difY < 0 ? -difY : difY;
            int x = difX < 0 ? memo.X + difX : memo.X;
            int y = difY < 0 ? memo.Y + difY : memo.Y;
            return new Rectangle(x, y, w, h);
        }
        private void SetSelectRegion(Rectangle serect)
        {
            Rectangle rect = lcl.Pointer.BackPointRange(serect);
            Rectangle mapRect = unit.FL.ChangeR.MapToRegion(rect, false);
            lcl.SelectRegion.SetData(mapRect);
        }

        private void SetTopRegion(Rectangle serect)
        {
            Rectangle rect = lcl.Pointer.BackPointRange(serect);
            // The left and right screen edges become compo indices. The start is floored at 0, and
            // the end is passed to MinMax with st and the last index, GetXCount() - 1, so the
            // stored range starts at a non-negative index.
            int st = PreAddress.AllToCompo(rect.Left);
            int ed = PreAddress.AllToCompo(rect.Right);
            st = Math.Max(0, st);
            ed = MyMath.MinMax(ed, st, unit.FL.Info.GetXCount() - 1);

            lcl.Slct.TopRegion.SetData(st, ed);
        }
        private void SetHeadRegion(Rectangle serect)
        {
            Rectangle rect = lcl.Pointer.BackPointRange(serect);
            // Same scheme as SetTopRegion, but on the vertical edges, with GetViewCount() giving
            // the last head index.
            int st = PreAddress.AllToHead(rect.Top);
            int ed = PreAddress.AllToHead(rect.Bottom);
            st = Math.Max(0, st);
            ed = MyMath.MinMax(ed, st, unit.FL.Info.GetViewCount() - 1);

            lcl.Slct.HeadRegion.SetData(st, ed);
        }

        private void OppoVanish()
        {
            if (startMap != MapPart.Empty)
            {
                lcl.SelectRegion.Reset();
            }
            if (startMap != MapPart.Compo)
            {
                lcl.Slct.TopRegion.Reset();
            }
            if (startMap != MapPart.Head)
            {
                lcl.Slct.HeadRegion.Reset();

            }
        }
    }


    //キューブドラッグのユニット
    class CubeDragUnit : SrUnderUnit
    {
        private Point memo;
        private SrCube Draged;

        internal void CubeDragReady(Point mouse)
        {
            // The cube is looked up at lcl.CheckPoint, while the mouse argument only serves as the
            // origin for the 10-pixel threshold.
            Point p = lcl.CheckPoint;
            SrCube cb = unit.CB.Get.GetSelected_FromAll(p);
            lcl.Meady.SetAddress(p);

            if (cb == null)
            {
                // No cube under the point means the press arms a menu instead of a drag.
                lcl.Mode = ClickMode.MenuReady;
            }
            else
            {
                Draged = cb;
                lcl.Mode = ClickMode.CubeDragReady;
                unit.Rel.State("ドラッグで移動開始");
            }
            memo = mouse;
            lcl.Main.MouseMove += new MouseEventHandler(Main_MouseMove);
            lcl.Main.MouseUp += new MouseEventHandler(Main_MouseUp);
        }
        private void Main_MouseMove(object sender, MouseEventArgs e)
        {
            int difX = e.X - memo.X;
            int difY = e.Y - memo.Y;
            // The same 10-pixel threshold as the selection unit. Below it, the press still counts
            // as a click.
            if (10 < Math.Abs(difX) || 10 < Math.Abs(difY))
            {
                if (lcl.Mode == ClickMode.CubeDragReady)
                {
                    DragStart();
                }
                else if (lcl.Mode == ClickMode.MenuReady)
                {
                    // Moving far enough cancels the pending menu and restores the main view.
                    lcl.Mode = ClickMode.None;
                    unit.Rel.ReMain();
                }

                // Handlers come off as soon as the threshold is crossed, so this block runs once
                // per press.
                ReadyEnd();
            }
        }
        private void Main_MouseUp(object sender, MouseEventArgs e)
        {
            // A release before the threshold only detaches the handlers and leaves lcl.Mode in its
            // ready state.
            ReadyEnd();

        }

        private void DragStart()
        {
            // The mode is set before the drag so the reload after it sees CubeDraging. Without a
            // grabbed cube, no drag starts.
            lcl.Mode = ClickMode.CubeDraging;
            if (Draged == null)
            {
                unit.Rel.State("キューブが掴めていない");
            }
            else
            {
                unit.Rel.State("ドラッグ開始");
                DragGO();
            }
            unit.Rel.MainReload_LevelCube();

        }
        private void DragGO()
        {
            UserControl rm = lcl.Main;
            // The cube travels under the data format name "srCube", which a drop target must ask
            // for to read it.
            DataObject dt = new DataObject("srCube", Draged);

            // In WinForms, DoDragDrop does not return until the drop ends. The level reload in
            // DragStart therefore runs after the move.
            rm.DoDragDrop(dt, DragDropEffects.Move);

        }


        private void ReadyEnd()
        {
            lcl.Main.MouseMove -= new MouseEventHandler(Main_MouseMove);
            lcl.Main.MouseUp -= new MouseEventHandler(Main_MouseUp);
        }
    }
}

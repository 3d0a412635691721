/*
 * Hit-tests clicks and hovers on the main control against rectangles held by send entries, groups
 * and regions. Each SendClickUnit check returns true once a point falls on something it handles,
 * after acting on it or arming a menu, so a caller can try them in turn and stop at the first hit.
 * RegionChangeUnit is toggled by the rect button. While it is on, it follows the mouse and shows a
 * resize cursor near the edge of a non-empty region. After ClickDragCheck accepts a press, it
 * moves the grabbed edge or corner on each move until mouse-up.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using DalnoBex;
using GeneralR;
using System.IO;



namespace Cooperate.SR
{
    class SendClickUnit : SrUnderUnit
    {
        //_Select判定_///////////////////////
        internal bool InSendClickCheck(Point m)
        {
            // Only HighActive entries are tested. Within an entry the order is send, return, run,
            // then the Cof rect, and the first hit ends the search for the whole list.
            foreach (var sd in data.SendList)
            {
                if (sd.HighActive)
                {

                    Rectangle rect = sd.SdRect;
                    // An empty rectangle marks a control the entry does not show, so it is
                    // skipped.
                    if (!rect.IsEmpty)
                    {
                        if (rect.Contains(m))
                        {
                            Send_Send(sd);
                            return true;
                        }
                    }
                    rect = sd.RtRect;
                    if (!rect.IsEmpty)
                    {
                        if (rect.Contains(m))
                        {
                            Send_Return(sd);
                            return true;
                        }
                    }
                    rect = sd.RunRect;
                    if (!rect.IsEmpty)
                    {
                        if (rect.Contains(m))
                        {
                            // The run rect opens the path this entry returns to, as given by the
                            // send path unit.
                            SrPathCheck.FileStart(unit.SD.Path.GetReturnPath(sd));
                            return true;
                        }
                    }
                    rect = sd.CofRect;
                    if (!rect.IsEmpty)
                    {
                        if (rect.Contains(m))
                        {
                            unit.TN.SendTurn(sd.Option);
                            return true;
                        }
                    }
                }
            }

            // False means the point hit no active send control, so the caller can go on to other
            // checks.
            return false;
        }

        private void Send_Send(RegionDataS sd)
        {
            unit.SD.SR.Send(sd);
        }
        private void Send_Return(RegionDataS sd)
        {
            unit.SD.SR.Return(sd);
        }
        //_Menu判定_///////////////////////
        internal bool InSendMenuCheck(Point m)
        {
            // A hit on the header of an active send entry stores that entry in lcl.Meady and arms
            // the menu. The menu itself is not opened here.
            foreach (var sd in data.SendList)
            {
                if (sd.HighActive)
                {
                    if (sd.HeadRect.Contains(m))
                    {
                        lcl.Meady.SetSend(sd);
                        lcl.Mode = ClickMode.MenuReady;
                        return true;
                    }
                }
            }
            return false;
        }
        internal bool InGroupMenuCheck(Point m)
        {
            // Unlike sends, groups are tested without a HighActive filter.
            foreach (var sd in data.Groups)
            {
                if (sd.HeadRect.Contains(m))
                {
                    lcl.Meady.SetGroup(sd);
                    lcl.Mode = ClickMode.MenuReady;
                    return true;
                }
            }
            return false;
        }
    }


    class RegionChangeUnit : SrUnderUnit
    {
        /// <summary>
        /// Tracks whether MoveAssign is attached to lcl.Main, so the handler is attached at most
        /// once.
        /// </summary>
        internal bool CheckMode = false;

        private Cursor CurrentCursor = Cursors.Default;
        /// <summary>
        /// Edge-and-corner code from RectArroundOn for the hovered region. 0 means no edge, and
        /// ClickDragCheck refuses it.
        /// </summary>
        private int VPtn = 0;
        private RegionData DragRegion = null;
        private bool DragMode = false;
        /// <summary>
        /// Point-space edge positions recorded when a drag starts. Only the edges being dragged are
        /// written.
        /// </summary>
        private int mX = 0;
        private int mY = 0;

        internal void SwitchOn()
        {
            // PushChange returns the button's new on/off state, which becomes the wanted mode.
            bool after = lcl.BtRect.PushChange();
            ModeChange(after);
        }

        private void ModeChange(bool after)
        {
            // If the wanted state equals the current one, the subscription is left alone and an
            // error is shown instead of attaching a second handler.
            if (CheckMode != after)
            {
                if (after)
                {
                    lcl.Main.MouseMove += MoveAssign;
                }
                else
                {
                    lcl.Main.MouseMove -= MoveAssign;
                }
                CheckMode = after;
            }
            else
            {
                unit.Rel.State("エラー:RegionChangeMode");
            }
        }

        private void CursorKeep()
        {
            // Re-applied on every move, because WinForms resets Cursor.Current as the pointer
            // moves.
            Cursor.Current = CurrentCursor;
        }

        private void MoveAssign(object sender, MouseEventArgs e)
        {
            Point m = e.GetPoint();
            // During a drag the edge follows the mouse, and hover detection is suspended until
            // mouse-up.
            if (DragMode)
            {
                RegionChange(m);
                CursorKeep();
                return;
            }
            RegionSetCheck(m);
            CursorKeep();
        }

        private bool RegionSetCheck(Point m)
        {
            // Empty regions have no edges to grab. The first non-empty region whose Drawer rect is
            // within 10 pixels of the pointer wins.
            var RAR = unit.Dat.GetAllRegion().Where(rg => rg.IsEmpty == false);

            int dif = 10;
            foreach (var rg in RAR)
            {
                Rectangle rect = rg.Drawer;
                if (RectArroundOn.PreCheck(rect, m, dif))
                {
                    DragRegion = rg;
                    VPtn = RectArroundOn.GetPtnNum(rect, m, dif);
                    CurrentCursor = RectArroundOn.NumToCursor(VPtn);
                    return true;
                }
            }
            // Leaving every region clears the target, so a later press cannot start a drag.
            DragRegion = null;
            CurrentCursor = Cursors.Default;
            return false;
        }

        internal bool ClickDragCheck(Point m)
        {
            RegionData rg = DragRegion;
            // Both a hovered region and a real edge pattern are needed. Otherwise the press is not
            // consumed and false is returned.
            if (rg == null)
                return false;

            if (VPtn == 0)
                return false;

            DragMode = true;
            // MouseUp is attached only for the length of one drag and removed again in
            // Main_MouseUp.
            lcl.Main.MouseUp += Main_MouseUp;

            SetMemoXY(rg.GetPointRect());

            CursorKeep();

            return true;
        }

        private void Main_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends the drag and restores the default cursor. Hover detection resumes on the next
            // move.
            DragMode = false;
            lcl.Main.MouseUp -= Main_MouseUp;
            CurrentCursor = Cursors.Default;
            CursorKeep();
        }

        private void SetMemoXY(Rectangle ps)
        {
            int x = GetXPtn();
            int y = GetYPtn();
            if (x == 1)
                mX = ps.Left;
            if (x == 2)
                mX = ps.Right;

            if (y == 1)
                mY = ps.Top;
            if (y == 2)
                mY = ps.Bottom;
        }
        private int GetXPtn()
        {
            // Maps the pattern to a horizontal edge: 1 for left, 2 for right, 0 when only the top
            // or bottom edge is grabbed. Corners give both an x and a y value.
            switch (RectArroundOn.NumToPtn(VPtn))
            {
                case VectPtn.Left:
                case VectPtn.LeftTop:
                case VectPtn.LeftBottom:
                    return 1;
                case VectPtn.Right:
                case VectPtn.RightTop:
                case VectPtn.RightBottom:
                    return 2;
                default:
                    break;
            }
            return 0;
        }
        private int GetYPtn()
        {
            switch (RectArroundOn.NumToPtn(VPtn))
            {
                case VectPtn.Top:
                case VectPtn.LeftTop:
                case VectPtn.RightTop:
                    return 1;
                case VectPtn.Bottom:
                case VectPtn.LeftBottom:
                case VectPtn.RightBottom:
                    return 2;
                default:
                    break;
            }
            return 0;
        }

        //Region Set
        private void RegionChange(Point m)
        {
            RegionData rg = DragRegion;
            if (rg == null)
                return;

            // Starts from the region's current point rectangle, so any edge not being dragged
            // keeps its value.
            Rectangle psR = rg.GetPointRect();
            int l = psR.Left;
            int t = psR.Top;
            int r = psR.Right;
            int b = psR.Bottom;

            int xP = GetXPtn();
            int yP = GetYPtn();

            // The mouse is turned back into map space before GetPinPoint, which gets the
            // horizontal flag and whether the far (right or bottom) edge is being moved.
            Point sc = lcl.Pointer.BackPoint(m.X, m.Y);
            if (xP != 0)
            {
                bool Opp = xP == 2;

                int x = unit.FL.ChangeR.GetPinPoint(sc, true, Opp);
                ChangeLR(x, ref l, ref r, Opp);
            }
            if (yP != 0)
            {
                bool Opp = yP == 2;
                int y = unit.FL.ChangeR.GetPinPoint(sc, false, Opp);
                ChangeTB(y, ref t, ref b, Opp);
            }
            // An invalid rectangle is ignored, so the region keeps its last valid shape. For
            // example, dragging the left edge of l=2, r=5 to 6 gives r - l = -1 and is rejected,
            // while 5 is accepted.
            if (CheckLTRB(l, t, r, b))
            {
                DragRegion.SetData(l, t, r, b);
                unit.Rel.MainReload_Region();
            }
        }

        private void ChangeLR(int n, ref int l, ref int r, bool Oppo)
        {
            if (!Oppo)
            {
                l = n;
            }
            else
            {
                r = n;
            }
        }
        private void ChangeTB(int n, ref int t, ref int b, bool Oppo)
        {
            if (!Oppo)
            {
                t = n;
            }
            else
            {
                b = n;
            }
        }

        /// <summary>
        /// x and y are the left and top edges. A negative origin or an inverted rectangle fails,
        /// and zero width or height passes.
        /// </summary>
        private bool CheckLTRB(int x, int y, int r, int b)
        {
            if (x < 0)
                return false;
            if (y < 0)
                return false;

            if (r - x < 0)
                return false;
            if (b - y < 0)
                return false;

            return true;
        }

    }

}

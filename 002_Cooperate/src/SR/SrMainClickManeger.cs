/*
 * Routes mouse input on the main drawing surface to helper units, each of which receives the
 * shared state through DataSet. A left press tries ClickDragCheck (only while RG.CheckMode is set)
 * and then InSendClickCheck. Only if neither claims the press does it change the selection and
 * call SerectReady. A right press tries the send menu and then the group menu before recording a
 * check point and calling CubeDragReady. On release, the map menu opens if IsRightReady is set;
 * otherwise any active click mode is cancelled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cooperate.SR
{
    internal class SrMainClickManeger
    {
        private SrData data;
        private SrLocal lcl;
        private SrUnit unit;

        internal SrReloadUnit Rel;

        SrBtClickUnit BtClick;

        CommonClickUnit MCC=new CommonClickUnit();
        DoubleClickUnit MDC = new DoubleClickUnit();
        SelectClickUnit SC=new SelectClickUnit();
        CubeDragUnit CD=new CubeDragUnit();
        SendClickUnit SD=new SendClickUnit();
        internal RegionChangeUnit RG = new RegionChangeUnit();

        internal SrMainClickManeger(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
            lcl = local;
            unit = uni;
            // Copies unit.Rel when the manager is constructed, so SrReloadUnit must already be in
            // SrUnit; SrCore creates it before this manager.
            Rel = unit.Rel;
            BtClick = new SrBtClickUnit(data, lcl, unit);
            ChildRenSet();
            MouseEventSet(lcl.Main);
        }

        void ChildRenSet()
        {
            MCC.DataSet(data, lcl, unit);
            MDC.DataSet(data, lcl, unit);
            SC.DataSet(data, lcl, unit);
            CD.DataSet(data, lcl, unit);
            SD.DataSet(data, lcl, unit);
            RG.DataSet(data, lcl, unit);
        }


        void MouseEventSet(Control main)
        {
            main.MouseDoubleClick += new MouseEventHandler((s, e) =>
            {
                var m = new Point(e.X, e.Y);
                MDC.Main_MouseDoubleClick(m);
            });

            main.MouseDown += new MouseEventHandler(main_MouseDown);
            main.MouseUp += new MouseEventHandler(main_MouseUp);
        }


        void main_MouseDown(object sender, MouseEventArgs e)
        {
            //空のポインタでは処理しない
            if (!lcl.Pointer.NotEmpty())
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                Down_Left(new Point(e.X, e.Y));
            }
            else if (e.Button == MouseButtons.Right)
            {
                Down_Right(new Point(e.X, e.Y));
            }

            // Runs after every press that gets past the pointer check, including presses consumed
            // by an early return in Down_Left or Down_Right and presses of other buttons.
            Rel.ReMain();
            Rel.ReView();
        }

        void Down_Left(Point m)
        {
            // Checks run in priority order, and the first one that returns true consumes the
            // press, so the selection is left unchanged.
            if (RG.CheckMode && RG.ClickDragCheck(m))
            {
                return;
            }
            if (SD.InSendClickCheck(m))
            {
                return;
            }
            MCC.Down_SelectChange(m);
            SC.SerectReady(m);

        }


        void Down_Right(Point m)
        {
            if (SD.InSendMenuCheck(m))
            {
                return;
            }
            if(SD.InGroupMenuCheck(m))
            {
                return;
            }

            MCC.Down_Check(m);
            CD.CubeDragReady(m);

        }

        void main_MouseUp(object sender, MouseEventArgs e)
        {
            //メニューの出現準備状態の場合
            if(unit.Prm.IsRightReady)
            {
                // The return below skips the cancel branch, so this callback is what clears the
                // check point, the menu-ready data and the mode, and then redraws the main view.
                Action act = () =>
                {
                    lcl.CheckPoint = Point.Empty;
                    lcl.Meady.Reset();
                    lcl.Mode = ClickMode.None;
                    Rel.ReMain();
                };
                unit.MN.MapMenu(act);
                return;
            }

            //キャンセル
            if (lcl.Mode != ClickMode.None)
            {
                lcl.Mode = ClickMode.None;
                Rel.ReMain();
            }
        }

    }

    /// <summary>
    /// Shared click helpers. They turn a screen point into a map address through
    /// lcl.Pointer.BackPoint and classify that address with PreAddress.GetPart.
    /// </summary>
    class CommonClickUnit : SrUnderUnit
    {
        internal void Down_SelectChange(Point m)
        {
            var addr = GetAddress(m);
            lcl.SelectPoint = addr;

            // Exit and Compo parts move the view point to the clicked address, and an Empty part
            // writes a placeholder to the state display. Any other part only updates SelectPoint.
            var part= PreAddress.GetPart(addr);
            //地面の場合
            if(part==MapPart.Exit||part==MapPart.Compo)
            {
                lcl.VP.SetAddress(addr);
            }
            //空白の場合
            if (part == MapPart.Empty)
            {
                unit.Rel.State("──");
            }
        }

        internal void Down_Check(Point m)
        {
            //右クリック判別
            var addr = GetAddress(m);
            lcl.CheckPoint = addr;

            // Only a head part gets the under test; for any other part, CheckPtUnder keeps its
            // previous value.
            if (PreAddress.GetPart(addr) == MapPart.Head)
            {
                lcl.CheckPtUnder=UnderCheck(m, addr);
                unit.Rel.State(string.Format("チェック結果:{0}", lcl.CheckPtUnder));
            }
        }

        internal Point GetAddress(Point m)
        {
            return lcl.Pointer.BackPoint(m.X, m.Y);
        }

        internal bool UnderCheck(Point m,Point address)
        {
            //床が下にないなら
            var rel = PreAddress.AllToHead(address.Y);
            // If the head index is past the last visible row there is no floor below it. For
            // example, rel 4 with GetViewCount 4 gives 3 < 4, so the result is false.
            if (unit.FL.Info.GetViewCount() - 1 < rel)
            {
                return false;
            }

            //移動元が移動可能なキューブかどうか
            var r = lcl.Pointer.GetRegion(address);
            if (!r.IsEmpty)
            {
                // The hit zone is the bottom third of the cell, using integer division. For a cell
                // at Y 0 with Height 30, dwHeight is 10 and the zone covers Y 20 to 29.
                var dwHeight = r.Height / 3;
                var dwReg = new Rectangle(
                    r.X, r.Bottom - dwHeight, r.Width, dwHeight);//Regionから 下padding3
                if (dwReg.Contains(m))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Mirrors UnderCheck on the horizontal axis. It returns false when the compo column is
        /// past GetXCount()-1; otherwise it returns true when m lies in the right third of the
        /// cell, so X 0 with Width 30 gives a zone of X 20 to 29.
        /// </summary>
        internal bool LeftCheck(Point m, Point address)
        {
            var compo = PreAddress.AllToCompo(address.X);
            //右テキストが無いなら
            if (unit.FL.Info.GetXCount() - 1 < compo)
            {
                return false;
            }
            var r = lcl.Pointer.GetRegion(address);
            if (!r.IsEmpty)
            {
                var p = r.Width / 3;
                var reg = new Rectangle(
                    r.Right - p, r.Y, p, r.Height);
                if (reg.Contains(m))
                {
                    return true;
                }
            }
            return false;
        }



    }

    class DoubleClickUnit : SrUnderUnit
    {
        /// <summary>
        /// Acts on the address from the last press (SelectPoint), not on an address recomputed from
        /// the double-click point; m is used only to hit-test send heads.
        /// </summary>
        internal void Main_MouseDoubleClick(Point m)
        {
            var slct = lcl.SelectPoint;
            
            var part = PreAddress.GetPart(slct);
            //地面部
            if (part == MapPart.Exit)
            {
                Double_Cont(slct, m);
                return;
            }
            
            if (part == MapPart.Head)
            {
                Double_Head(slct);
            }
        }

        void Double_Cont(Point slct,Point m)
        {
            // Toggles HighActive on the first send whose non-empty HeadRect contains the click,
            // reloads, and stops, so later sends in the list are not checked.
            var ss = data.SendList;
            foreach(var s in ss)
            {
                var ht = s.HeadRect;
                if (!ht.IsEmpty)
                {
                    if (ht.Contains(m))
                    {
                        s.HighActive = !s.HighActive;
                        unit.Rel.MainReload_LevelFloor();
                        return;
                    }
                }
            }
        }

        void Double_Head(Point slct)
        {
            var hi = PreAddress.AllToHead(slct);
            int clk = unit.FL.Base.RowChangeFull(hi);
            // A negative clk skips Check_And_Change, and the view reloads only when
            // Check_And_Change returns true.
            if (-1 < clk && unit.FL.Open.Check_And_Change(clk))
            {
                unit.Rel.MainReload_LevelFloor();
            }
        }




    }
}

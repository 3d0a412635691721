/*
 * Wires the mouse handling of the main panel Lcl.Panels.MainA. While the pointer is over the
 * panel, each move turns its position into an area code through AllMap.GetPtn and stores it in
 * OnSelect.Code, and leaving the panel resets that code. A click inside one of the four areas
 * (codes 1 to 4) finds the grid cell under the pointer and records it in ClickSelect; a right
 * click then opens a menu chosen by the hover code. Pressing on a border strip (codes 5 and 6)
 * starts a drag that moves AllMap.X or AllMap.Y until the button is released.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using G = DalnoBex;
using GeneralR;

namespace Cooperate.SSR
{
    class ClickSection : SsSection
    {
        internal override void Prepare()
        {
            var p = Lcl.Panels.MainA;
            var sys = new OnMoveSystem(p, MouseOnAction);

            p.MouseEnter += (s, e) => { sys.ON(); };
            p.MouseLeave += (s, e) => { sys.OFF(); };
            // Two leave handlers are attached; this second one clears the hover code so no area
            // code outlives the pointer leaving the panel.
            p.MouseLeave += (s, e) => { Lcl.Points.OnSelect.Code.Reset(); Uni.Rel.MainReload(); };
            p.MouseDown += (s, e) =>
            {
                MouseDown(e);
            };
            p.MouseClick += (s, e) =>
            {
                MouseClick(e);
            };

            L.Controls.MyView.DoubleClick += (s, e) =>
            {
                ViewDoubleClick();
            };
        }

        void MouseOnAction(Point p)
        {
            // Hover updates are skipped while a border drag is active, so OnSelect.Code keeps the
            // border code until MouseUp resets the drag mode.
            if (!Lcl.Drag.IsNormal) return;

            var ptn = Lcl.Points.AllMap.GetPtn(p.X, p.Y);
            Lcl.Points.OnSelect.Code.Set(ptn);
            Uni.Rel.MainReload();
        }

        void MouseClick(MouseEventArgs e)
        {
            var code = Lcl.Points.OnSelect.Code;
            if (code.IsFourMate)
            {
                var dot = Lcl.Points.Dot;
                var grid = dot.ToGridData();
                var point = G.Extend_Once.GetPoint(e);
                // The address is a column and row index pair from GridDataSs, where -2 means
                // before the zero line; SetRegion turns it into the click code and clears the
                // selection when the cell rectangle is empty.
                var pad = grid.GetRegionAddress(point.X, point.Y);
                var x = pad.Item1;
                var y = pad.Item2;

                var rect = grid.GetRegion(x, y);
                Lcl.Points.ClickSelect.SetRegion(x,y,rect);

                Uni.Rel.MainReload();
                Uni.Rel.MainReView();
                // The selection is recorded for both buttons before the button is checked.
                if (e.Button == MouseButtons.Left)
                {
                    MouseClickLeft();
                }
                else if (e.Button == MouseButtons.Right)
                {
                    MouseClickMenu();
                }
            }
        }
        void MouseClickLeft()
        {
            //今は何も
        }
        void MouseClickMenu()
        {
            var cms = G.MyMenu.EmptyCms();
            var code = Lcl.Points.OnSelect.Code;
            // The menu depends on the hover code, not on the click code that SetRegion has just
            // stored.
            if (code.IsFirst)
            {
                //クリエイトメニュー
                G.MyMenu.AddItem(cms, "新規", () =>
                 {
                     U.Cip.SetSample();
                 });
                G.MyMenu.AddItem(cms, "出力テスト", () =>
                 {
                     U.Cip.CreateCipe();
                 });
                G.MyMenu.AddItem(cms, "フォルダを開く", () =>
                 {
                     G.MyPath.ExploreOpen(G.SysPath2.DashBoard);
                 });

                G.MyMenu.AddItem(cms, "マップてすと", () =>
                 {
                     U.Cip.CipeMapCreate();
                 });
                G.MyMenu.AddItem(cms, "プレビューてすと", () =>
                 {
                     U.Viw.Ticker.Switch();
                 });
            }
            else if (code.IsThird)
            {
                //レイヤーメニュー
                G.MyMenu.AddItem(cms, "伸ばす", () =>
                 {
                     LenPlus(true);
                 });
                G.MyMenu.AddItem(cms, "縮める", () =>
                 {
                     LenPlus(false);
                 });
            }

            // Areas with no menu items, such as codes 2 and 4, show nothing.
            if (cms.Items.Count < 1) return;
            G.Extend_Cms.Show_MouseDif(cms);
        }

        void LenPlus(bool plus)
        {
            var bank = L.Cipe.TopBand;
            if (bank == null) return;

            var v = plus ? bank.BlockLen + 1 : bank.BlockLen - 1;
            // Results below 1 are ignored: with BlockLen 1, shrinking leaves it at 1, yet the view
            // is still remapped and repointed.
            if (0 < v)
            {
                bank.BlockLen = v;
            }

            U.Rel.MainReMap();
            U.Rel.MainRePoint();
        }

        void ViewDoubleClick()
        {
            U.Viw.Ticker.Switch();
        }

        void MouseDown(MouseEventArgs e)
        {
            //境界線系
            var code = Lcl.Points.OnSelect.Code;
            if (code.IsBorder)
            {
                // Code 5 is the vertical strip and its drag moves X; code 6 is the horizontal
                // strip and its drag moves Y.
                Lcl.Drag.Mode = code.IsBorderS ?
                    PreDragMode.BorderS
                    : PreDragMode.BorderV
                    ;

                var c = Lcl.Panels.MainA;
                // Move and up handlers stay attached only for the length of the drag; MouseUp
                // removes both again.
                c.MouseMove += MouseMove;
                c.MouseUp += MouseUp;
            }
        }

        void MouseMove(object s, MouseEventArgs e)
        {
            var point = G.Extend_Once.GetPoint(e);
            var (x, y) = G.Extend_Convert.ToTuple(point);
            var c = Lcl.Panels.MainA;
            if (Lcl.Drag.Mode == PreDragMode.BorderS)
            {
                //垂直線
                Lcl.Points.AllMap.X = G.MyMath.MinMax(
                    x, 10, c.Width - 25
                    );
            }
            else
            {
                //水平線
                Lcl.Points.AllMap.Y = G.MyMath.MinMax(
                    y, 10, c.Height - 25
                    );
            }
            Uni.Rel.MainRePoint();
        }

        void MouseUp(object s, MouseEventArgs e)
        {
            var c = Lcl.Panels.MainA;
            c.MouseMove -= MouseMove;
            c.MouseUp -= MouseUp;

            Lcl.Drag.Reset();
            Uni.Rel.MainReload();
        }
    }
}

/*
 * Handles left clicks on the right panel. A press records its point and, when it lands on a line
 * head, hands that line to the item dragger's first stage. A release within 10 pixels of the press
 * counts as a click: it moves the map's view frame to the cursor, updates the selection and the
 * view cube, and redraws. Releases after a real drag therefore change no selection. SetItemDrager
 * and SetControl must be called before the first click.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using Cooperate.MyRoot;

namespace Cooperate.BR
{
    class BrMainClicker
    {
        BrCore Core;
        BrData Data;
        BrDataLocal DataL;

        Point memoP;

        BrItemDragger ItemDrager;
        BrCubeSelecter Controler;

        internal BrMainClicker(BrCore core, BrData data, BrDataLocal dataL)
        {
            Core = core;
            Data = data;
            DataL = dataL;

            //右サイドのパネル
            DataL.Right.MouseUp += Right_MouseUp;
            DataL.Right.MouseDown += Right_MouseDown;
        }

        internal void SetItemDrager(BrItemDragger drag)
        {
            ItemDrager = drag;
        }

        internal void SetControl(BrCubeSelecter ctrl)
        {
            Controler = ctrl;
        }

        //クリックしたら枠と路線を選択
        private void Right_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (!(sender is Control c))
            {
                throw new Exception();
            }

            Point mouse = e.Location;

            //押した位置から動いていなければ
            if (MemoPointCompare(mouse))
            {
                FrameSet(mouse);

                SelecedCheck(mouse);

                Controler.SetViewCube();

                Core.RightInval();
                Core.ViewInval();
            }
        }

        void FrameSet(Point e)
        {
            Data.BrMap.SetVPoint(e.X,e.Y);
        }

        void SelecedCheck(Point m)
        {
            RootLiner ln = PickLine(m);

            // A click on a line head selects that line. A click elsewhere clears the selection
            // only when the view frame is on the last grid row; otherwise the selection is kept.
            if (ln is CubeLinerBR lnc)
            {
                //マウスは直線に含まれるか
                Controler.StateSelect(lnc);
                return;
            }

            if (Data.BrMap.IsBottomV)
            {
                Controler.StateSelect(null);
            }
        }

        #region アイテム移動オペレーター

        private void Right_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (!(sender is Control c))
            {
                throw new Exception();
            }

            Point mouse = e.Location;

            memoP = mouse;

            // Every press on a line head starts a drag watch; if the release comes before the
            // dragger's threshold, that watch just ends and this class treats the release as a
            // click.
            ItemDragCheck(c, mouse);
        }

        void ItemDragCheck(Control c, Point m)
        {
            if (PickLine(m) is CubeLinerBR l)
            {
                ItemDrager.MouseDownStart(c, m, l);
            }
        }

        bool MemoPointCompare(Point mouse)
        {
            int r = 10;

            if (Math.Abs(memoP.X - mouse.X) < r && Math.Abs(memoP.Y - mouse.Y) < r)
            {
                return true;
            }

            return false;
        }

        #endregion


        //マウスが直線に含まれるか
        RootLiner PickLine(Point mouse)
        {
            // Returns the first line whose head rectangle contains the point; Rectangle.Contains
            // includes the left and top edges but not the right and bottom ones.
            foreach (RootLiner l in Data.LinesR)
            {
                if (l.Head.Rect.Contains(mouse))
                {
                    return l;
                }
            }
            return null;
        }
    }
}

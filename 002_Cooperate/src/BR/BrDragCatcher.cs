/*
 * Makes the host control a drop target for files and for dragged cores, sending both through one
 * pair of checks so that hover feedback and the drop agree on the panel areas. While a core hovers
 * over the right panel, the map's moving frame follows the cursor. The frame is sized by the item
 * count of the core's bank and is cleared when the cursor leaves that panel or the drop ends. A
 * drop on the left panel, or on a valid frame cell, hands the core to the creator, which must be
 * supplied through SetCreater before any core drop. Dropped files go to the core's loader instead.
 */
using System.Drawing;
using System.Windows.Forms;
using Cooperate.MyRoot;
using static DalnoBex.Extend_Ciontrol;

namespace Cooperate.BR
{
    class BrDragCatcher
    {
        BankRecomControl Main;

        BrCore Core;
        BrData Data;
        BrDataLocal DataL;
        BrCreater Creater;

        internal BrDragCatcher(BankRecomControl main, BrCore core, BrData data, BrDataLocal dl)
        {
            Main = main;
            Core = core;
            Data = data;
            DataL = dl;

            // Without AllowDrop set, the host never raises the Drag events hooked below.
            Main.AllowDrop = true;

            Main.DragEnter += Main_DragEnter;
            Main.DragOver += Main_DragOver;
            Main.DragDrop += Main_DragDrop;
        }

        internal void SetCreater(BrCreater cr)
        {
            Creater = cr;
        }

        //カーソルが登録コントロールに入った際の処理
        private void Main_DragEnter(object sender, DragEventArgs e)
        {
            Main.ParentActive();
        }

        //カーソルが登録コントロールの上にある際の処理
        private void Main_DragOver(object sender, DragEventArgs e)
        {
            DragCheck(e);
        }

        //登録コントロールにドロップされた際の処理
        private void Main_DragDrop(object sender, DragEventArgs e)
        {
            DropCheck(e);
        }

        #region 便宜上の分岐

        //ドラッグは両パネで行いたいため、ロジックを分けて対処
        internal void DragCheck(DragEventArgs e)
        {
            // The event gives screen coordinates; they are turned into host client coordinates
            // before being compared against the panels' bounds.
            Point mouse = Main.PointToClient(new Point(e.X, e.Y));

            // File drops get Copy before any core handling, so a payload that carries both formats
            // is treated as a file.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
                return;
            }

            // For a core, the right-panel test only manages the frame and sets Link or None; the
            // left and under panel tests then override the effect with Move. A point on none of
            // the three panels leaves the effect unchanged here.
            if (e.Data.GetDataPresent(RootDrag.CoreWord))
            {
                //-フレームの表示判定-
                if (CheckOnPanel(DataL.RightP, mouse))
                {
                    //フレームが表示、linkの可能性。
                    FrameCheck(e, mouse.X, mouse.Y);
                }
                else
                {
                    //フレームを消す
                    FrameReset();
                }

                //-左サイドパネルの通常変形判定-
                if (CheckOnPanel(DataL.LeftP, mouse))
                {
                    e.Effect = DragDropEffects.Move;
                    return;
                }

                //-下サイドパネルの通常変形判定-
                if (CheckOnPanel(DataL.UnderP, mouse))
                {
                    e.Effect = DragDropEffects.Move;
                    return;
                }

            }
            else
            {
                //カーソルを変えたり色々する
                e.Effect = DragDropEffects.None;
                return;
            }
        }

        /// <summary>
        /// The bounds test uses strict comparisons, so a point exactly on a panel's edge counts as
        /// outside.
        /// </summary>
        bool CheckOnPanel(Control panel, Point m)
        {
            int x = m.X;
            int y = m.Y;

            //矩形内にあるか？
            if (panel.Left < x && x < panel.Right && panel.Top < y && y < panel.Bottom)
            {
                return true;
            }

            return false;
        }


        //フレームの枠の有無を検査
        void FrameCheck(DragEventArgs e, int mX, int mY)
        {
            //マウス座標をパネル基準へ
            mX -= DataL.RightP.Left;
            // Converts host coordinates to the right panel's own origin before the map is asked
            // for a cell.
            mY -= DataL.RightP.Top;

            //リンク不可な状態のデフォカラー
            bool l_ok = false;

            //枠が出せた時の必要ブロック数
            int len = GetCoreLen(e);

            // len is -1 when the data holds no core or its bank is missing; the frame is then left
            // as it was and the effect becomes None. For example, a bank with 3 items asks the map
            // for a 3-cell frame, and SetMPoint raises a 0 to 1.
            if (-1 < len)
            {
                if (Data.BrMap.SetMPoint(mX, mY,len))
                {
                    // Link is offered only when the cursor lands in the map's content grid, not in
                    // the top strip or outside the grid.
                    e.Effect = DragDropEffects.Link;
                    l_ok = true;
                }
            }

            //デフォルト等
            if (!l_ok)
            {
                e.Effect = DragDropEffects.None;
            }

            //書き直し
            Core.RightInval();
        }

        //フレームの座標を消す
        void FrameReset()
        {
            // Passes the origin with zero length; SetMPoint sets its pattern to None unless the
            // origin itself falls inside the content grid.
            Data.BrMap.SetMPoint(0, 0,0);
        }

        /// <summary>
        /// Returns the item count of the dragged core's bank, used as the frame width in cells.
        /// </summary>
        int GetCoreLen(DragEventArgs e)
        {
            HeadCore head = RootDrag.CatchCore(e.Data);

            if (head == null)
            {
                return -1;
            }

            IceDatas.IceBank bank = head.GetBank();

            if (bank == null)
            {
                return -1;
            }

            return bank.Datas.Count;
        }

        internal void DropCheck(DragEventArgs e)
        {
            Point mouse = Main.PointToClient(new Point(e.X, e.Y));

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                FileDrop(e);
                return;
            }

            if (e.Data.GetDataPresent(RootDrag.CoreWord))
            {
                //ドラッグデータから内包コアを取り出す
                HeadCore core = RootDrag.CatchCore(e.Data);

                // A core-format payload that yields no core is ignored without clearing the frame
                // or redrawing.
                if (core == null)
                {
                    return;
                }

                // The left panel wins when the point lies in both. A right-panel drop creates a
                // line only when the last DragOver left a content frame, and it uses that frame's
                // cell rather than the drop point.
                if (CheckOnPanel(DataL.LeftP, mouse))
                {
                    Creater.LHeadFormCore(core);
                }
                else if (CheckOnPanel(DataL.RightP, mouse))
                {
                    //カーソル位置指定ができているか
                    if (Data.BrMap.TryMContPoint(out var p))
                    {
                        Creater.DropLineCreate(core, p.X, p.Y);
                    }
                }

                //フレームを消す
                FrameReset();

                Core.RightInval();
            }
        }

        void FileDrop(DragEventArgs e)
        {
            //コントロールにファイルが落とされた時の処理
            //先頭のファイルのみ読み込む
            string[] fileName = (string[])e.Data.GetData(DataFormats.FileDrop, false);

            // Only the first path is loaded because the loop exits after one pass; an empty array
            // loads nothing.
            for (int i = 0; i < fileName.Length; i++)
            {
                string path = fileName[i];
                Core.FileLoad(path);
                break;
            }
        }

        #endregion
    };
}

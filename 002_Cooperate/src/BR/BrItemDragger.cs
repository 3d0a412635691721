/*
 * Moves an existing line on the right panel by a two-stage mouse drag, hooked onto whichever
 * control received the press. Stage one records the press and waits until the cursor moves more
 * than 10 pixels. Stage two marks the line as moving, keeps the map's moving frame under the
 * cursor shifted by the point where the line was grabbed, and on release hands the frame's cell to
 * the mover. The fields are the only record of progress, so a new drag is refused until both
 * stages have cleared them. SetMover must be called before a drag can finish.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Cooperate.BR
{
    class BrItemDragger
    {
        BrCore Core;
        BrData Data;
        BrItemMover Mover;

        /// <summary>
        /// memoLine and memoMouse belong to stage one; DragLine, memoIndex, difIndex and memoLen
        /// belong to stage two.
        /// </summary>
        CubeLinerBR memoLine;
        Point memoMouse;

        CubeLinerBR DragLine;
        Point memoIndex;
        Point difIndex;
        int memoLen;

        internal BrItemDragger(BrCore core, BrData data)
        {
            Core = core;
            Data = data;
        }

        internal void SetMover(BrItemMover m)
        {
            Mover = m;
        }

        #region リンク可否検査モード

        //第一段階となるWユーザーコントロールの処理条件
        internal void MouseDownStart(Control c, Point mouse, CubeLinerBR ln)
        {
            if (c == null)
            {
                throw new Exception();
            }

            if (ln == null)
            {
                throw new Exception();
            }

            // Refuses to start while any stage field is still set, and reports the refusal through
            // Core.State instead of hooking a second set of handlers.
            if (IsAllGreen())
            {
                PreStart(c, mouse, ln);
            }
            else
            {
                Core.State("アイテムドラッグ開始に失敗");
            }
        }

        bool IsAllGreen()
        {
            if (memoLine != null)
            {
                return false;
            }
            if (DragLine != null)
            {
                return false;
            }
            if (!memoMouse.IsEmpty)
            {
                return false;
            }
            if (!memoIndex.IsEmpty)
            {
                return false;
            }
            if (!difIndex.IsEmpty)
            {
                return false;
            }

            return true;
        }

        void PreStart(Control c, Point mouse, CubeLinerBR ele)
        {
            memoLine = ele;
            memoMouse = mouse;

            c.MouseMove += First_MouseMove;
            c.MouseUp += First_MouseUp;
        }

        void PreEnd(Control c)
        {
            memoLine = null;
            memoMouse = Point.Empty;

            c.MouseMove -= First_MouseMove;
            c.MouseUp -= First_MouseUp;
        }

        //パネル内でマウスが離されたら監視を終了
        private void First_MouseUp(object sender, MouseEventArgs e)
        {
            if (!CheckAndGetControl(sender, e, out Control c))
            {
                return;
            }

            // A release before the threshold ends stage one without moving anything.
            PreEnd(c);
        }

        //規定の距離以内であれば処理を終えない
        //規定の距離以上だったら、第2段階のドラッグへ移行
        private void First_MouseMove(object sender, MouseEventArgs e)
        {
            if (!CheckAndGetControl(sender, e, out Control c))
            {
                return;
            }

            //規定の作戦行動開始距離になったとき
            int r = 10;
            // For example, a press at (100,50) followed by a move to (111,52) gives an X change of
            // 11, which exceeds 10, so stage two starts.
            if (Math.Abs(e.X - memoMouse.X) > r || Math.Abs(e.Y - memoMouse.Y) > r)
            {
                //始点の座標からインデックス座標を取得
                if (Data.BrMap.TryContPoint(memoMouse.X, memoMouse.Y, out Point p))
                {
                    int ri = Data.RowAnswer.GetRouteIndex(p.Y);
                    Point ip = new Point(p.X, ri);

                    ModeStert(c, ip, memoLine);
                }
                // Stage one is unhooked either way, so a press outside the content grid simply
                // ends the gesture.
                PreEnd(c);
            }
        }

        #endregion

        #region リンクを固定してインデックス検査

        //第2段階で行われるドラック処理
        private void Second_MouseUp(object sender, MouseEventArgs e)
        {
            if (!CheckAndGetControl(sender, e, out Control c))
            {
                return;
            }

            //マウスの位置が枠内にあるとき
            if (Data.BrMap.TryMContPoint(out Point p))
            {
                // A release outside the grid, where no moving frame is set, leaves the line where
                // it was.
                Mover.DropItemMove(DragLine, p.X, p.Y);
            }

            ModeEnd(c);
        }

        //第2段階で行われるドラック処理
        private void Second_MouseMove(object sender, MouseEventArgs e)
        {
            if (!CheckAndGetControl(sender, e, out Control c))
            {
                return;
            }

            // The hovered cell minus the grab offset gives the frame origin. For example, a line
            // starting at column 2 and grabbed at column 4 has an offset of 2, so hovering column
            // 6 puts the frame at column 4. Moves outside the grid keep the last frame.
            if (Data.BrMap.TryContPoint(e.X, e.Y, out Point p))
            {
                int dx = p.X - difIndex.X;
                int dy = p.Y - difIndex.Y;

                Data.BrMap.SetDirectM(dx, dy, memoLen);

                Core.RightInval();
            }
        }

        //ラインと始点を記録しつつ
        void ModeStert(Control c, Point indexP, CubeLinerBR ele)
        {
            DragLine = ele;
            DragLine.Moving = true;

            // The frame length is the total block count including ghosts, fixed for the whole
            // drag.
            memoLen = Data.Analyzer.TotalBlockWithGhost(DragLine);
            memoIndex = indexP;
            difIndex = new Point(indexP.X - ele.PointX, indexP.Y - ele.PointY);

            c.MouseMove += Second_MouseMove;
            c.MouseUp += Second_MouseUp;
        }
        void ModeEnd(Control c)
        {
            // Clears the moving flag and the stage-two fields, removes the frame and redraws;
            // memoLen is left as is and is overwritten by the next ModeStert.
            DragLine.Moving = false;
            DragLine = null;
            memoIndex = Point.Empty;
            difIndex = Point.Empty;

            FrameReset();

            Core.RightInval();

            c.MouseMove -= Second_MouseMove;
            c.MouseUp -= Second_MouseUp;
        }

        void FrameReset()
        {
            Data.BrMap.SetMPoint(0, 0,0);
        }

        #endregion

        /// <summary>
        /// Throws if the sender is not a Control, and returns false for any button but the left, so
        /// right or middle releases end neither stage.
        /// </summary>
        bool CheckAndGetControl(object sender, MouseEventArgs e, out Control c)
        {
            c = sender as Control;
            if (c == null)
            {
                throw new Exception();
            }

            //左クリック以外では処理しない
            if (e.Button != MouseButtons.Left)
            {
                return false;
            }

            return true;
        }

        //ドラッグ中のラインの長さ
        int GetLineLen()
        {
            return DragLine.CubesOrGhost().Count;
        }

    }
}

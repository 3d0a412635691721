/*
 * Starts a drag of a header's core from the left panel. A left press on a header in Data.HeadsL
 * records the press point and the core, then hooks move and release handlers on that control.
 * Moving more than 10 pixels on either axis unhooks them and begins a RootDrag that carries the
 * core; releasing first only unhooks them. Progress is reported through Core.State. An empty Memo
 * is what marks that no gesture is pending.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Cooperate.MyRoot;

namespace Cooperate.BR
{
    class BrLeftClicker
    {
        BrCore Core;
        BrData Data;
        BrDataLocal DataL;

        //--------------------------

        Point Memo;
        HeadCore Element;

        internal BrLeftClicker(BrCore core, BrData data, BrDataLocal dataL)
        {
            Core = core;
            Data = data;
            DataL = dataL;

            //左サイドのパネル
            DataL.Left.MouseDown += Left_MouseDown;
        }

        //パネル内でマウスが押されたらドラッグ監視を開始
        private void Left_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (!(sender is Control c))
            {
                throw new Exception();
            }

            //ドラッグ前でなければ初め
            if (Memo.IsEmpty)
            {
                //画像が属しているベースレーンを抽出
                RootHeader header = PickHead(e.Location);

                //BankSelctorのドラッグならば
                if (header == null)
                {
                    return;
                }

                HeadCore head = header.ThisCore;
                if (head == null)
                {
                    throw new Exception();
                }

                PreStart(c, e.Location, head);
                Core.State("開始");
            }
        }

        //パネル内でマウスが離されたらドラッグ監視を終了
        private void Left_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (!(sender is Control c))
            {
                throw new Exception();
            }

            PreEnd(c);
            Core.State("終了");
        }

        //規定の距離以内であれば処理を終えない
        //規定の距離以上だったら、初めの画像を移動しながらeleに合流
        private void Left_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (!(sender is Control c))
            {
                throw new Exception();
            }

            int r = 10;

            if (Math.Abs(e.X - Memo.X) > r || Math.Abs(e.Y - Memo.Y) > r)
            {
                // The core is read before PreEnd clears Element, and the drag then starts from the
                // same control that took the press.
                HeadCore head = Element;
                PreEnd(c);
                Core.State("ドラッグ");

                if (head == null)
                {
                    return;
                }

                RootDrag.StartCore(c, head);
            }
            else
            {
                // Below the threshold, the current point is shown as status text.
                Core.State(e.Location.ToString());
            }
        }

        void PreStart(Control c, Point mouse, HeadCore ele)
        {
            Element = ele;
            Memo = mouse;

            c.MouseMove += Left_MouseMove;
            c.MouseUp += Left_MouseUp;
        }

        void PreEnd(Control c)
        {
            Element = null;
            Memo = Point.Empty;

            c.MouseMove -= Left_MouseMove;
            c.MouseUp -= Left_MouseUp;
        }

        //headから探しあてる
        RootHeader PickHead(Point m)
        {
            // Returns the first header whose Rect holds the point, in HeadsL order.
            foreach (RootHeader h in Data.HeadsL)
            {
                if (CheckOn(h, m))
                {
                    return h;
                }
            }

            return null;
        }

        /// <summary>
        /// Uses strict comparisons, so a point on the border of R.Rect counts as outside. For
        /// example, Rect (10,10,20,20) accepts (11,11) but not (10,15) or (30,15).
        /// </summary>
        internal static bool CheckOn(RootRecterV R, Point m)
        {
            int x = m.X;
            int y = m.Y;

            Rectangle rArea = R.Rect;

            //矩形内にあるか？
            if (rArea.Left < x && x < rArea.Right && rArea.Top < y && y < rArea.Bottom)
            {
                return true;
            }

            return false;
        }
    }
}

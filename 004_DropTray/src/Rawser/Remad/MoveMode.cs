/*
 * Drives mouse dragging in the Freezer view through static state kept across calls. On mouse down
 * CheckMovingAction picks the item: a hit in MoveRects[1] arms a length drag on a CubePrime, and a
 * hit on a JointRaw's MoveRect arms a move and records the offset between that item and the mouse.
 * Dragging applies each frame change since the last MemoPoint and then advances MemoPoint. DragEnd
 * decides whether a moved item changes rows and then clears the item. MoveDoubleClick changes a
 * length in one step, using the same two rectangles.
 */
using System;
using System.Drawing;
using System.Linq;
using DropTray.Act;
using DropTray.Freeze;
using DropTray.Raws;
using DropTray.Raws.Joint;
using DropTray.Raws.Test;

namespace DropTray.Rawser.Remad
{
    /// <summary>
    /// Row情報を保持した前提だが
    /// 旧方法では保持していない。分離が難しくなる。
    /// 
    /// Freezer のMemoPointは随時更新の判定式で動いているので
    /// そこだけ変わってしまうという根幹が違ってきている。
    /// FrClickerにかかわるすべてのメソッドにRow計算を加わるという
    /// あまりに古い更新しない前提では限界。
    /// </summary>
    static class MoveMode
    {
        /// <summary>
        /// マウスイベントを採取する範囲配列
        /// </summary>
        public static Rectangle[] MoveRects = new Rectangle[2];
        //Rawで表される状態だが行選択ではないのでXY探し出している。
        public static JointRaw MoveItem
        {
            // MoveItem and LenItem share mItem, and each getter returns null when the stored raw
            // is not of its type.
            get => mItem as JointRaw;
            set => mItem = value;
        }
        public static CubePrime LenItem
        {
            get => mItem as CubePrime;
            set => mItem = value;
        }
        private static RawBar mItem = null;
        /// <summary>
        /// This is the item's row when the drag began; _MoveDrop compares the drop row with it.
        /// </summary>
        public static int MemoRow = 0;
        private static Point difPoint = Point.Empty;
        public static MapPoint GetMovingPoint(MapPoint res)
        {
            //つかんだ移動物体の位置から算出して作成
            //つかんだことで編集首部を壊しているのでプロットRawが対象になって対象外にならないか
            //プロットからRawの行を割り出して適当に当てはめているだけ
            res.Frame = res.Frame + difPoint.X;
            // Example: an item at frame 10 row 2 grabbed at frame 13 row 2 gives difPoint (-3, 0);
            // a drop with the mouse at frame 15 row 4 then yields frame 12 row 4.
            res.Row = res.Row + difPoint.Y;
            return res;
        }

        /// <summary>
        /// Hit判定とDraggingセットをする
        /// </summary>
        /// <param name="mouse"></param>
        /// <returns></returns>
        public static bool CheckMovingAction(Freezer fr, Point mouse)
        {
            // A hit in either rectangle ends the search with true, but only MoveRects[1] arms a
            // drag, and only when the raw under the point is a CubePrime, so a MoveRects[0] hit
            // leaves ClickMode as it was.
            if (MoveRects[1].Contains(mouse) || MoveRects[0].Contains(mouse))
            {
                //Lenの変更判定ではRowは関係ないのでマウス位置が当たり判定で済む
                if (MoveRects[1].Contains(mouse))
                {
                    //フレームポイントを取得すれば移動処理を準備できる
                    fr.MemoPoint = FrClicker.GetFramePoint(fr, mouse);
                    //Rectを内包してOperateRawを設定、dragが行われたら操作する
                    if (fr.Raw.GetOperateRaw(fr.MemoPoint) is CubePrime cb)
                    {
                        LenItem = cb;
                        Freezer.ClickMode = CMode.LenChangeDrag;
                    }
                }
                //移動判定
                return true; //モード終わり
            }

            // Otherwise the first JointRaw among all raws whose MoveRect holds the mouse becomes
            // the move target.
            var list = fr.Raw.GetRaws(RawsMode.All).Where((RawBar rw) => rw is JointRaw)
                                     .Select((RawBar rw) => (JointRaw)rw);
            foreach (var item in list)
            {
                if (_IsMovingCatch(item, mouse))
                {
                    _MovingSet(fr, item, mouse);
                    Freezer.ClickMode = CMode.Moving;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 自身の移動範囲と mouseからRowをかんがえて移動するかしないかを判定する
        /// </summary>
        /// <param name="rw"></param>
        /// <param name="mouse"></param>
        /// <returns></returns>
        public static bool _IsMovingCatch(JointRaw rw, Point mouse)
        {
            // An empty MoveRect never catches the mouse.
            if (rw.MoveRect.IsEmpty) return false;
            if (rw.MoveRect.Contains(mouse)) return true;
            return false;
        }

        /// <summary>
        /// 引数マウスのあるところにItemとして選出して
        /// RowとFrame両方の位置移動を有効にするため
        /// フレームとXとfr.Rawから探究してrwの起点とマウスの位置の編差を作成する
        /// 差を知るメソッド
        /// あとはフレームRow比較して1.0.0.0.0.0.0F _MoveDropのなかで利用。
        /// 1.0でフレームがまだ動いていないつまりドロップしていない
        /// </summary>
        /// <param name="fr"></param>
        /// <param name="rw"></param>
        /// <param name="mouse"></param>
        public static void _MovingSet(Freezer fr, JointRaw rw, Point mouse)
        {
            MoveItem = rw; //ここで設定
            // Both coordinates come from the item's route in the top tray, so fr.Raw has to be a
            // MainTray here.
            int frs = (fr.Raw as MainTray).GetRouteXY(rw, Para.X);
            int row = (fr.Raw as MainTray).GetRouteXY(rw, Para.Y);
            var tor = FrClicker.GetFramePoint(fr, mouse);
            fr.MemoPoint = tor;
            difPoint.X = frs - tor.Frame;
            difPoint.Y = row - tor.Row;
            MemoRow = row; //このrow情報は最初の状態をカバーしている。
            IceForm.State.Text = "ItemDrag";
        }
        //1.0.0.0.0.0.0F
        /// <summary>
        /// Xの変更もしくはラットの移動が見つかった場合に呼ばれる。
        /// </summary>
        public static void Dragging(Freezer fr, CMode mode)
        {
            // Nothing happens without content or before the mouse reaches a new map point; if the
            // mode has no item, the click mode drops back to None.
            if (!fr.IsContentOn) return;
            if (fr.OnPoint == fr.MemoPoint) return;
            RawBar target = null;
            if (mode == CMode.LenChangeDrag) 
                target = LenItem;
            else if (mode == CMode.Moving)
                target = MoveItem;
            if (target == null)
            {
                Freezer.ClickMode = CMode.None;
                return;
            }
            MapPoint prs = fr.OnPoint;
            MapPoint izen = fr.MemoPoint;
            // Example: MemoPoint at frame 5 and OnPoint at frame 8 give +3, and because MemoPoint
            // then moves to OnPoint, the next call adds only the further change.
            int addframe = prs.Frame - izen.Frame;
            //移動処理の命令
            if (mode == CMode.LenChangeDrag)
            {
                ActRigger.LenChange(target, addframe);
            }
            else if(mode == CMode.Moving)
            {
                IceAction.PreFrame(target, addframe, false);
            }
            //Raw操作を有効化して移動前針穴をかすでに変更
            //8/9で非dragging時に列で指定した行頭の端のFrameのRawに移しているため
            //開始位置を替えてレンジ内でのドラッグ発車に対応させた。
            //簡単なようで根本的な話になっている。
            fr.MemoPoint = fr.OnPoint;
        }
        /// <summary>
        /// Clearing mItem clears both MoveItem and LenItem; a length drag has no drop step of its
        /// own.
        /// </summary>
        public static void DragEnd(Freezer fr)
        {
            //Dragを離した時の判定も新しい構造内ではirregularに影響する。
            //Dragをしなくても図Mouseオフでの判定も移動の行い方も
            //構造上Raw判定がα版では別立てして
            if (MoveItem != null) _MoveDrop(fr, MoveItem);
            //別判定は無しで大丈夫
            mItem = null;
        }
        /// <summary>
        /// 移動列位置を見やすい行に諮っておいて
        /// Dragging のドラッグ中での最初にかかわらず現行行つまり要求行。
        /// から現在のMousePositionをつかって対象行を割り出す作業を行う。
        /// </summary>
        /// <param name="fr"></param>
        /// <param name="rw"></param>
        private static void _MoveDrop(Freezer fr, JointRaw rw)
        {
            if (!fr.IsContentOn) return;
            MapPoint res = GetMovingPoint(fr.MemoPoint);
            // MemoPoint is the last point Dragging handled, shifted by the grab offset. On the
            // same row only a FreeLine parent gets its _DubblingCheck. A changed row moves the
            // item into the joint found for that row, but only when the top raw is a MainTray.
            int row = res.Row;
            //変更があった場合行を変えてメモ行は現在行=行不変に変更していることがあるから必要
            if (MemoRow == row)
            {
                if (rw.Parent is FreeLine fl)
                {
                    fl._DubblingCheck();
                    return;
                }
            }
            else if (fr.Raw is MainTray tn) MoveDrop_Row(rw, row, tn);
        }
        /// <summary>
        /// Double クリック
        /// </summary>
        /// <param name="fr"></param>
        /// <param name="mouse"></param>
        public static void MoveDoubleClick(Freezer fr, Point mouse)
        {
            // MoveRects[1] passes true and MoveRects[0] passes false to ActRigger.LenChange, and
            // only a CubePrime under the mouse is changed.
            System.Action<RawBar> act = null;
            if (MoveRects[1].Contains(mouse))
            {
                act = rw => ActRigger.LenChange(rw, true);
            }
            else if (MoveRects[0].Contains(mouse))
            {
                act = rw => ActRigger.LenChange(rw, false);
            }
            if (act != null) 
            {
                var zako = fr.GetOperate(Para.MouseOn);
                if (zako != null)
                {
                    if (zako is CubePrime) act(zako);
                }
            }
        }
        static void MoveDrop_Row(JointRaw target,int row, MainTray top)
        {
            // The current parent must be a joint; it goes to IceAction.MoveRaw as the source.
            if (!(target.Parent is JointPrime tr)) throw new Exception();
            IceAction.MoveRaw(GetAcceptTray(top, row, out int ind), ind, target,tr);
        }
        //行を省いて自身が表示する子ジョイントから行指定して
        static JointPrime GetAcceptTray(TrayPrime tr,int row,out int insert)
        {
            var tor = tr.GetRaws(RawsMode.Joint);
            // Walks down from the top tray. A hit on an open TrayPrime recurses with the row hitR
            // returned for it, a hit on a FreeLine inserts at hitR inside that line, and any other
            // hit inserts at the hit index in the current tray. A result of -1 inserts first and
            // any lower result inserts at the end.
            int hit = Rawser.Analyze.RawSrch.Row(tor, row, false, out int hitR);
            //指定行が含まれ区間が見つかったから
            if (hit > -1)
            {
                if (tor[hit] is TrayPrime tt && tt.Open)
                    return GetAcceptTray(tt, hitR, out insert);
                if (tor[hit] is FreeLine tl)
                {
                    insert = hitR;
                    return tl;
                }
                //列のみが見つかったので終わりにして
                insert = hit;
            }
            else if (hit == -1) insert = 0;
            else insert = tor.Count;
            return tr;
        }
    }
}

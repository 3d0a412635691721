/*
 * Coordinates the bank view. It creates one of each helper (creator, mover, main and sub
 * layouters, painter, three clickers, drop catcher, item dragger, cube selecter and collecter)
 * over the shared BrData and BrDataLocal. It then links the helpers that call one another and
 * hooks the resize and paint events. The reload methods run the layouts in a fixed order and then
 * ask for a repaint. FileLoad turns a path into a bank and passes it to the creator.
 */
using WinForms = System.Windows.Forms;

namespace Cooperate.BR {
	class BrCore {
		//部品
		private BankRecomControl Main;
		private BrData      Data;
		private BrDataLocal DataL;
		//機能
		/// <summary>
		/// データ生成
		/// </summary>
		private BrCreater            myCreate;
		/// <summary>
		/// 並びを動かす
		/// </summary>
		private BrItemMover          myMover;
		/// <summary>
		/// 特に際立ったData.Routeのレイアウト計算
		/// </summary>
		private BrMainLayouter       myLayout;
		/// <summary>
		/// メインレイアウト以外のレイアウト計算
		/// </summary>
		private BrSubLayouter     mySubLayout;
		/// <summary>
		/// 描画
		/// </summary>
		private BrPainter            myPaint;
		/// <summary>
		/// 右側クリック
		/// </summary>
		private BrMainClicker       myClick;
		/// <summary>
		/// 左側クリック
		/// </summary>
		private BrLeftClicker   myLeftClick;
		/// <summary>
		/// 操作・データへのクリック
		/// </summary>
		private BrControlClicker myMenuClick;
		/// <summary>
		/// 右側でのドロップ
		/// </summary>
		private BrDragCatcher        myDrager;
		private BrItemDragger      myItemDrag;
		private BrCubeSelecter    myCubeSelect;
		/// <summary>
		/// プレビューで使う定規を決める
		/// </summary>
		private BrDtCollecter      myDtCollect;
		internal BrCore(BankRecomControl prnt, BrData data,
			BrDataLocal dataL) {
			Main    = prnt;
			Data    = data;
			DataL   = dataL;
			// Initialized_Interact passes the helpers that Initialized_Base creates, so the two
			// must run in this order; Events runs last, once myPaint exists.
			Initialized_Base();
			Initialized_Interact();
			Initialized_Events();
		}
		private void Initialized_Base() {
			myCreate     = new BrCreater        (this, Data);
			myMover      = new BrItemMover      (this, Data);
			myLayout     = new BrMainLayouter   (Data, DataL);
			mySubLayout  = new BrSubLayouter    (Data, DataL);
			myPaint      = new BrPainter        (Data, DataL);
			myClick      = new BrMainClicker    (this, Data, DataL);
			myLeftClick  = new BrLeftClicker    (this, Data, DataL);
			myMenuClick  = new BrControlClicker (this, Data);
			myDrager     = new BrDragCatcher    (Main, this, Data, DataL);
			myItemDrag   = new BrItemDragger    (this, Data);
			myCubeSelect = new BrCubeSelecter   (Data);
			myDtCollect  = new BrDtCollecter    (Data);
		}
		private void Initialized_Interact() {
			// Links the helpers to one another: the collecter feeds the sub view, the mover and
			// the drop catcher share the creator, and the main clicker gets the item dragger and
			// the cube selecter.
			DataL.  MyView.   SetData    (myDtCollect);
			myDrager.SetCreater(myCreate);
			myClick. SetItemDrager(myItemDrag);
			myItemDrag.        SetMover  (myMover);
			myMover.           SetCreater(myCreate);
			myClick. SetControl   (myCubeSelect);
		}
		private void Initialized_Events() {
			// Every size change of the control triggers a full relayout and repaint.
			Main.SizeChanged += (s, e) => {
				AllReload();
			};
			DataL.Left .Paint += myPaint.LeftPaint;
			DataL.Right.Paint += myPaint.RightPaint;
		}
		/// <summary>
		/// すべてを再レイアウト
		/// </summary>
		internal void AllReload() {
			// The left and top sub layouts run before the cross layout, and the under layout runs
			// after it. Main.Refresh then redraws the whole control at once, and the left dock is
			// also marked for repaint.
			mySubLayout.LayoutLeft ();
			mySubLayout.LayoutTop  ();
			myLayout   .LayoutCross();
			mySubLayout.LayoutUnder();
			Main.Refresh();
			DataL.Left.Invalidate();
		}
		/// <summary>
		/// 右側を再レイアウト
		/// </summary>
		internal void RightReload() {
			// Repeats only the top-then-cross part of AllReload; the left and under layouts keep
			// their last result, and only the right dock is repainted.
			mySubLayout.LayoutTop();
			myLayout   .LayoutCross();
			DataL.Right.Invalidate();
		}
		/// <summary>
		/// 右側の再描画
		/// </summary>
		internal void RightInval() {
			// Repaints the right dock without any layout, for changes that do not move anything.
			DataL.Right.Invalidate();
		}
		internal void ViewInval() {
			// Refresh repaints the sub view at once rather than waiting for a later paint.
			DataL.MyView.Refresh();
		}
		/// <summary>
		/// リソースだったり、BANKN!!
		/// </summary>
		internal void FileLoad(string path) {
			// If no bank comes back, the status shows a failure message and nothing is added.
			// Otherwise the status shows the path and the creator builds headers from the bank.
			var bank =
				MyRoot.RootLoadP.CreateBank(path);
			if (bank == null) {
				Main.State("読み込めませんでした");
				return;
			}
			Main.State(path);
			myCreate.LHeadFromBank(bank);
		}
		internal void State(string st) {
			Main.State(st);
		}
	}
}

/*
 * Lets a HeadCore be dragged between controls, builds new header and liner objects around the bank
 * a dropped core holds, and defines the two state holders the bank view shares. RootDrag puts a
 * HeadCore into a DataObject under a string key, and a drop target reads it back with the same
 * key. CoreFactory takes the bank out of such a core and wraps it step by step: a BankHeadCore,
 * then a HeadRecter, then a liner. BrDataLocal keeps the fixed sizes, dock targets, panels, status
 * label and sub view of the layout. BrData keeps the headers, placed liners, routes, analysis and
 * selection helpers, and the buttons.
 */
using System;
using System.Collections.Generic;
using WinForms = System.Windows.Forms;

namespace Cooperate.BR {
	/// <summary>
	/// ファイルのドラッグアンドドロップ
	/// </summary>
	static class RootDrag {
		/// <summary>
		/// DoDragDrop returns only when the drag ends, and allowing copy, move and link lets the
		/// drop target choose the effect.
		/// </summary>
		internal static void StartCore
		 (WinForms.Control c, MyRoot.HeadCore hc) {
			WinForms.DataObject d = new WinForms.DataObject
				(CoreWord, hc);
			c.DoDragDrop
				(d,
				 WinForms.DragDropEffects.Copy |
				 WinForms.DragDropEffects.Move |
				 WinForms.DragDropEffects.Link);
		}
		/// <summary>
		/// Returns null both when the data has nothing under CoreWord and when the stored object is
		/// not a HeadCore, because of the "as" cast.
		/// </summary>
		internal static MyRoot.HeadCore CatchCore
		 (WinForms.IDataObject data) {
			return data.GetData(CoreWord) as MyRoot.HeadCore;
		}
		/// <summary>
		/// StartCore and CatchCore both use this key, so CatchCore finds the core only when it was
		/// stored under the same string.
		/// </summary>
		internal static string CoreWord {
			get {return "IceBlock";}
		}
		internal static int DifInt {
			get {return 8;}
		}
	}
	/// <summary>
	/// さまざまのコアを作る
	/// </summary>
	static class CoreFactory {
		/// <summary>
		/// Throws a plain Exception when the core is null or holds no bank, so every factory method
		/// below fails the same way instead of building an empty wrapper.
		/// </summary>
		static IceDatas.IceBank GetInBank(MyRoot.HeadCore core) {
			if (core == null) {throw new Exception();}
			IceDatas.IceBank ib = core.GetBank();
			if (ib == null  ) {throw new Exception();}
			return ib;
		}
		/// <summary>
		/// Only the bank passes to the new core through SetBank; the source core itself is not
		/// attached to the result.
		/// </summary>
		internal static MyRoot.HeadCore CopyBankCore
		 (MyRoot.HeadCore core) {
			var ib = GetInBank(core);
			MyRoot.BankHeadCore hc = new MyRoot.BankHeadCore();
			hc.SetBank(ib);
			return      hc;
		}
		internal static MyRoot.HeadRecter ToHeadRect
		 (MyRoot.HeadCore core) {
			var hc = CopyBankCore(core);
			return new MyRoot.HeadRecter() {
				ThisCore    = hc
			};
		}
		/// <summary>
		/// ToCubeLine and ToCubeLineP build the same chain; ToCubeLineP returns a CubeLinerBR,
		/// whose CubeCreate adds BrCubeRecter cubes.
		/// </summary>
		internal static MyRoot.CubeLiner ToCubeLine
		 (MyRoot.HeadCore core) {
			var hr = ToHeadRect(core);
			return new MyRoot.CubeLiner() {Head = hr};
		}
		internal static CubeLinerBR ToCubeLineP
		 (MyRoot.HeadCore core) {
			var hr = ToHeadRect(core);
			return new CubeLinerBR() {Head = hr};
		}
	}
	/// <summary>
	/// UIコントロールの配置
	/// </summary>
	class BrDataLocal {
		internal readonly int TopHeight        = 30;
		internal readonly int TopCubesHeight   = 28;
		internal readonly int TopUnderSpace    =  8;
		/// <summary>
		/// BankRecomControl binds each DockOn to its panel with DockSet and parents the buttons to
		/// these docks.
		/// </summary>
		internal DockOn Left  = new DockOn();
		internal DockOn Right = new DockOn();
		internal DockOn Under = new DockOn();
		internal WinForms.Panel LeftP  = new WinForms.Panel();
		internal WinForms.Panel RightP = new WinForms.Panel();
		internal WinForms.Panel UnderP = new WinForms.Panel();
		internal WinForms.Label StateLabel = new WinForms.Label();
		internal BrSubView MyView = new BrSubView();
	}
	/// <summary>
	/// データを持つクラス
	/// </summary>
	class BrData {
		/// <summary>
		/// Headerのリスト
		/// </summary>
		internal bool HeadView = false;
		internal List<MyRoot.RootHeader> HeadsL = 
			new List<MyRoot.RootHeader>();
		/// <summary>
		/// 一番上の列
		/// </summary>
		internal BrTopLine TopLine = new BrTopLine();
		/// <summary>
		/// 配置済みのLinerのリスト
		/// </summary>
		internal List<MyRoot.RootLiner> LinesR = new
			List<MyRoot.RootLiner>();
		/// <summary>
		/// 空ルート数
		/// </summary>
		internal List<EmptyRoute> Routes = new List<EmptyRoute>();
		/// <summary>
		/// Cubeテキストマップ
		/// </summary>
		internal BrMaper BrMap = new BrMaper();
		/// <summary>
		/// 解析結果データ
		/// </summary>
		internal BrRowAnswer RowAnswer = new BrRowAnswer();
		/// <summary>
		/// BankRecomControl puts CbPramai and CbHead on the right dock and CbSize and CbDelete on
		/// the under dock.
		/// </summary>
		internal BrSelectData SlctData = new BrSelectData();
		internal BrLineAnalyzer Analyzer = new BrLineAnalyzer();
		internal MyRoot.RecterButton RbTes1 = new MyRoot.RecterButton("t1");
		internal MyRoot.RecterButton RbTes2 = new MyRoot.RecterButton("t2");
		internal MyRoot.RecterButton RbTes3 = new MyRoot.RecterButton("t3");
		internal PramaiC          CbPramai  = new PramaiC();
		internal MyRoot.SwitchRectC CbHead    = new MyRoot.SwitchRectC(
			"Head", false);
		internal MyRoot.PushRectC CbDelete    = new MyRoot.PushRectC(
			"Delete"
			);
		internal MyRoot.PushRectC CbSize      = new MyRoot.PushRectC(
			"ww x hh"
			);
	}
}

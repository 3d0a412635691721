/*
 * A 640 by 480 user control that lays out a status label along the bottom, an under panel above
 * the label, and left and right panels that fill the rest. All behaviour goes through a BrCore
 * that shares this control's BrData and BrDataLocal. The constructor creates the core before any
 * panel is placed, then sets up the label and buttons, then the panels, then loads sample data and
 * runs a full relayout.
 */
using System.Drawing;
using WinForms = System.Windows.Forms;

namespace Cooperate.BR {
	class BankRecomControl : WinForms.UserControl {
		/// <summary>
		/// ドロップされたファイルの読み込みなと処理
		/// </summary>
		BrCore Core;
		/// <summary>
		/// BrCore.State and BrCore.FileLoad both report through this label.
		/// </summary>
		internal void State(string st) {
			DataL.StateLabel.Text = st;
		}
		/// <summary>
		/// データを持つやつ
		/// </summary>
		BrData Data = new BrData();
		/// <summary>
		/// データを持つやつ
		/// </summary>
		BrDataLocal DataL = new BrDataLocal();
		internal BankRecomControl()
		{
			this.Size   = new Size(640, 480);
			this.Text   = "セット組み合わせウィンドウ";
			// BrCore subscribes to SizeChanged and to the Paint events of the DockOn fields here.
			// The DockOn fields already exist as field initializers, but they get their panels
			// only later, in Initialized_Panel.
			Core = new BrCore(this, Data, DataL);
			Initialized_State();
			Initialized_Panel();
			Initialized_View();
			FirstAction();
		}
		/// <summary>
		/// The buttons are parented to DockOn objects that Initialized_Panel only then binds to
		/// panels. With the control's Top at 0 and a height of 480, the label goes to 480 - 18 =
		/// 462.
		/// </summary>
		private void Initialized_State() {
			var S = DataL.StateLabel;
			S.Parent = this;
			S.Text   = "ステータス";
			S.Width  = this.Width;
			S.Height = 18;
			S.Top    = this.Bottom - S.Height;
			var anc  = WinForms.AnchorStyles.Bottom |
					   WinForms.AnchorStyles.Left   |
					   WinForms.AnchorStyles.Right;
			S.Anchor = anc;
			Data.CbPramai.Parent = DataL.Right;
			Data.CbHead  .Parent = DataL.Right;
			Data.CbSize  .Parent = DataL.Under;
			Data.CbSize  .Width  = 80;
			Data.CbDelete.Parent = DataL.Under;
			Data.CbDelete.Width  = 60;
			DataL.MyView.Parent = DataL.Under;
		}
		/// <summary>
		/// Each panel is placed from the one before it, so the order matters. The under panel sits
		/// directly above the label at 462 - 100 = 362. The left panel is 100 by 362 at the origin.
		/// The right panel starts at LeftP.Right = 100 and is 540 wide.
		/// </summary>
		private void Initialized_Panel() {
			var S = DataL.StateLabel;
			var U = DataL.UnderP;
			U.Parent         = this;
			U.BorderStyle    = WinForms.BorderStyle.FixedSingle;
			U.Size           = new Size(this.Width, 100);
			U.Top            = S.Top - U.Height;
			var ancU = WinForms.AnchorStyles.Bottom |
					   WinForms.AnchorStyles.Left   |
					   WinForms.AnchorStyles.Right  ;
			U.Anchor = ancU;
			
			var L = DataL.LeftP;
			L.Parent         = this;
			L.BorderStyle    = WinForms.BorderStyle.FixedSingle;
			L.Top            = 0;
			L.Left           = 0;
			L.Size           = new Size(100, DataL.UnderP.Top);
			var ancL = WinForms.AnchorStyles.Top    |
					   WinForms.AnchorStyles.Bottom |
					   WinForms.AnchorStyles.Left   ;
			L.Anchor = ancL;
			
			var R = DataL.RightP;
			R.Parent         = this;
			R.BorderStyle    = WinForms.BorderStyle.FixedSingle;
			R.Top            = 0;
			R.Left           = DataL.LeftP.Right;
			R.Size           = new Size
				(this.Width - R.Left, DataL.UnderP.Top);
			var ancR = WinForms.AnchorStyles.Top  |
					   WinForms.AnchorStyles.Bottom |
					   WinForms.AnchorStyles.Left   |
					   WinForms.AnchorStyles.Right  ;
			R.Anchor = ancR;
			// Binding the docks comes last, after all three panels have their final size and
			// anchors.
			DataL.Left .DockSet(DataL.LeftP);
			DataL.Right.DockSet(DataL.RightP);
			DataL.Under.DockSet(DataL.UnderP);
		}
		private void Initialized_View() {
		}
		private void FirstAction() {
			// The sample loads fill Data first, so that AllReload computes its layouts from routes
			// and a top line that are already filled.
			this.Refresh();
			SampleLoad1();
			SampleLoadRoute();
			SampleLoadTop();
			Core.AllReload();
		}
		/// <summary>
		/// サンプルコードロード
		/// </summary>
		internal void SampleLoad1() {
		}
		internal void SampleLoad2() {
			// The first liner keeps the default point 0,0 and gets three cubes. The second sits at
			// 2,1 with three cubes. The third, at 0,1, has no cubes, so CubesOrGhost draws it as a
			// ghost slot.
			var c = new CubeLinerBR();
			c.CubeCreate();
			c.CubeCreate();
			c.CubeCreate();
			Data.LinesR.Add(c);
			var c2 = new CubeLinerBR();
			c2.SetPoint(2, 1);
			c2.CubeCreate();
			c2.CubeCreate();
			c2.CubeCreate();
			Data.LinesR.Add(c2);
			var c3 = new CubeLinerBR();
			c3.SetPoint(0, 1);
			Data.LinesR.Add(c3);
		}
		internal void SampleLoadTop() {
			// Gives the top line seven cubes.
			var c = Data.TopLine;
			c.CubeCreate();
			c.CubeCreate();
			c.CubeCreate();
			c.CubeCreate();
			c.CubeCreate();
			c.CubeCreate();
			c.CubeCreate();
		}
		internal void SampleLoadRoute() {
			// The second route is Open, so when it is painted it also draws a middle line.
			var r1 = new EmptyRoute();
			Data.Routes.Add(r1);
			var r2 = new EmptyRoute();
			r2.Open = true;
			Data.Routes.Add(r2);
		}
		internal void TestLoad() {
		}
	}
}

/*
 * Control that builds an SsCore around given or fresh data and prepares its sections; dragging
 * over it activates the parent.
 */
using System.Drawing;
using System.Windows.Forms;
using DalnoBex;

using Point = System.Drawing.Point;
using static System.Windows.Forms.MouseButtons;
using static System.Windows.Forms.Keys;
using Draw = DalnoBex.DrawTemp;

using BankLoad = ImageConvert.BankLoad.BankLoader;
using ImageCD;
using ImageConvert;
using IceDatas;

namespace Cooperate.SSR {
	public class SsControl : UserControl {

		public SsControl(SsData DD, Form f) {
			Size = new Size(740, 520);
			Text = "組み合わせウィンドウ";
			AllowDrop = true;
			DragEnter += (s_, e_) => Extend_Ciontrol.ParentActive(this);

			var core = new SsCore();
			// The data is replaced before CorePrepare hands Data to every section. Assigning it
			// later would leave the sections holding the default data.
			if(DD != null)
				core.Data = DD;
			core.Local.Panels.Mother = this;
			core.CorePrepare(this);
			SetFormEvent(f);
		}


		private void SetFormEvent(Form fm) {
		}
	}
}

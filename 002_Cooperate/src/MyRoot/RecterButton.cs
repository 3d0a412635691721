/*
 * Named rectangle drawn as its name inside a frame, dark while On and gray otherwise.
 */
using System.Drawing;

using Root = Cooperate.MyRoot.RootRecterV;
using static DalnoBex.DrawTool;
using System.Windows.Forms;
using IceDatas;
using DalnoBex;

namespace Cooperate.MyRoot {
	internal class RecterButton : RootRecterV {

		internal RecterButton(string name) {

			Name = name;
		}

		internal override void ContDraw_Core(Graphics g, DcOption dc, Rectangle rect) {
			var br = (On ? BlackBrush : LightGrayBrush);
			g.DrawString(Name, Font9, br, rect);

			var pn = (On ? DrawTool.Pen : PreGrayPen);
			g.DrawRectangle(pn, rect);
		}

		internal override void ContDraw_Bord(Graphics g, DcOption dc, Rectangle rect) {

		}

		private string Name;
		/// <summary>
		/// Starts true, so a new button draws in the dark style.
		/// </summary>
		internal bool On = true;
	}
}

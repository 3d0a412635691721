/*
 * Opens a small popup just below a rectangle on a control: a panel nested inside a second panel is
 * wrapped in a ToolStripControlHost and shown as the only item of a ToolStripDropDown.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DalnoBex
{
	class ControlHostRef
	{
		private void SourceView(Rectangle rect, Control ctrl)
		{
			Panel panelP = new Panel();
			Panel panelB = new Panel();

			panelP.Parent = panelB;

			ToolStripControlHost cmTsh = new ToolStripControlHost(panelB);
			//こっちはTsmを小さくするため
			cmTsh.Margin = Padding.Empty;
			//こっちはPanelを埋め込んだときに大きくならないように
			cmTsh.Padding = Padding.Empty;

			//このPaddingは、メニューがPanelをおきたい場所
			cmTsh.Padding = new Padding(2);

			cmTsh.BackColor = SystemColors.Control;
			ToolStripDropDown cmDd = new ToolStripDropDown();

			cmDd.Margin = Padding.Empty;
			cmDd.Padding = Padding.Empty;
			cmDd.Items.Add(cmTsh);
			cmDd.BackColor = Color.Blue;

			// The anchor is 5 pixels left of the rectangle and 3 below its bottom, in ctrl's
			// client coordinates. PointToScreen converts it because Show takes a screen point.
			Point p = new Point(rect.Left-5, rect.Bottom + 3);
			p = ctrl.PointToScreen(p);
			cmDd.Show(p);
		}
	}
}

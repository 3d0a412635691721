/*
 * Wraps a control in a ToolStripControlHost with no margin or padding and the system control
 * background, then makes that host the only item of a new ToolStripDropDown so the control pops up
 * like a menu. The panel route moves the control onto a new Panel and hosts the panel instead. The
 * colored overload pads the host by 2 pixels and paints the drop-down, so the color shows as a
 * frame. ShowTest and ShowTest1 pass the result and the sender to Extend_Cms.Show_ControlUnder.
 */
using System.Drawing;
using System.Windows.Forms;


namespace DalnoBex {
	public static class ControlHostFactory {
		public static void ShowTest(Control ctrl, Control sender) {
			Extend_Cms.Show_ControlUnder(SetNewDropDown(CreateHostOnPanel(ctrl), Color.Blue), sender);
		}

		public static void ShowTest1(Control ctrl, Control sender) {
			Extend_Cms.Show_ControlUnder(SetNewDropDown(CreateHost(ctrl)), sender);
		}

		public static ToolStripDropDown GetDDStraight(this Control ctrl) {
			return SetNewDropDown(CreateHost(ctrl));
		}

		public static ToolStripDropDown GetDDTest(Control ctrl) {
			var csd = new ToolStripControlHost(ctrl);
			csd.Margin = Padding.Empty;
			csd.Padding = Padding.Empty;
			csd.BackColor = SystemColors.Control;
			// Builds a ContextMenuStrip rather than a plain ToolStripDropDown, with the host
			// settings written out inline.
			return new ContextMenuStrip() { Items = { csd } };
		}

		public static ToolStripDropDown GetDDOnPanelBorder(Control ctrl) {
			return SetNewDropDown(CreateHostOnPanel(ctrl), Color.Blue);
		}


		static ToolStripControlHost CreateHost(Control c) {
			return new ToolStripControlHost(c) {
				Margin = Padding.Empty,
				Padding = Padding.Empty,
				BackColor = SystemColors.Control
			};
		}
		static ToolStripControlHost CreateHostOnPanel(Control c) {
			Panel panel = new Panel();
			c.Parent = panel;
			return CreateHost(panel);
		}

		static ToolStripDropDown SetNewDropDown(ToolStripControlHost host) {
			return new ToolStripDropDown() {
				Items = { host }
			};
		}

		static ToolStripDropDown SetNewDropDown(ToolStripControlHost host, Color color) {
			ToolStripDropDown csd = new ToolStripDropDown() {
				Items = { host },
				Margin = Padding.Empty,
				Padding = Padding.Empty
			};
			host.Padding = new Padding(2);
			csd.BackColor = color;
			return csd;
		}
	}
}

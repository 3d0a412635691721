/*
 * MockForm shows a UserControl in a sizable tool window whose client area matches the control,
 * with the control anchored on all sides so it stretches with the form. MockStatic opens such
 * windows, wrapping a plain Control in a new UserControl first. ShowOnDic keeps one form per
 * UserControl: it activates the form that is already open and drops the entry when that form
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace DalnoBex {
	public class MockForm : Form {
		public MockForm() {
		}

		public MockForm(UserControl cont) {
			MockSet(cont);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
		}

		protected void MockSet(UserControl cont) {
			cont.Parent = this;
			ClientSize = cont.Size;
			cont.BorderStyle = BorderStyle.FixedSingle;
			cont.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Text = cont.Text;
		}
	}

	public static class MockStatic {
		static Dictionary<UserControl, MockForm> dic;
		public static void Show(UserControl cont) {
			var frm = new MockForm(cont);
			frm.Show();
		}
		public static void Show(Control cont) {
			UserControl uc = new UserControl();
			uc.Size = cont.Size;
			cont.Parent = uc;
			cont.Dock = DockStyle.Fill;
			Show(uc);
		}


		public static void ShowOnDic(UserControl cont) {
			if(cont == null) throw new Exception();
			if(cont.IsDisposed) throw new Exception();

			if(dic == null) dic = new Dictionary<UserControl, MockForm>();
			MockForm frm;
			dic.TryGetValue(cont, out frm);
			if(frm == null) {
				frm = new MockForm(cont);
				dic.Add(cont, frm);
				frm.FormClosed += (s, e) => dic.Remove(cont);
				frm.Show();
			} else {
				frm.Activate();
			}
		}
	}

}

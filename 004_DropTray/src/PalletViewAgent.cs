using ColorPick.ViewForm;
using DalnoBex;

namespace DropTray
{
	/// <summary>
	/// Holds the one palette window; a closed window is made anew on the next call.
	/// </summary>
	internal static class PalletViewAgent
	{
		private static PalletViewForm form;

		public static PalletViewForm CreateOrGetForm()
		{
			if (form == null || form.IsDisposed)
				form = new PalletViewForm();
			return form;
		}

		public static void ShowForm()
		{
			CreateOrGetForm().ShowOrActive();
		}

		/// <summary>
		/// Opens an .itpd/.itpn file in the window: at once when it is up, else once it is shown.
		/// </summary>
		public static void ShowForm(string path)
		{
			var f = CreateOrGetForm();
			if (f.Visible) f.MyCtrl.PalletFromPath(path);
			else f.SetDropStartFile(path);
			f.ShowOrActive();
		}
	}
}

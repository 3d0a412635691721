/*
 * A child tray that reports "TrayC" for both names. Each constructor leaves it holding at least
 * one row, because it adds a NewLine when none exists.
 */
using System.IO;
using System.Windows.Forms;
using DropTray.Act;
using DropTray.Parts;
using DropTray.Raws.Joint.Table;
using IceDatas;

namespace DropTray.Raws.Joint
{
	/// <summary>子トレイ</summary>
	class ChildTray : TrayPrime
	{
		public override string HeadName
		{
			get { return "TrayC"; }
		}

		public override string TopName
		{
			get { return "TrayC"; }
		}

		#region コンスト

		public ChildTray()
		{
			AddJoinn(new NewLine());
		}

		public ChildTray(StreamReader sr, string path)
		{
			Raw_Load(sr, path, true, true);
			if (JoinRaws.Count == 0) AddJoinn(new NewLine());
		}
		#endregion
	}
}

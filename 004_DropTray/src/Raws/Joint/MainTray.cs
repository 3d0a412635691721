/*
 * The top-level tray that keeps extra per-tray settings: a RevFrame count clamped to 0–99, a list
 * of marker frames, and an optional palette registered under TrayID. Raw_Save_Each writes each
 * setting as a keyword line followed by a value line, only when it differs from its default.
 * Raw_Load_Each reads them back by the same keywords. Its top menu adds items to set or reset
 * RevFrame and to create, edit, delete or re-key the palette.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DropTray.Act;
using DropTray.Datas;
using DropTray.Freeze;
using DropTray.Parts;
using IceDatas;

namespace DropTray.Raws.Joint
{
	/// <summary>画像を張り付ける本体トレイ</summary>
	class MainTray : TrayPrime
	{
		public override string TopName
		{
			get { return "   Tray"; }
		}
		protected int revFrame;
		public override int RevFrame
		{
			get { return revFrame; }
			// The value is clamped; for example, -3 becomes 0 and 150 becomes 99. LenHeightChange
			// then runs.
			set
			{
				revFrame = value;
				if (revFrame < 0) revFrame = 0;
				if (99 < revFrame) revFrame = 99;
				LenHeightChange(this);
			}
		}

		private ImageCD.PalletData.PalletData_ForTray myPalletData;
		public ImageCD.PalletData.PalletData_ForTray MyPalletData
		{
			get { return myPalletData; }
			// The palette is registered under the current TrayID before it is stored, so TrayID
			// has to be set before this setter runs.
			set
			{
				DropTray.Images.PalletUsing.TrayPalletSet(TrayID, value);
				myPalletData = value;
			}
		}

		public override ViewParams ViewSet { get; set; } = ViewParams.Default;

		//ここに入っているフレームが表示される。
		public override List<int> CMarkers { get; } = new List<int>() { };

		/// <summary>
		/// Each instance draws its own ID from MyRandom.Get(8).
		/// </summary>
		public string TrayID = DalnoBex.MyRandom.Get(8);

		#region コンスト

		
		public MainTray()
		{
			AddJoinn(new NewLine());
		}

		/// <summary>
		/// Wraps an existing raw as the only row and takes over its LoadFile and ViewSet.
		/// </summary>
		public MainTray(RawBar rw)
		{
			LoadFile = rw.LoadFile;
			ViewSet = rw.ViewSet;
			AddJoinn(rw);
		}

		/// <summary>
		/// Unlike ChildTray, no default line is added when the stream supplies no rows.
		/// </summary>
		public MainTray(StreamReader sr,string path)
		{
			Raw_Load(sr, path, true, true);
		}
		#endregion

		#region ロード保存
		protected override void Raw_Save_Each(StreamWriter sw, string path)
		{
			// Settings left at their defaults are not written, so RevFrame 0 and an empty marker
			// list produce no lines.
			if (CMarkers.Count > 0)
			{
				sw.WriteLine("CompoMarker");
				sw.WriteLine(string.Join(",", CMarkers));
			}

			if (RevFrame != 0)
			{
				sw.WriteLine("RevFrame");
				sw.WriteLine(RevFrame.ToString());
			}

			if (MyPalletData != null && !MyPalletData.IsEmpty())
			{
				// TrayID is written ahead of the palette block, so on load it is set before the
				// MyPalletData setter registers the palette.
				sw.WriteLine("TrayID");
				sw.WriteLine(TrayID);
				ImageCD.PalletData.PalletData_SaveLoad.DataSaveMain(sw, MyPalletData);
			}
		}

		protected override void Raw_Load_Each(string st, StreamReader sr)
		{
			if(st== "CompoMarker")
			{
				// A parse error is swallowed, but markers parsed before it stay added; for
				// example, "3,x,5" keeps only 3.
				try
				{
					string[] LN = sr.ReadLine().Split(',');

					foreach (string lt in LN) CMarkers.Add(int.Parse(lt));
				}
				catch { }
			}

			if (st == "RevFrame")
			{
				try
				{
					// The value is assigned through the property, so a loaded value is clamped as
					// well.
					RevFrame = int.Parse(sr.ReadLine());
				}
				catch { }
			}

			if(st=="TrayID")
			{
				TrayID = sr.ReadLine();
			}

			if (st == ImageCD.PalletData.PalletData_SaveLoad.STARTWORD)
			{
				var SP = new ImageCD.PalletData.PalletData_ForTray();
				ImageCD.PalletData.PalletData_SaveLoad.DataLoadMain(sr, SP, true);
				MyPalletData = SP;
			}
		}
		#endregion

		#region メニュー周り
		public override void GetMenus(ContextMenuStrip cms, MapPoint map)
		{
			// Main hits build the content menu, Head hits the head menu and Top hits the top menu;
			// other maps add nothing. Output items are disabled unless OutData exists and its mode
			// is Each.
			if (map.Map == DropTray.Freeze.MapName.Main || map.Map == DropTray.Freeze.MapName.Head)
			{
				MenuOption mode = new MenuOption(false);
				if (this.OutData == null) mode.NotOutPut = true;
				else if (this.OutData.OutMode != OutPutMode.Each) mode.NotOutPut = true;
				if (map.Map == DropTray.Freeze.MapName.Main) this.ContMenusAdd(cms, map.ToPoint, mode);
				else this.HeadMenusAdd(cms, map.Row, mode);
			}
			else if (map.Map == DropTray.Freeze.MapName.Top) this.TopMenusAdd(cms);
		}

		protected override void __ForMainTraysMenu(ContextMenuStrip cms)
		{
			___RevFrameMenu(cms);
			___TrayPalletMenu(cms);
		}

		private void ___RevFrameMenu(ContextMenuStrip cms)
		{
			var ctr = RevFrameControler.GetForToolStrip();
			ToolStripMenuItem Reset = new ToolStripMenuItem("リセット");
			Reset.Click += (s, e) =>
			{
				// The reset goes through the property, so LenHeightChange runs.
				RevFrame = 0; //リセットして
			};
			ToolStripMenuItem RevMenu = new ToolStripMenuItem("余韻フレーム");
			RevMenu.DropDownItems.AddRange(new ToolStripItem[] { ctr,Reset });

			cms.Items.Add(RevMenu);
		}

		private void ___TrayPalletMenu(ContextMenuStrip cms)
		{
			// Delete and ID change are offered only when a palette exists.
			bool NowON = MyPalletData != null;

			ToolStripMenuItem TrayPallet = new ToolStripMenuItem("個別パレット");
			TrayPallet.Checked = NowON;

			ToolStripMenuItem Open = new ToolStripMenuItem(NowON ? "編集" : "新規編集");
			Open.Click += (s, e) =>
			{
				DropTray.Images.PalletUsing.TrayPalletOpen(this);
			};

			TrayPallet.DropDownItems.AddRange(new ToolStripItem[] { Open });
			
			if (NowON)
			{
				ToolStripMenuItem Delete = new ToolStripMenuItem("削除");
				Delete.Click += (s, e) =>
				{
					MyPalletData = null;
				};
				TrayPallet.DropDownItems.Add(Delete);

				ToolStripMenuItem NewID = new ToolStripMenuItem("ID変更");
				NewID.Click += (s, e) =>
				{
					// The palette is assigned to itself so the setter registers it again under the
					// new ID.
					TrayID = DalnoBex.MyRandom.Get(8);
					MyPalletData = MyPalletData;
				};
				TrayPallet.DropDownItems.Add(NewID);
			}

			cms.Items.Add(TrayPallet);
		}
		#endregion
	}
}

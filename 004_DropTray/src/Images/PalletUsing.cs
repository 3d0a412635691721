/*
 * Holds the palette state used when images are rendered: palette file names from the project
 * folder, a cache of palettes loaded from that folder, and per-tray palettes keyed by an
 * eight-character id. PalletCreate resolves a name either as "??" plus a tray id, looked up in the
 * tray dictionary, or as a file palette, which is loaded once and cached. DeleteID gets a fresh
 * random value whenever the cache is cleared or a tray palette is set, and Recipe compares it to
 * decide whether cached output must be rebuilt. The remaining methods build context-menu entries
 * and dialogs that write a raw's PalletInfo and refresh the view.
 */
using ColorPick;
using DropTray.Act;
using DropTray.Forms;
using DropTray.Raws.Joint;
using DalnoBex;
using ImageCD.PalletData;
using ImageConvert.PalletRuns;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DropTray.Images
{
	internal static class PalletUsing
	{
		/// <summary>
		/// Null until Load runs; while it is null, PalletCreate returns null and the palette menu
		/// throws.
		/// </summary>
		public static string[] PalletNames;
		public static string DeleteID;

		private static Dictionary<string, PalletPrime> PalletDicList = new Dictionary<string, PalletPrime>();
		private static Dictionary<string, PalletPrime> PalletDicForTray = new Dictionary<string, PalletPrime>();
		private static object lockobj = new object();

		public static void Load()//今のパレットリストの情報を読み込む
		{
			string folder = Files.ProjectPath.PalletFolder;
			if (!Directory.Exists(folder))
			{
				PalletNames = new string[0];
				return;
			}
			// Only top-level .itpn files are listed, and names are stored without their extension;
			// a missing folder yields an empty array instead of null.
			string[] path = Directory.GetFiles(folder, "*.itpn", SearchOption.TopDirectoryOnly);
			PalletNames = new string[path.Length];
			for (int i = 0; i < path.Length; i++)
			{
				string p = path[i];
				PalletNames[i] = Path.GetFileNameWithoutExtension(p);
			}
		}

		/// <summary>
		/// Only the file palette cache is cleared, and tray palettes stay. The new DeleteID makes
		/// each Recipe rebuild its data on next use.
		/// </summary>
		public static void TrayReset()
		{
			PalletDicList.Clear();
			DeleteID = DalnoBex.MyRandom.Get(8);
			IceTop.LoL(IceTopElm.TopView, IceTopOpr.InvalWithCheck);
		}

		public static void TrayPalletSet(string id, PalletPrime pd)
		{
			PalletDicForTray[id] = pd;
			DeleteID = DalnoBex.MyRandom.Get(8);
		}


		public static PalletPrime PalletCreate(string name)
		{
			if (PalletNames == null) return null;
			if (name == null) return null;
			// The pattern requires exactly "??" followed by eight characters, and its character
			// class also accepts commas. Such a name never falls back to file palettes: it returns
			// null when the id is unknown or the stored palette is not a PalletData_ForTray.
			if (Regex.IsMatch(name, @"^\?\?[0-9,a-z,A-Z]{8}$"))
			{
				var m = Regex.Match(name, "[0-9,a-z,A-Z]{8}");
				if (m.Success)
				{
					string id = m.Value;
					if (PalletDicForTray.TryGetValue(id, out var raw))
						if (raw is PalletData_ForTray pft)
							return pft.NameChange();
				}
				return null;
			}
			return PalletCreate_FromList(name);
		}


		public static PalletPrime PalletCreate_FromList(string name)
		{
			// The second ContainsKey check keeps Add from throwing on a duplicate key. Whatever
			// TryLoad returns, including a failed load, is stored and not retried.
			lock (lockobj)
			{
				if (!PalletDicList.ContainsKey(name))
				{
					var data = ImageCD.PalletData.PalletName.Loader.TryLoad(Files.ProjectPath.PalletFolder, name);
					if (!PalletDicList.ContainsKey(name))
						PalletDicList.Add(name, data);
				}
			}
			PalletDicList.TryGetValue(name, out var d);
			return d;
		}

		/// <summary>
		/// Menu order is a "none" entry, a disabled header, one entry per file palette, the tray
		/// palette entry, another disabled header, then one entry per filter code. Palette entries
		/// set the filter to null and filter entries set the palette to null, so only one kind is
		/// active at a time.
		/// </summary>
		public static void PalletSellect_UsePalette(ContextMenuStrip cms, JointRaw raw)
		{
			if (PalletNames == null) throw new Exception();

			var pi = raw.ThisPalletInfo;
			string name = pi.PalletName;
			string adCode = pi.AddCode;

			var tol = new ToolStripMenuItem("パレット選択");
			tol.DropDownItems.Add(GetManuItemOne("（無し）", raw, null, null, name, adCode));
			var ti = new ToolStripMenuItem("--パレット--"); ti.Enabled = false;
			tol.DropDownItems.Add(ti);

			foreach (var i in PalletNames)
			{
				tol.DropDownItems.Add(GetManuItemOne(i, raw, i, null, name, adCode));
			}
			AddTrayPallet(tol, raw, name, adCode);
			var tf = new ToolStripMenuItem("--フィルター--"); tf.Enabled = false;
			tol.DropDownItems.Add(tf);
			var names = PalletFilterCode.CodeList_Full;
			foreach (var i in names)
			{
				tol.DropDownItems.Add(GetManuItemOne(i, raw, null, i, name, adCode));
			}

			cms.Items.Add(tol);
		}

		private static ToolStripMenuItem GetManuItemOne(string menuName, JointRaw raw, string pallet, string filter, string cPallet, string cFilter)
		{
			// The entry is checked only when both the current palette and the current filter equal
			// this entry's values; for example, the "none" entry is checked when both are null.
			bool isOK = cPallet == pallet && cFilter == filter;
			var item = new ToolStripMenuItem(menuName);
			if (isOK) item.Checked = true;
			item.Click += (object a, EventArgs b) =>
			{
				ImageConvert.PalletRuns.PalletInfo pi = raw.ThisPalletInfo;
				pi.PalletName = pallet;
				pi.AddCode = filter;
				raw.ThisPalletInfo = pi;
				IceForm.ReFree(OnView.ViewReflect.Freeze);
				IceForm.State.Text = menuName;
				// Auto-trace runs only when the parameter is on, and only after the view refresh
				// and status text update.
				if (IceParam.AutoTrace)
					Files.RawBankRenew.AutoTraceRun(raw);
			};
			return item;
		}

		private static void AddTrayPallet(ToolStripMenuItem setMenu, JointRaw raw, string cPallet, string cFilter)
		{
			MainTray tray = IceTop.GetWithCheck(IceTopElm.TopTray) as MainTray;
			if (tray != null)
			{
				string id = tray.TrayID;
				// The tray entry uses "??" plus the TrayID as its palette name, which PalletCreate
				// resolves through the tray dictionary; its label shows whether the tray has a
				// palette yet.
				string name = "??" + id;
				var tp = tray.MyPalletData != null;
				var ownPalletItem = GetManuItemOne(tp ? "【個別パレット】" : "【個別パレットなし】", raw, name, null, cPallet, cFilter);
				setMenu.DropDownItems.Add(ownPalletItem);
			}
		}
		public static void PalletSettingFormShow(ContextMenuStrip cms, JointRaw raw)
		{
			var item = new ToolStripMenuItem("パレット設定画面");
			item.Click += (object a, EventArgs b) =>
			{
				ImageConvert.PalletRuns.PalletInfo pi = raw.ThisPalletInfo;
				string name = pi.PalletName;
				string addCode = pi.AddCode;
				string flag = pi.Pattern;
				var f = new Utility.Forms.PalletSettingForm();
				f.SetList(PalletNames, PalletFilterCode.CodeList_Full);
				f.SetCurrent(name, addCode, flag);
				if (f.ShowDialog() == DialogResult.OK)
				{
					string newName = f.PalletName;
					string newAdd = f.AddName;
					string newFlagText = f.FlagText;
					// A new PalletInfo replaces the old one, with all three fields taken from the
					// dialog; cancelling leaves the raw unchanged.
					var pi_ = new ImageConvert.PalletRuns.PalletInfo()
					{
						PalletName = newName,
						AddCode = newAdd,
						Pattern = newFlagText
					};
					raw.ThisPalletInfo = pi_;
					IceForm.ReFree(OnView.ViewReflect.Freeze);
				}
			};
			cms.Items.Add(item);
		}

		internal static void TrayPalletOpen(MainTray tray)
		{
			// Creates the tray's palette on first open, so the viewer always receives a non-null
			// palette.
			if (tray.MyPalletData == null)
				tray.MyPalletData = new PalletData_ForTray();
			var pd = tray.MyPalletData;
			if (pd == null) throw new Exception();
			var f = PalletViewAgent.CreateOrGetForm();
			f.MyCtrl.PalletAdd(pd);
			Extend_Ciontrol.ShowOrActive(f);
		}
	}
}

/*
 * Base class for trays, whose rows are joined raws. It refuses only a ChildTray inside a
 * ChildTray, supplies a NewLine as the default row, and fixes the cube height at 20. It builds the
 * top menu in order: open/close for trays other than MainTray, add-item entries while open, then
 * output, source, palette and read items. Last comes a hook that MainTray fills.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using IceDatas;
using DalnoBex;
using DropTray.Rawser;
using DropTray.Rawser.Analyze;
using DropTray.Act;

namespace DropTray.Raws.Joint
{
	/// <summary>結合トレイ系ボーナス </summary>
	abstract class TrayPrime : JointRaw_Row
	{
		#region 判定
		/// <summary>行は片方を子トレイとして登録したものは受け付けないように</summary>
		protected override bool RawCheck(RawBar rw)
		{
			// Every other raw is accepted, including a ChildTray inside a MainTray.
			if (this is ChildTray && rw is ChildTray) return false;
			return true;
		}


		#endregion

		internal override RawBar GetDefaultRaw()
		{
			return new NewLine();
		}

		#region  動作

		/// <summary>高さは20だけど変更はさせられない仕様</summary>
		protected override int CubeH { get { return 20; } set { } }
		

#endregion

		#region メニューを作る時等に使う物

		/// <summary>トップ部分にあるコンテキストボタンを扱う</summary>
		public override void TopMenusAdd(ContextMenuStrip cms)
		{
			if (!(this is MainTray))
			{
				MenuRM.Open(cms, this);
				cms.Items.Add(new ToolStripSeparator());
			}
			if (Open)
			{
				__AddRaw(cms);
				cms.Items.Add(new ToolStripSeparator());
			}
			MenuRS.OutPut(cms, this);
			cms.Items.Add(new ToolStripSeparator());
			MenuRS.Source(cms, this, false);
			cms.Items.Add(new ToolStripSeparator());
			MenuRM.PalletMenu(cms, this);
			cms.Items.Add(new ToolStripSeparator());
			MenuRM.ReadTrain(cms, this);
			// The hook runs last and is empty here; MainTray adds its frame and palette items
			// there.
			__ForMainTraysMenu(cms);
		}



		/// <summary>
		/// The line entry adds at the top and the BG entry at the bottom. A MainTray also gets dual
		/// line, box line and child tray entries, all added at the top.
		/// </summary>
		void __AddRaw(ContextMenuStrip cms)
		{
			ToolStripMenuItem ADD = new ToolStripMenuItem("ライン");
			ADD.Click += (s, e) =>
			{
				ActRigger.AddTop(this, new NewLine());
			};
			ToolStripMenuItem ADD_BG = new ToolStripMenuItem("ＢＧ（下に追加）");
			ADD_BG.Click += (s, e) =>
			{
				ActRigger.AddBottom(this, new WrapBGLine());
			};

			ToolStripMenuItem Addition = new ToolStripMenuItem("アイテム追加");
			Addition.DropDownItems.AddRange(new ToolStripItem[] { ADD, ADD_BG });
			cms.Items.Add(Addition);
			if (this is MainTray)
			{
				ToolStripMenuItem Add_Table = new ToolStripMenuItem("ボックスライン");
				Add_Table.Click += (s, e) =>
				{
					ActRigger.AddTop(this, new Table.BoxTable());
				};


				ToolStripMenuItem AddDual = new ToolStripMenuItem("デュアルライン");
				AddDual.Click += (s, e) =>
				{
					ActRigger.AddTop(this, new Table.DualLine());
				};

				ToolStripMenuItem AddTray = new ToolStripMenuItem("トレイ");
				AddTray.Click += (s, e) =>
				{
					ActRigger.AddTop(this, new ChildTray());
				};
				Addition.DropDownItems.AddRange(new ToolStripItem[] { AddDual, Add_Table, AddTray });

			}
		}

		//メインで使う
		protected virtual void __ForMainTraysMenu(ContextMenuStrip cms)
		{

		}


		#endregion

	}

}

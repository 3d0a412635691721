/*
 * Builds context menus for joined line types. A click is resolved to a row of ViewRaws, and the
 * part under it adds its own items through ContMenus_LineChild. ContMenus_LineSub then adds
 * insert, erase or bulk-conversion items. What it adds depends on whether a row was hit, whether
 * the hit was the row itself, and whether this is a DualLine or BoxTable. MenuOption carries these
 * flags from step to step, and a child can set NotOption to skip the later items.
 */
using System.Collections.Generic;
using DropTray.Rawser;
using IceDatas;


namespace DropTray.Raws.Joint
{
	/// <summary>結合を使ったライン系ボーナス </summary>
	abstract class JointRaw_Line : JointRaw_Plus
	{


		#region 表示関連


		#region メニューを作る時等に使う物


		/// <summary>コンテキストメニューを作る。</summary>
		public override void ContMenusAdd(System.Windows.Forms.ContextMenuStrip cms, System.Drawing.Point p, MenuOption mode)
		{
			RawSearchInfo Info = RSInfo(false); //ビュー上のオブジェクトを探す

			MapPoint Search = MapSearch(p, Info);
			 
			// This row index is used for the lookup. A click past the last row later becomes
			// ViewRaws.Count, so inserting goes to the end.
			int rw = Search.SideIndex;

			RawBar Last = null;
			if (Search.SideIn)
			{
				if (Search.SideIn) Last = ViewRaws[rw].GetOperateRaw(Search); //rw行目の中を探していく
				// IsLastTarget means the lookup returned the row itself rather than something
				// inside it.
				if (Last == ViewRaws[rw]) mode.IsLastTarget = true;
			}
			else mode.NonTartet = true;

			// The index changes only after the lookup, so ViewRaws is never indexed at Count.
			if (Search.SideOver) rw = ViewRaws.Count;

			if (Search.SideIn)
			{
				ContMenus_LineChild(cms, ViewRaws[rw], Search.ToPoint, mode);
			}

			if (mode.NotOption) return;
			ContMenus_LineSub(cms, Last, rw, mode);
		}

		/// <summary>Line内にあるチェックボタンが動作する時にコレが作られる。</summary>
		protected virtual void ContMenus_LineChild(System.Windows.Forms.ContextMenuStrip cms, RawBar Target, System.Drawing.Point p, MenuOption mode)
		{
			Target.ContMenusAdd(cms, p, mode);
		}

		protected void ContMenus_LineSub(System.Windows.Forms.ContextMenuStrip cms, RawBar Last, int c, MenuOption mode)
		{
			// When nothing was hit, the only choice offered is inserting at c.
			if (mode.NonTartet) //非ターゲットなのは挿入するのを絞る
			{
				MenuRM.Insert(cms, this, c);
				return;
			}
			//正規の位置にある場合。
			if (mode.IsLastTarget)
			{
				MenuRM.Erase(cms, this, c);//ひとつづつ
				MenuRM.Insert(cms, this, c);//ひとつづつ


				if (this is Table.DualLine)
				{
					cms.Items.Add(new System.Windows.Forms.ToolStripSeparator());
					MenuEXC.CubeOrTray(cms, this, Last);
				}
				else
				{
					this.MenuAdd_Selected(cms);
				}
			}
			else
			{
				// A BoxTable gets bulk items only when the clicked object is among row c's joined
				// raws.
				if ((this is Table.BoxTable && ViewRaws[c].GetRaws(RawsMode.Joint).Contains(Last)))
				{
					this.MenuAdd_Selected(cms);
				}
				if (this is Table.DualLine)
				{
					this.MenuAdd_Selected(cms);
				}
			}
		}

		/// <summary>選択中メニューを追加する。</summary>
		protected virtual void MenuAdd_Selected(System.Windows.Forms.ContextMenuStrip cms)
		{
			// Only selected direct children that are not ChildLines are kept. When none remain,
			// nothing is added, including the separator.
			List<RawBar> Selected = GetRaws(RawsMode.Selected);
			if (Selected.Count == 0) return;
			List<RawBar> ChangeRaws = new List<RawBar>();
			foreach (RawBar rb in Selected)
			{
				if (rb is ChildLine) continue;
				if (JoinRaws.Contains(rb)) ChangeRaws.Add(rb);
			}

			if (ChangeRaws.Count == 0) return;
			cms.Items.Add(new System.Windows.Forms.ToolStripSeparator());

			System.Windows.Forms.ToolStripMenuItem Multi = new System.Windows.Forms.ToolStripMenuItem("一括変換");
			MenuRM.StatesChange(Multi.DropDownItems, ChangeRaws);
			cms.Items.Add(Multi);
		}


		/// <summary>Line内のヘッド部分にあるコンテキストボタンを扱う</summary>
		public override void HeadMenusAdd(System.Windows.Forms.ContextMenuStrip cms, int row, MenuOption mode)
		{
			// The head menu holds visibility, output, source and palette groups, separated by
			// dividers.
			MenuRM.Visible(cms, this);
			cms.Items.Add(new System.Windows.Forms.ToolStripSeparator());
			MenuRS.OutPut(cms, this);
			cms.Items.Add(new System.Windows.Forms.ToolStripSeparator());
			MenuRS.Source(cms, this, false);
			cms.Items.Add(new System.Windows.Forms.ToolStripSeparator());
			MenuRM.PalletMenu(cms, this);
		}

		#endregion


		#endregion
	}

}

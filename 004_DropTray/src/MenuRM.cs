/*
 * Builds context-menu entries for the bars (RawBar) and their JointRaw parents: open/close, hide,
 * length, cube state, active, train reading, palette, remove, insert, move up and split. Each
 * method adds its items to the given menu or collection and takes the bar or index it acts on.
 * Most click handlers pass that value on to StateAction, ActRigger, IceAction or IceForm. Some
 * items are left out when a precondition fails, so the menu only offers actions that can run.
 */
using DropTray.Act;
using DropTray.Images;
using DropTray.Raws;
using DropTray.Raws.Joint;
using DropTray.Rawser;
using DropTray.Rawser.Remad;
using DalnoBex;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DropTray
{
	static class MenuRM
	{
		/// <summary>
		/// Uses the default open and close labels.
		/// </summary>
		public static void Open(ContextMenuStrip cms, RawBar raw)
		{
			Open(cms, raw, "開く", "閉じる");
		}

		public static void Open(ContextMenuStrip cms, RawBar raw, string oName, string cName)
		{
			// The state is read once, when the menu is built; the label and the value sent on
			// click both come from this captured value, not from the bar at click time.
			bool state = raw.Open;
			string st = state ? cName : oName;

			ToolStripMenuItem tsm1 = new ToolStripMenuItem(st);
			tsm1.Click += (a, b) =>
			{
				// Requests the opposite of the state captured above, so the item closes an open
				// bar and opens a closed one.
				StateAction.ParaState(raw, Para.Open, !state);
			};
			cms.Items.Add(tsm1);
		}
		public static void Visible(ContextMenuStrip cms, RawBar raw)
		{
			ToolStripMenuItem tsm1 = new ToolStripMenuItem("非表示");
			if (raw.Invisible)
			{
				tsm1.Checked = true;
			}
			tsm1.Click += (a, b) =>
			{
				// Reads and flips the flag at click time, then asks IceForm to refresh the view so
				// the change shows.
				raw.Invisible = !raw.Invisible;
				IceForm.ReFree(OnView.ViewReflect.Freeze);
			};
			cms.Items.Add(tsm1);
		}

		public static void LenChange(ContextMenuStrip cms, RawBar Target)
		{
			ToolStripMenuItem tsm1 = new ToolStripMenuItem("伸ばす");
			tsm1.Click += (s, e) =>
			{
				ActRigger.LenChange(Target, true);
			};
			cms.Items.Add(tsm1);
			// The shrink item is offered only when the length is above 1, so a bar of length 1 can
			// be lengthened but not shortened from here.
			if(Target.Len > 1)
			{
				ToolStripMenuItem tsm2 = new ToolStripMenuItem("縮める");
				tsm2.Click += (s, e) =>
				{
					ActRigger.LenChange(Target, false);
				};
				cms.Items.Add(tsm2);
			}
		}
		public static void StatesChange(ToolStripItemCollection Items, RawBar rw)
		{
			// Wraps the single bar in a one-element list so both overloads share the same
			// menu-building code.
			StatesChange(Items, new List<RawBar>() { rw });
		}
		public static void StatesChange(ToolStripItemCollection Items, List<RawBar> Raws)
		{
			// Maps each visible label to the cube state it applies; adding an entry here adds a
			// menu item with no other change needed.
			Dictionary<string, StateName> sns = new Dictionary<string, StateName>
			{
				{ "通常",StateName.Nomal },
				{ "非表示",StateName.InVisivle },
				{ "補完",StateName.Cross },
				{ "空",StateName.Empty },
				{ "左を参照",StateName.IsLeft },
				{ "空＋補完",StateName.EmptyCross },
				{ "空＋左参照",StateName.EmptyIsLeft }
			};

			foreach (var item in sns.Keys)
			{
				string info = item;
				// The state is copied into a loop-local variable so each click handler applies its
				// own entry's state.
				StateName state = sns[item];
				ToolStripMenuItem tsm1 = new ToolStripMenuItem(info);
				tsm1.Click += (a, b) =>
				{
					// Applies the chosen state to every bar in the list in one call.
					StateAction.CubeStateArray(Raws,state);
				};
				Items.Add(tsm1);
			}
			Items.Add(new ToolStripSeparator());
			{
				ToolStripMenuItem tsm1 = new ToolStripMenuItem("数字リセット");
				tsm1.Click += (a, b) =>
				{
					// Resets numbers bar by bar, using the same list the state items act on.
					foreach (var item in Raws)
					{
						StateAction.NumberReset(item);
					}
				};
				Items.Add(tsm1);
			}
		}
		public static void ActiveOn(ContextMenuStrip cms, RawBar Target)
		{
			ToolStripMenuItem tsm1 = new ToolStripMenuItem("アクティブ");
			// The check mark shows the bar's active flag as it was when the menu was built.
			tsm1.Checked = Target.Active;
			tsm1.Click += (a, b) =>
			{
				StateAction.ParaState(Target, Para.CubeActive);
			};
			cms.Items.Add(tsm1);
		}

		public static void ReadTrain(ContextMenuStrip cms, RawBar raw)
		{
			ToolStripMenuItem tsm1 = new ToolStripMenuItem("データ直列");
			if (raw.TrainReading)
			{
				tsm1.Checked = true;
			}
			tsm1.Click += (a, b) =>
			{
				raw.TrainReading = !raw.TrainReading;
				// After flipping the flag, calls MainWatchChange with a null path and true, so the
				// bar is re-read with the new reading mode.
				raw.MainWatchChange(null,true);
			};
			cms.Items.Add(tsm1);
		}

		public static void PalletMenu(ContextMenuStrip cms, JointRaw Target)
		{
			PalletUsing.PalletSellect_UsePalette(cms, Target);
			PalletUsing.PalletSettingFormShow(cms, Target);
		}

		public static void Erase(ContextMenuStrip cms, JointRaw jr, int index)
		{
			// Looks up the bar by its position in the joint's list; an out-of-range index adds no
			// item.
			List<RawBar> tg = jr.GetRaws(DropTray.Rawser.RawsMode.Joint);
			if (!tg.IndexContains(index)) return;
			RawBar rw = tg[index];
			Erase(cms, jr, rw);
		}

		public static void Erase(ContextMenuStrip cms, RawBar parent, RawBar rw)
		{
			Erase(cms, parent, rw, "削除");
		}

		public static void Erase(ContextMenuStrip cms, RawBar parent, RawBar rw,string name)
		{
			// Removal is offered only when the parent is a JointRaw and Checker.IsCanRemove allows
			// it; otherwise no item is added.
			if (!(parent is JointRaw jr)) return;
			if (!Checker.IsCanRemove(jr)) return;
			ToolStripMenuItem tsm1 = new ToolStripMenuItem(name);
			cms.Items.Add(tsm1);
			tsm1.Click += (a, b) =>
			{
				IceAction.RemoveRaw(jr, rw);
			};
		}

		public static void Insert(ContextMenuStrip cms, JointRaw Target, int i)
		{
			ToolStripMenuItem tsm1 = new ToolStripMenuItem("挿入");
			tsm1.Click += (a, b) =>
			{
				ActRigger.DefaultInsert(Target, i);
			};
			cms.Items.Add(tsm1);
		}

		public static void MoveUp(ContextMenuStrip cms, JointRaw jr, RawBar rw, int index)
		{
			ToolStripMenuItem tsm1 = new ToolStripMenuItem("上へ");
			tsm1.Click += (a, b) =>
			{
				// Passes the joint, the index and the bar, with null as the last argument, to
				// IceAction.MoveRaw.
				IceAction.MoveRaw(jr, index, rw, null);
			};
			cms.Items.Add(tsm1);
		}

		public static void Split(ContextMenuStrip cms, JointRaw jr, Raws.MainCube cb, int amari)
		{
			int setIndex = 0;
			// The split item is added only when Split_PreCheck passes for this joint, cube and
			// amari.
			if (!ExMove.Split_PreCheck(jr, cb, amari, ref setIndex)) return;
			ToolStripMenuItem tsm1 = new ToolStripMenuItem("分割");
			tsm1.Click += (a, b) =>
			{
				IceAction.Split(jr, cb, amari);
			};
			cms.Items.Add(tsm1);
		}
	}
}

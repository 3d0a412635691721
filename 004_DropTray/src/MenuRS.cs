/*
 * Builds the source and output submenus for a bar. Source items create, register, rename, read,
 * launch, watch, cut, delete and paste the bar's SourceData. Output items configure, set the mode
 * of, cut, delete, paste and run the bar's OutPutData. Cut and paste pass data between bars
 * through the shared IceForm.Clip slot: cut stores the object there and clears it from the bar,
 * and paste takes it back and empties the slot. Most handlers that change data end by calling
 * IceForm.ReFree so the view is redrawn.
 */
using DropTray.Datas;
using DropTray.Files;
using DropTray.Files.Out;
using DropTray.Forms;
using DropTray.Images;
using DropTray.OnView;
using DropTray.Raws;
using DropTray.Raws.Joint;
using DropTray.Rawser;
using DropTray.Rawser.Remad;
using DalnoBex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DropTray
{
	static class MenuRS
	{
		/// <summary>
		/// With direct false, the source entries go under one submenu item; with direct true, they
		/// go straight into the menu's top-level items.
		/// </summary>
		public static void Source(ContextMenuStrip cms, RawBar rw, bool direct = false)
		{
			if (!direct)
			{
				ToolStripMenuItem tsm = new ToolStripMenuItem("ソースメニュー");
				cms.Items.Add(tsm);
				Source_Step(tsm.DropDownItems, rw);
			}
			else
			{
				Source_Step(cms.Items, rw);
			}
		}


		public static void Source_Step(ToolStripItemCollection items, RawBar rw)
		{

			// A bar with no source only gets a create item, plus a paste item when the clipboard
			// holds a SourceData.
			if (rw.ThisSource == null)
			{
				ToolStripMenuItem tsm = new ToolStripMenuItem("新規");
				tsm.Click += (a, b) =>
				{
					rw.ThisSource = new SourceData();
					IceForm.ReFree(ViewReflect.Freeze);
				};
				items.Add(tsm);
				// Returns early when there is nothing to paste, so neither a separator nor a paste
				// item is added. The exact-type check means a subclass of SourceData does not
				// count.
				if(IceForm.Clip == null || IceForm.Clip.GetType() != typeof(SourceData))
				{
					return;
				}
			}
			else
			{
				Source_NotNull_1(items, rw);
			}
			items.Add(new ToolStripSeparator());
			// Cut and delete are offered only when a source exists; paste is added after them, so
			// it comes last.
			if (rw.ThisSource != null)
				Source_CutOmit(items, rw);
			Source_Paste(items, rw);
		}

		static void Source_NotNull_1(ToolStripItemCollection items, RawBar rw)
		{
			#region レジスト、リネーム
			ToolStripMenuItem tsm1 = new ToolStripMenuItem("ファイル登録");
			tsm1.Click += (a, b) =>
			{
				string st = ImageOut.DialogOpenPath();
				// A null path from the dialog ends the handler with the bar left unchanged.
				if (st == null) return;
				rw.SourcePath = st;
				IceForm.ReFree(ViewReflect.Freeze);
				IceForm.IcePartsRefresh();
			};
			ToolStripMenuItem tsm2 = new ToolStripMenuItem("ファイル名変更");
			tsm2.Click += (a, b) =>
			{
				string st = rw.SourcePath;
				// The rename dialog starts from the current path; a null result leaves the path
				// unchanged.
				st = ImageOut.DialogChangePath(st);
				if (st == null) return;
				rw.SourcePath = st;
				IceForm.IcePartsRefresh();
			};
			#endregion

			#region ファイル実行、Watch
			ToolStripMenuItem tsm3 = new ToolStripMenuItem("読み込み");
			tsm3.Click += (a, b) =>
			{
				// Reads the path of this bar's source into the bar held by IceForm.Free, not into
				// rw itself.
				IceForm.Free.Raw.MainWatchChange(rw.SourcePath, true);
			};
			ToolStripMenuItem tsm5 = new ToolStripMenuItem("ファイル起動");
			tsm5.Click += (a, b) =>
			{
				// Launches the path GetData resolves for the Work role; the next item also passes
				// the Active role's path and true.
				IceWatch.FileRunAndWatch(GetData.ActiveSourcePath(rw, Para.Work));
			};
			ToolStripMenuItem tsm4 = new ToolStripMenuItem("ファイル起動＋監視");
			tsm4.Click += (a, b) =>
			{
				IceWatch.FileRunAndWatch(GetData.ActiveSourcePath(rw, Para.Work), GetData.ActiveSourcePath(rw, Para.Active),true);
			};
			#endregion

			#region  WorkSetRegist
			ToolStripMenuItem tsm6 = new ToolStripMenuItem("Work設定");
			tsm6.Click += (a, b) =>
			{
				string str = ImageOut.DialogOpenPath();
				if (str == null) return;
				rw.ThisSource.WorkSet( str);
				IceForm.ReFree(ViewReflect.Freeze);
				IceForm.IcePartsRefresh();
			};
			#endregion

			#region  プロキシ
			ToolStripMenuItem proxy = new ToolStripMenuItem("プロキシ作成");
			proxy.Click += (a, b) =>
			{
				ProxyCreate.Start(rw);
			};
			#endregion

			#region  SorceView
			ToolStripMenuItem source = new ToolStripMenuItem("パネルを表示");
			source.Click += (a, b) =>
			{
				// Opens the source panel at the bar's header rectangle, with IceForm.Free passed
				// as the second argument.
				rw.ThisSource.SourceView(rw.HeadRect, IceForm.Free);
			};
			#endregion

			// Items go in this order, with the run-and-watch item after the plain run item,
			// followed by a separator and the work, proxy and panel items.
			items.AddRange(new ToolStripMenuItem[]
				{
					tsm1,tsm2,tsm3,tsm5,tsm4
				});
			items.Add(new ToolStripSeparator());
			items.AddRange(new ToolStripItem[] { tsm6, proxy,source });

		}
		static void Source_CutOmit(ToolStripItemCollection items, RawBar rw)
		{
			#region  切り取り
			ToolStripMenuItem tsm = new ToolStripMenuItem("切り取り");
			tsm.Click += (a, b) =>
			{
				// Moves the source into the shared clipboard and clears it from the bar, so the
				// object now lives only in the clipboard until it is pasted.
				IceForm.Clip = rw.ThisSource;
				rw.ThisSource = null;
				IceForm.ReFree(ViewReflect.Freeze);
			};
			#endregion

			#region  削除
			ToolStripMenuItem tsm2 = new ToolStripMenuItem("削除");
			tsm2.Click += (a, b) =>
			{
				rw.ThisSource = null;
				IceForm.ReFree(ViewReflect.Freeze);
			};
			#endregion

			items.AddRange(new ToolStripItem[] { tsm, tsm2 });
		}
		static void Source_Paste(ToolStripItemCollection items, RawBar rw)
		{
			if (IceForm.Clip != null && IceForm.Clip.GetType() == typeof(SourceData))
			{
				ToolStripMenuItem tsm = new ToolStripMenuItem("貼り付け");
				tsm.Click += (a, b) =>
				{
					// The cast is safe because the item is built only when the clip's exact type
					// is SourceData; the clip is then emptied, so a single cut can be pasted once.
					rw.ThisSource = (SourceData)IceForm.Clip;
					IceForm.Clip = null;
					IceForm.ReFree(ViewReflect.Freeze);
				};
				items.Add(tsm);
			}
		}





		public static void OutPut(ContextMenuStrip cms, RawBar rw)
		{
			ToolStripMenuItem out_ = new ToolStripMenuItem("出力設定");
			cms.Items.Add(out_);

			#region  登録画面を開く
			ToolStripMenuItem tsm1 = new ToolStripMenuItem("設定フォーム");
			tsm1.Click += (a, b) =>
			{
				Forms.OutputForm outputForm = new Forms.OutputForm(rw);
				DialogResult dr = outputForm.ShowDialog();
				if (dr == DialogResult.OK)
				{
					// The settings are saved only when the dialog returns OK; cancelling leaves
					// the existing OutData as it was.
					rw.OutData = new OutPutData(outputForm);
					IceForm.ReFree(ViewReflect.Freeze);
				}
			};
			out_.DropDownItems.Add(tsm1);
			#endregion

			out_.DropDownItems.Add(new ToolStripSeparator());

			OutPut_OneTatch(out_, rw);

			// Paste, cut, delete and run items are collected first, so the separator before them
			// is added only when at least one of them exists.
			List<ToolStripItem> outItems = new List<ToolStripItem>();

			// The output paste works the same way as the source paste: exact-type check, then the
			// clip is emptied after one paste.
			if (IceForm.Clip != null && IceForm.Clip.GetType() == typeof(OutPutData))
			{
				ToolStripMenuItem tsm = new ToolStripMenuItem("貼り付け");
				tsm.Click += (a, b) =>
				{
					rw.OutData = (OutPutData)IceForm.Clip;
					IceForm.Clip = null;
					IceForm.ReFree(ViewReflect.Freeze);
				};
				outItems.Add(tsm);
			}

			if (rw.OutData != null)
			{
				OutPut_NotNull(outItems,rw);

			}


			if (outItems.Count == 0) return;
			out_.DropDownItems.Add(new ToolStripSeparator());
			out_.DropDownItems.AddRange(outItems.ToArray());
		}


		static void OutPut_OneTatch(ToolStripMenuItem tsm, RawBar rw)
		{
			// Makes one mode item; it is checked when the bar already has output data in that
			// mode.
			Action<string, OutPutMode> actw = (title, mode) =>
			{
				ToolStripMenuItem tsm2 = new ToolStripMenuItem(title);
				if (rw.OutData != null && rw.OutData.OutMode == mode)
				{
					tsm2.Checked = true;
				}
				tsm2.Click += (a, b) =>
				{
					// Picking a mode creates output data when the bar has none, or changes the
					// mode when it does, so existing settings are kept.
					if (rw.OutData == null)
					{
						rw.OutData = new OutPutData(mode);
					}
					else
					{
						rw.OutData.OutMode = mode;
					}
					IceForm.ReFree(ViewReflect.Freeze);
				};
				tsm.DropDownItems.Add(tsm2);
			};
			// The per-item output mode is offered only for JointRaw_Row bars; every bar gets the
			// no-output item.
			if (rw is JointRaw_Row)
			{
				actw("個別に出力",OutPutMode.Each);
			}
			actw("出力しない",OutPutMode.Non);
		}

		static void OutPut_NotNull(List<ToolStripItem> tsm,RawBar rw)
		{
			#region  切り取り
			ToolStripMenuItem tsm2 = new ToolStripMenuItem("切り取り");
			tsm2.Click += (a, b) =>
			{
				// Moves the output data into the shared clipboard and clears it from the bar.
				IceForm.Clip = rw.OutData;
				rw.OutData = null;
				IceForm.ReFree(ViewReflect.Freeze);
			};
			#endregion

			#region  削除
			ToolStripMenuItem tsm3 = new ToolStripMenuItem("削除");
			tsm3.Click += (a, b) =>
			{
				rw.OutData = null;
				IceForm.ReFree(ViewReflect.Freeze);
			};
			#endregion

			tsm.AddRange(new ToolStripMenuItem[]{tsm2,tsm3 });


			ToolStripMenuItem tsm4 = new ToolStripMenuItem("出力実行");
			tsm4.Click += (a, b) =>
			{
				// Runs the output through RangeOut.OutPut_First for this bar; the item is offered
				// only when output data exists.
				RangeOut.OutPut_First(rw);
			};

			tsm.Add(new ToolStripSeparator());
			tsm.Add(tsm4);
		}


	}
}

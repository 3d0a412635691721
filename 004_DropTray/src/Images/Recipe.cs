/*
 * Caches palette-converted image data per Recipe and rebuilds it only when input or settings
 * change. BoolCreate compares the remembered input, its VerID, the PalletInfo and
 * PalletUsing.DeleteID with those of the last build. On any difference, the data is rebuilt either
 * inline or on a background task through RecipeParallel, which allows one running task per Recipe.
 * While a background build runs, callers get the unconverted view or a waiting image, and later
 * calls return the last CreatedData. RecipeParallel also counts running bank and single-image
 * builds and shows them in the main window title.
 */
using ColorPick.ViewForm;
using DropTray.Raws.Joint;
using ImageConvert;
using ImageConvert.PalletRuns;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DropTray.Images
{
	internal class Recipe
	{
		/// <summary>
		/// CreatedData is the result of the last build; the Memory fields record the inputs it was
		/// built from and are set together in Go_DataCreate.
		/// </summary>
		IceDatas.IceKeeping CreatedData;
		IceDatas.IceImage MemoryData;
		string MemoryBankID;
		PalletInfo MemoryInfo;
		string MemoryDeleteID;

		private static object lockKey = new object();


		bool isLock = false;
		public IceDatas.IceImage DataThrough(IceDatas.IceImage data, PalletInfo run, bool notPallarel)
		{
			if (data == null) return data;
			// A call made while a conversion is in progress returns null instead of starting
			// another.
			if (isLock) return null;
			isLock = true;
			lock (lockKey)
			try
			{
				var result = ThrowData(data, run, notPallarel);
				// Null from ThrowData means either nothing changed or an inline build just
				// finished, and both cases fall through to the cached CreatedData; a background
				// build returns a placeholder instead.
				if (result != null)
					return result;
			}
			finally { isLock = false; }
			if (CreatedData == null) return null;
			return CreatedData.ToView();
		}

		private IceDatas.IceImage ThrowData(IceDatas.IceImage data, PalletInfo run,bool notPallarel)
		{
			if (BoolCreate(data, run))
			{
				if (notPallarel)
				{
					Go_DataCreate(data, run);
				}
				else
				{
					// Banks show the shared waiting image while building, while a single image is
					// shown unconverted until its build finishes.
					if (data is IceDatas.IceBank)
					{
						RecipeParallel.Run(data, run, true, this);
						return TextImage.ViewWaiting;
					}
					else
					{
						RecipeParallel.Run(data, run, false, this);
						return data.ToView();
					}
				}
			}
			return null;
		}

		private bool BoolCreate(IceDatas.IceImage data, PalletInfo run)
		{
			if (MemoryData == null) return true;
			if (!MemoryData.Equals(data)) return true;
			if (MemoryBankID != data.VerID) return true;
			if (!run.IsDataMatch(MemoryInfo))
				return true;
			if (MemoryDeleteID != PalletUsing.DeleteID)
				return true;
			return false;
		}

		/// <summary>
		/// Runs inline or on a worker task. The Memory fields are updated only after PalletRun.Run
		/// returns, so if the run throws, the old inputs stay and the next call tries again.
		/// </summary>
		internal void Go_DataCreate(IceDatas.IceImage bank, PalletInfo run)
		{
			var pp = PalletUsing.PalletCreate(run.PalletName);
			CreatedData = PalletRun.Run(bank, run, pp);
			MemoryData = bank;
			MemoryBankID = bank.VerID;
			MemoryInfo = run;
			MemoryDeleteID = PalletUsing.DeleteID;
		}

	}

	static class RecipeParallel
	{
		private static object lockKey = new object();
		/// <summary>
		/// Holds one entry per Recipe while its task runs. Run ignores a Recipe already present, so
		/// a request made during a build is dropped rather than queued.
		/// </summary>
		private static Dictionary<Recipe, Task> going = new Dictionary<Recipe, Task>();

		public static void Run(IceDatas.IceImage data, PalletInfo run, bool isBank, Recipe rc)
		{
			lock (lockKey)
			{
				if (going.ContainsKey(rc)) return;
				TaskCreate(data, run, isBank, rc);
			}
		}

		private static void TaskCreate(IceDatas.IceImage data, PalletInfo run, bool isBank, Recipe rc)
		{
			StateShow(true, isBank);
			// The task is added to going before it starts, inside Run's lock, so TaskOut's removal
			// finds it.
			var task = new Task(
				() =>
				{
					try
					{
						rc.Go_DataCreate(data, run);
						// Only bank builds trigger a ReView when finished; any exception becomes a
						// status message, and TaskOut runs either way.
						if (isBank)
							IceForm.ReView(OnView.ViewReflect.Freeze);
					}
					catch
					{
						IceForm.ParallelState("合成エラー");
					}
					finally
					{
						TaskOut(rc, isBank);
					}
				}
			);
			going.Add(rc, task);
			task.Start();
		}

		private static void TaskOut(Recipe rc, bool isBank)
		{
			StateShow(false, isBank);
			// the task ends on a worker thread: Run's Add takes the same lock
			lock (lockKey)
			if (going.ContainsKey(rc))
			{
				going.Remove(rc);
			}
			else
			{
				MessageBox.Show("削除しようとしたレシピが無い");
			}
		}

		static int bCount = 0;
		static int iCount = 0;
		static object numLockKey = new object();

		/// <summary>
		/// Counters change under their own lock, and the title text is built there; it is then set
		/// on the UI thread through Invoke, which blocks the worker until the UI thread runs it.
		/// For example, two banks and one image in progress show "F-2 , L-1".
		/// </summary>
		private static void StateShow(bool isPlus, bool isBank)
		{
			string st;
			lock (numLockKey)
			{
				if (isBank)
				{
					if (isPlus) bCount++;
					else bCount--;
				}
				else
				{
					if (isPlus) iCount++;
					else iCount--;
				}
				st = "IceTray";
				if (bCount != 0 || iCount != 0)
					st += "  合成処理数 : F-" + bCount + " , L-" + iCount;
			}
			var main = IceForm.MainForm;
			if (main == null) return;
			main.Invoke(new MethodInvoker(() =>
			{
				main.Text = st;
			}));
		}


		internal static void RecipeExcept()
		{
			throw new Exception();
		}
	}
}

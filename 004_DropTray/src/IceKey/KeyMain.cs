/*
 * Routes keyboard input for the freeze view. Down_Start records the key and a Shift flag, then
 * tries the clipboard and frame-step shortcuts in FreezeKeyMethod. If none matches, it passes the
 * key to the raw bar at the operate point, but only when that point lies in the content map. A
 * handled shortcut triggers a ReView of the freeze view, while a forwarded key triggers ReFree.
 * The static Shift flag is set by any key press carrying Shift and cleared by any key release;
 * NumkeyCheckAndRun and ArrowKey are separate entry points for digit and arrow keys.
 */
using DropTray.Freeze;
using DropTray.Raws;
using DalnoBex;
using System.Windows.Forms;

namespace DropTray.IceKey
{
	internal static class KeyMain
	{
		/// <summary>
		/// Set true by Down_Start when Shift is held and cleared by Up on any key release,
		/// whichever key was released.
		/// </summary>
		public static bool Shift = false;
		public static void Up(KeyEventArgs e)
		{
			Shift = false;
		}

		/// <summary>
		/// A null Freezer still updates the debug text and the Shift flag, but no shortcut runs and
		/// nothing is forwarded.
		/// </summary>
		public static void Down_Start(KeyEventArgs e, Freezer fr)
		{
			IceForm.DebugState(e.KeyData.ToString());
			if (e.Shift)
				Shift = true;
			if (fr == null) return;

			Down_Freeze(e, fr);

		}

		private static void Down_Freeze(KeyEventArgs e, Freezer fr)
		{
			// Shortcuts take precedence: when one matches, the raw bar never sees the key.
			if (FreezeKeyMethod(e.KeyData, fr))
			{
				IceForm.ReView(OnView.ViewReflect.Freeze);
			}
			else
			{
				Down_Raw(e, fr.Raw, fr.OperatePoint);
			}
		}

		private static void Down_Raw(KeyEventArgs e, RawBar tray, MapPoint operate)
		{
			// Keys are forwarded only when the operate point is in the content map; anywhere else
			// they are dropped without effect.
			if (operate.Map == MapName.Content)
			{
				tray.KeyDown(operate.ToPoint, e);
				IceForm.ReFree(OnView.ViewReflect.Freeze);
			}
		}

		/// <summary>
		/// Compares the whole KeyData, modifiers included, so Ctrl+Shift+C does not match Ctrl+C,
		/// and period or comma match only with no modifier held. Ctrl+X takes the same copy path
		/// with the flag set to true.
		/// </summary>
		private static bool FreezeKeyMethod(Keys k, Freezer fr)
		{
			if (k == (Keys.C | Keys.Control))
			{
				Rawser.RawSub.PosCopy(fr, false);
				return true;
			}
			if (k == (Keys.X | Keys.Control))
			{
				Rawser.RawSub.PosCopy(fr, true);
				return true;
			}
			if (k == (Keys.V | Keys.Control))
			{
				Rawser.RawSub.PosPaste(fr);
				return true;
			}
			if (k == Keys.OemPeriod)
			{
				Preview.NextFrame(fr, 1);
				return true;
			}
			if (k == Keys.Oemcomma)
			{
				Preview.NextFrame(fr, -1);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only the top-row digit keys D0 to D9 are mapped, and any modifier bit in e makes the
		/// switch miss; for example, Shift+D3 returns false and pushes nothing.
		/// </summary>
		public static bool NumkeyCheckAndRun(Keys e, RawBar Target)
		{
			int num = -1;
			switch (e)
			{
				case Keys.D0: num = 0; break;
				case Keys.D1: num = 1; break;
				case Keys.D2: num = 2; break;
				case Keys.D3: num = 3; break;
				case Keys.D4: num = 4; break;
				case Keys.D5: num = 5; break;
				case Keys.D6: num = 6; break;
				case Keys.D7: num = 7; break;
				case Keys.D8: num = 8; break;
				case Keys.D9: num = 9; break;
			}
			if (num < 0) return false;
			Act.StateAction.NumberPush(Target, num);
			return true;
		}

		public static void ArrowKey(Freezer fr, Keys k)
		{
			// Right and Left step one frame when Shift is held and otherwise move to the next or
			// previous cube; Up and Down call UpDownFrame whatever modifiers are held.
			if (KeySub.KeyCheck(k, Keys.Right))
			{
				if (KeySub.KeyCheckM(k, Keys.Shift))
				{
					Preview.NextFrame(fr, 1);
				}
				else
				{
					Preview.NextCube(fr, true);
				}
			}
			else if (KeySub.KeyCheck(k, Keys.Left))
			{
				if (KeySub.KeyCheckM(k, Keys.Shift))
				{
					Preview.NextFrame(fr, -1);
				}
				else
				{
					Preview.NextCube(fr, false);
				}
			}
			else if (KeySub.KeyCheck(k, Keys.Up))
			{
				Preview.UpDownFrame(fr, false);
			}
			else if (KeySub.KeyCheck(k, Keys.Down))
			{
				Preview.UpDownFrame(fr, true);
			}
			else
			{
				IceForm.DebugState("■DialogKey■ " + k.ToString());
			}
		}


	}

	static class KeySub
	{
		/// <summary>
		/// KeyCheck masks off modifier bits so only the key code is compared, while KeyCheckM tests
		/// that every bit of code is present in data, which suits modifier flags.
		/// </summary>
		public static bool KeyCheck(this Keys data, Keys code) => (data & Keys.KeyCode) == code;
		public static bool KeyCheckM(Keys data, Keys code) => (data & code) == code;
	}

}

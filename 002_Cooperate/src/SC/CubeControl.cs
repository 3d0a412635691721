/*
 * Switches which cube is active and shows or hides the lines of nested banks on a page. Opening or
 * closing sets the Parent of a line's head and cubes to the page or to null, and recurses into
 * sub-lines found with CubeSearch.SearchBankHaving. OpenOpen marks top cubes open when their bank
 * is, or contains, a given bank.
 */
using System;
using System.Windows.Forms;

namespace Cooperate.SC
{
	internal static class CubeControl
	{
		/// <summary>
		/// At most one cube ends up on: the target if it is in the list, otherwise none.
		/// </summary>
		internal static void ActiveOn(ScData data, SetCube target)
		{
			var all = CubeSearch.GetSetCubes(data);
			foreach (var cb in all)
			{
				if (cb == target)
					cb.On = true;
				else
					cb.On = false;
			}
		}
		/// <summary>
		/// Throws when no line matches the cube's bank, which includes a cube that holds no bank.
		/// </summary>
		internal static void OpenChange(ScPage Sc, SetCube target)
		{
			var next = !target.Open;
			target.Open = next;
			var ln = CubeSearch.SearchBankHaving(target, Sc.Data);
			if (ln == null)
				throw new Exception();
			if (next)
				LineOpen(ln, Sc);
			else
				LineClose(ln, Sc);
		}
		/// <summary>
		/// Open sub-lines are attached first and then this line. Sub-lines under closed cubes stay
		/// hidden.
		/// </summary>
		internal static void LineOpen(CubeLineCC line, ScPage Sc)
		{
			//開く
			var cbs = line.Cubes;
			foreach (var c in cbs)
			{
				if (c.Open)
				{
					var l = CubeSearch.SearchBankHaving(c, Sc.Data);
					if (l != null)
						LineOpen(l, Sc);
				}
			}
			line.Head.Parent = Sc;
			foreach (var c in cbs)
				c.Parent = Sc;
		}
		/// <summary>
		/// Recurses into every sub-line whatever its cube's Open flag says, and leaves those flags
		/// unchanged, so reopening restores the same nested view.
		/// </summary>
		internal static void LineClose(CubeLineCC line, ScPage Sc)
		{
			//閉じる
			var cbs = line.Cubes;
			foreach (var cb in cbs)
			{
				var cl = CubeSearch.SearchBankHaving(cb, Sc.Data);
				if (cl != null)
					LineClose(cl, Sc);
			}
			line.Head.Parent = null;
			foreach (var c in cbs)
				c.Parent = null;
		}

		internal static void OpenOpen(IceDatas.IceBank bank, ScData data)
		{
			if (bank == null)
				throw new Exception();

			var cubes = data.Cubes;
			foreach (var c in cubes)
			{
				if (SearchBank(c, bank))
					c.Open = true;
			}
			return;
		}
		/// <summary>
		/// A top cube counts as a match if its bank equals the target or nests it at any depth.
		/// SearchInner descends only through child banks and skips other children.
		/// </summary>
		private static bool SearchBank(SetCube cb, IceDatas.IceBank bank)
		{
			var c1 = cb.SetImage as IceDatas.IceBank;
			if (c1 == null)
				return false;
			if (c1 == bank)
			{
				cb.Open = true;
				return true;
			}
			foreach (var n in c1.InDataList(false))
			{
				var c2 = n as IceDatas.IceBank;
				if (c2 == null)
					continue;
				if (SearchInner(c2, bank))
				{
					cb.Open = true;
					return true;
				}
			}
			return false;
		}
		private static bool SearchInner(IceDatas.IceBank c1, IceDatas.IceBank bank)
		{
			if (c1 == bank)
				return true;
			foreach (var n in c1.InDataList(false))
			{
				var c2 = n as IceDatas.IceBank;
				if (c2 != null && SearchInner(c2, bank))
					return true;
			}
			return false;
		}
	}
}

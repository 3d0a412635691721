/*
 * Lookups over a page's data: flatten its lines into lists of cubes or heads, and find the line
 * whose bank matches a cube's bank. GetSetCubes and GetSetHeads draw on TopLine, Lines and LinesS,
 * while SearchBankHaving searches Lines only and returns the first match.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Cooperate.SC
{
	internal static class CubeSearch
	{
		internal static List<SetCube> GetSetCubes(ScData data)
		{
			var ret = new List<SetCube>();
			var all = GetAllLines(data);
			foreach (var a in all)
				ret.AddRange(a.Cubes);
			return ret;
		}
		internal static List<SetHead> GetSetHeads(ScData data)
		{
			var ret = new List<SetHead>();
			var all = GetAllLines(data);
			foreach (var a in all)
				ret.Add(a.Head);
			return ret;
		}
		/// <summary>
		/// Collects Top, the top cubes and each line in Lines, but no line from LinesS.
		/// </summary>
		internal static List<UserControl> GetAllCubes(ScData data)
		{
			var ret = new List<UserControl>();
			ret.Add(data.Top);
			ret.AddRange(data.Cubes);
			foreach (var l in data.Lines)
			{
				ret.Add(l.Head);
				ret.AddRange(l.Cubes);
			}
			return ret;
		}
		internal static CubeLineCC SearchBankHaving(SetCube cb, ScData data)
		{
			// A cube holding something other than a bank returns null instead of reaching the
			// throwing overload.
			var im = cb.SetImage as IceDatas.IceBank;
			if (im == null)
				return null;
			return SearchBankHaving(im, data);
		}
		internal static CubeLineCC SearchBankHaving(IceDatas.IceBank bank, ScData data)
		{
			if (bank == null)
				throw new Exception();
			var lns = data.Lines;
			foreach (var l in lns)
			{
				if (l.MatchBank(bank))
					return l;
			}
			return null;
		}
		private static List<CubeLineCC> GetAllLines(ScData data)
		{
			var ret = new List<CubeLineCC>() { data.TopLine };
			ret.AddRange(data.Lines);
			ret.AddRange(data.LinesS);
			return ret;
		}
	}
}

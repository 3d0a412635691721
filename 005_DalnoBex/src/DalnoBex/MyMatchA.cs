/*
 * Runs a MyMatchB parser on a line and, only on success, passes the captured text to a callback.
 * It returns whether the parse matched, so callers can try several patterns in an if/else chain.
 */
using System;

namespace DalnoBex
{
	public static class MyMatchA
	{
		public static bool TagAction(string st, Action<string> act) => TagAction(st, act, false);

		public static bool TagAction(string st, Action<string> act, bool end)
		{
			if(MyMatchB.GetTag(st , out string core ,end)) { act(core); return true; }
			return false;
		}

		public static bool DoubleAction(string st , Action<string,string> act) => ActionTemplateLR(act, () => { return (MyMatchB.GetDouble(st, out string l, out string r), l, r); });

		/// <summary>
		/// With an empty word, the line must begin with "&gt;" after any spaces. For example, "
		/// &gt; next" passes "next".
		/// </summary>
		public static bool RightAction(string st , Action<string> act) => ActionTemplate(act, () => { return (MyMatchB.GetWordArrow(st, "", out string r), r); });

		public static bool WordEqualAction(string st , string word , Action<string> act) => ActionTemplate(act, () => { return (MyMatchB.GetWordEqual(st, word, out string r), r); });

		public static bool WordEqualMultiAction(string st, string[] ws , Action<string,string> act) => ActionTemplateLR(act, () => { return (MyMatchB.GetWordEqualMulti(st, ws, out string l, out string r), l, r); });

		/// <summary>
		/// func is evaluated exactly once, and act runs only when its flag is true. On a miss, the
		/// callback is never called with the null outputs.
		/// </summary>
		static bool ActionTemplate(Action<string> act, Func<(bool, string)> func)
		{
			var (ret, core) = func();
			if (ret) { act(core); }
			return ret;
		}

		static bool ActionTemplateLR(Action<string,string> act, Func<(bool, string,string)> func)
		{
			var (ret, coreL , coreR) = func();
			if (ret) { act(coreL , coreR); }
			return ret;
		}

	}
}

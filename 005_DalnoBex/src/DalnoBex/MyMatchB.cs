/*
 * Whole-line regex parsers for text lines: the tags "<name>" and "</name>", "word = value", ">
 * value" and "left > right". Every pattern is anchored with ^ and $ and allows whitespace around
 * the parts, so each one must match the entire line. Words are inserted into the pattern without
 * escaping, so regex metacharacters in them act as syntax. The out values are null whenever the
 * method returns false.
 */
using System.Text.RegularExpressions;

namespace DalnoBex
{
	public static class MyMatchB
	{
		public static bool CheckWord(string st,string word)
		{
			// Because word is not escaped, "a.b" also matches the line "axb".
			string pattern = "^[\\s]*" + word + "[\\s]*$";
			if (Regex.Match(st, pattern).Success) { return true; }
			return false;
		}


		public static bool CheckTag(string st, string word) => CheckTag(st , word, false);

		public static bool CheckEndTag(string st,string word) => CheckTag(st, word, true);

		public static bool CheckTag(string st, string word, bool end)
		{
			string pattern = end ? ("^[\\s]*</" + word + ">[\\s]*$") : ("^[\\s]*<" + word + ">[\\s]*$");
			if (Regex.Match(st, pattern).Success) { return true; }
			return false;
		}

		public static bool GetTag(string st,out string core) => GetTag(st, out core, false);

		public static bool GetTag(string st ,out string core,bool end)
		{
			// The capture is greedy, so "<a><b>" gives core "a><b". An empty tag "<>" does not
			// match, because .+ needs at least one character.
			string pattern = end ? ("^[\\s]*</(.+)>[\\s]*$") : ("^[\\s]*<(.+)>[\\s]*$");
			var match = Regex.Match(st, pattern);
			if (match.Success)
			{
				{
					core = match.Groups[1].Value;
					return true;
				}
			}
			core = null;
			return false;
		}

		public static bool GetWordEqual(string st , string word , out string right)
		{
			if (!Extend_None.IsNothing(st))
			{
				// The lazy value is followed by \s*$, which trims trailing spaces. For example, "
				// size = 10  " gives "10", and "a = b = c" with word "a" gives "b = c".
				Regex reg = new Regex("^[\\s]*" + word + "[\\s]*=[\\s]*(.+?)[\\s]*$");
				if (reg.IsMatch(st))
				{
					var match = reg.Match(st);
					if (match.Success)
					{
						right = match.Groups[1].Value;
						return true;
					}
				}
			}
			right = null;
			return false;
		}

		public static bool GetWordArrow(string st, string word, out string right)
		{
			if (!Extend_None.IsNothing(st))
			{
				Regex reg = new Regex("^[\\s]*" + word + "[\\s]*>[\\s]*(.+?)[\\s]*$");
				if (reg.IsMatch(st))
				{
					var match = reg.Match(st);
					if (match.Success)
					{
						right = match.Groups[1].Value;
						return true;
					}
				}
			}
			right = null;
			return false;
		}

		public static bool GetWordEqualMulti(string st, string[] ws , out string left , out string right)
		{
			if (!Extend_None.IsNothing(st))
			{
				// The words become alternatives inside one group, so left is whichever word
				// actually matched, and right is the trimmed value after the first "=".
				string m = MyText.CommonJoin(ws, "|");
				Regex reg = new Regex("^[\\s]*(" + m + ")[\\s]*=[\\s]*(.+?)[\\s]*$");
				if (reg.IsMatch(st))
				{
					var match = reg.Match(st);
					if (match.Success)
					{
						left = match.Groups[1].Value;
						right = match.Groups[2].Value;
						return true;
					}
				}
			}
			left = right = null;
			return false;
		}

		public static bool GetDouble(string st, out string left, out string right) => GetDouble(st, out left, out right, false, false);

		public static bool GetDouble(string st, out string left, out string right, bool leftE,bool rightE)
		{
			if (!Extend_None.IsNothing(st))
			{
				string leftP = leftE ? ".*?": ".+?";
				string rightP = rightE ? ".*?" : ".+?";
				// The lazy left side splits at the first ">": "a > b > c" gives left "a" and right
				// "b > c". Setting leftE or rightE lets that side be empty, as in "> x" or "a >".
				Regex reg = new Regex("^[\\s]*(" + leftP + ")[\\s]*>[\\s]*(" + rightP + ")[\\s]*$");
				if (reg.IsMatch(st))
				{
					var match = reg.Match(st);
					if (match.Success)
					{
						left = match.Groups[1].Value;
						right = match.Groups[2].Value;
						return true;
					}
				}
			}
			left = right = null;
			return false;
		}


		/// <summary>
		/// vctLeft true allows an empty left ("&gt; x" gives "" and "x"). vctLeft false allows an
		/// empty right ("a &gt;" gives "a" and "").
		/// </summary>
		public static bool GetDoubleE(string st, out string left, out string right,bool vctLeft)
		{
			if (!vctLeft) { return GetDouble(st, out left, out right, false, true); }
			else { return GetDouble(st, out left, out right, true, false); };
		}


	}
}

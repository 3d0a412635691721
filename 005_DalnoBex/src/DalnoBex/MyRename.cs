/*
 * Name and path helpers for making new files. MyRename formats numbers as "(n)" or as zero-padded
 * text. PathKeeper splits an existing path into directory, base name and extension so the file can
 * be renamed in place. PathFactory combines a directory and an extension with new base names.
 * RenameMaker produces numbered candidate names, advancing its counter, until one is free on disk
 * or in a list. PathFactChecker gives a PathFactory a status code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalnoBex
{
	public static class MyRename
	{
		/// <summary>
		/// For example, 3 becomes "(3)".
		/// </summary>
		public static string ToKakkoNum(int num) => "(" + num.ToString() + ")";

		public static string ToZeroNum(int num) => ToZeroNum(num, 2);

		/// <summary>
		/// Pads on the left with zeros up to count characters. ToZeroNum(7, 3) gives "007", and
		/// numbers already count or more characters long are returned unchanged, so 1234 with count
		/// 2 stays "1234".
		/// </summary>
		public static string ToZeroNum(int num, int count)
		{
			string output = num.ToString();

			if (output.Length < count)
			{
				char[] outArray = new char[count];
				for (int i = 0; i < outArray.Length; i++)
				{
					outArray[i] = '0';
				}
				char[] insArray = output.ToArray();
				Array.Copy(insArray, 0, outArray, count - insArray.Length, insArray.Length);
				output = new string(outArray);
			}

			return output;
		}
	}

	public class PathFactChecker
	{
		PathFactory Fact;

		/// <summary>
		/// Left at 0 (all OK) unless Check records -1 for a null factory, 1 for a null Dir, or 2
		/// for a null EX. A factory with both Dir and EX set therefore reports IsAllOK.
		/// </summary>
		int NothingCode;
		const int allOKnum = 0;
		const int thrownum = -1;
		const int nodirnum = 1;
		const int noexnum = 2;

		public PathFactChecker(PathFactory pf)
		{
			Fact = pf;
			Check();
		}

		private void Check()
		{
			if(Fact == null)
			{
				NothingCode = thrownum;
				return;
			}
			string dir = Fact.Dir;
			if (dir == null)
			{
				NothingCode = nodirnum;
				return;
			}
			if (DirCheck(dir)) { return; }
			if(Fact.EX == null)
			{
				NothingCode = noexnum;
				return;
			}

		}

		private bool DirCheck(string dir)
		{
			return false;
		}

		public bool IsAllOK
		{
			get
			{
				return NothingCode == allOKnum;
			}
		}

	}

	public class PathFactory
	{
		public string Dir { get; set; }
		public string EX { get; set; }

		public PathFactory() { }

		/// <summary>
		/// For "img/a.png", Dir is "img" and EX is ".png", including the dot. A null path leaves
		/// both properties null.
		/// </summary>
		public PathFactory(string path)
		{
			if(path == null) { return; }
			Dir = System.IO.Path.GetDirectoryName(path);
			EX = System.IO.Path.GetExtension(path);
		}

		public void SetSide(string path)
		{
			Dir = System.IO.Path.GetDirectoryName(path);
			EX = System.IO.Path.GetExtension(path);
		}

		public void SetSide(string dir,string ex)
		{
			this.Dir = dir;
			this.EX = ex;
		}

		/// <summary>
		/// EX already carries its dot, so hd is only the base name: "b" gives "img/b.png".
		/// </summary>
		public string GetNewPath(string hd)
		{
			return System.IO.Path.Combine(Dir, hd + EX);
		}

		public string GetNewPath(string hd,string ex)
		{
			return System.IO.Path.Combine(Dir, hd + ex);
		}

		/// <summary>
		/// Each call moves Dir one level deeper, so later GetNewPath calls land in that subfolder.
		/// </summary>
		public void DirctoryNext(string under)
		{
			Dir = System.IO.Path.Combine(Dir, under);
		}

	}

	public class PathKeeper
	{
		public string Full { get; set; }
		public string Dir { get; set; }

		public string Head { get; set; }
		public string EX { get; set; }

		/// <summary>
		/// A null path leaves every property null, so IsNullError is true and GetRenamePath has no
		/// directory to use.
		/// </summary>
		public PathKeeper(string path)
		{
			if(path == null) { return; }

			this.Full = path;
			this.Dir = System.IO.Path.GetDirectoryName(path);
			this.Head = System.IO.Path.GetFileNameWithoutExtension(path);
			this.EX = System.IO.Path.GetExtension(path);
		}


		public string GetWithoutEx()
		{
			if (IsNullError) { return "Error"; };
			return System.IO.Path.Combine(Dir, Head);
		}

		/// <summary>
		/// The new name keeps the original extension and directory. For "img/a.png" and "b", the
		/// result is "img/b.png", joined with the platform separator.
		/// </summary>
		public string GetRenamePath(string newHead)
		{
			return System.IO.Path.Combine(Dir, newHead + EX);
		}

		//エラーがあるかどうかを判定するメソッド
		public bool ErrorCheck()
		{
			if (IsNullError) { return true; }
			else if (IsMissingError) { return true; }
			else { return false; };
		}

		//パスがそもそもNULLであるというエラー（エラーの中でも最悪）
		public bool IsNullError
		{
			get { return Full == null; }
		}

		//パスのファイルが存在しない
		public bool IsMissingError
		{
			// File.Exists returns false for a null path, so a null path also counts as missing.
			// ErrorCheck tests the null case first.
			get { return !System.IO.File.Exists(Full); }
		}

	}

	public class RenameMaker
	{
		public string Front { get; set; }
		public string Back { get; set; }
		public int Count { get; set; }

		public RenameMaker(string f, string b, int c)
		{
			this.Front = f;
			this.Back = b;
			this.Count = c;
		}

		public RenameMaker(string f, string b) : this(f, b, 0) { }

		public RenameMaker(string f) : this(f,null,0) { }

		/// <summary>
		/// The counter is 0 at the start, so no number is added the first time. With Front "a" and
		/// Back ".png", calls give "a.png", then "a(1).png", then "a(2).png".
		/// </summary>
		public string GetKakkoAndNext()
		{
			string f = (this.Front != null ? this.Front : "");
			string b = (this.Back != null ? this.Back : "");
			string c = (this.Count > 0 ? MyRename.ToKakkoNum(this.Count) : "");
			string ret = f + c + b;
			this.Count++;
			return ret;
		}

		public string GetZeroNumAndNext()
		{
			string f = (this.Front != null ? this.Front : "");
			string b = (this.Back != null ? this.Back : "");
			//zero形式は、０なしも「０」を付加する。
			string ret = f + MyRename.ToZeroNum(this.Count) + b;
			this.Count++;
			return ret;
		}

		public string CheckAndGetKakkoPath()
		{
			// Tries at most 1000 names and returns the first one that does not exist on disk, or
			// null if all exist. Count keeps advancing, so a later call resumes after the last
			// candidate. A relative Front is checked against the current working directory.
			for (int i = 0; i < 1000; i++)
			{
				string next = GetKakkoAndNext();
				if (!System.IO.File.Exists(next)) { return next; };
			}
			return null;
		}

		public string CheckAndGetKakkoPathRefList(List<string> list)
		{
			for (int i = 0; i < 1000; i++)
			{
				string next = GetKakkoAndNext();
				// The name is compared with the list using the default string equality, which is
				// case-sensitive.
				if (!list.Contains(next)) { return next; };
			}
			return null;
		}

	}
}

/*
 * Makes random alphanumeric strings of a given length, using one shared Random that is created on
 * the first call.
 */
using System;

namespace DalnoBex
{
	public static class MyRandom
	{
		static System.Random random;

		public static string Get(int count)
		{
			if (random == null)
			{
				random = new System.Random();
			}

			string seed1 = "0123456789";
			string seed2 = "ABCDEFGHIJKLNMOPQRSTUVWXYZ";
			string seed3 = "abcdefghijklnmopqrstuvwxyz";

			// The combined pool has 62 characters. Next's upper bound is exclusive, so each index
			// falls in 0..61. A count of 0 gives an empty string, and a negative count throws when
			// the array is created.
			string all = seed1 + seed2 + seed3;

			char[] charArray = new char[count];

			for (int i = 0; i < count; i++)
			{
				var num = random.Next(0, all.Length);
				charArray[i] = all[num];
			}

#pragma warning disable CA1062 // 引数を検証します
			return new string(charArray);
#pragma warning restore CA1062 // 引数を検証します
		}
	}
}

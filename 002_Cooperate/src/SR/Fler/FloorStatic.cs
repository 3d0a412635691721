/*
 * Finds the end of the rows nested under row r: the index just before the next row at or above r's
 * depth, or the last index.
 */
using System;

namespace Cooperate.SR.Fler
{
  static class FloorStatic
  {
    /// <summary>
    /// 次の比較要素が低くなるまで、移動した数値を返す
    /// </summary>
    internal static int NextDeepEnd(byte[] data, int r)
    {
      if (false == DalnoBex.Extend_Once.IndexContains(data, r)) { throw new System.Exception(); }

      byte d = data[r];

      for (int i = r + 1; i < data.Length; i++)
      {
        if (d >= data[i])
        {
          return i - 1;
        }
      }


      return data.Length - 1;
    }

  }
}

/*
 * Supplies row and column counts for laying out the floor view, and step-to-neighbour lookups over
 * the list of visible row indexes.
 */
using System;
using System.Linq;

namespace Cooperate.SR.Fler
{
  /// <summary>
  /// 描画破線などを設定するのに使っていた
  /// </summary>
  class FloorInfoUnit
  {
    private SrFloorData Floor;
    private SrUnit unit;
    private FloorBaseUnit Base { get { return unit.FL.Base; } }

    internal FloorInfoUnit(SrData dt, SrLocal local, SrUnit uni)
    {
      this.Floor = dt.Floor;
      this.unit = uni;
    }

    internal int GetViewCount()
    {
      return Base.GetViewdexs().Length;
    }

    internal int GetFullCount()
    {
      return Floor.GetFloor().Length;
    }

    /// <summary>
    /// 描画エリアでブロックがあれば、一番大きい横幅を基準にした予備空間の横幅を返す
    /// </summary>
    internal int GetXCount()
    {
      // Returns one past the largest cube X, or 0 with no cubes: X values 0, 2 and 5 give 6, and
      // GetXRevCount then adds 3 for 9.
      var counts = unit.Dat.GetFloorCubes().Select(cb => cb.X);

      if (counts.Count() > 0) { return counts.Max() + 1; } else { return 0; }
    }

    /// <summary>
    /// 描画エリアをブロックの幅から計算して左からおく位置をずらす
    /// </summary>
    internal int GetXRevCount()
    {
      const int vita = 3;
      int preSpace = GetXCount() + vita;


      return preSpace;
    }

    /// <summary>
    /// 描画エリアをブロックの高さから計算して上からおく位置をずらす
    /// </summary>
    internal int GetVYRevCount()
    {
      const int vita = 1;
      int preSpace = GetViewCount() + vita;

      return preSpace;
    }

  }

  /// <summary>
  /// FloorInfoUnitのもつ多くの機能のうち、一部の機能で非常に解釈がむずかしいものがあったので
  /// 不特定に利用しないように、機能限定して疎結合した
  /// </summary>
  class FloorSlideUnit : SrUnderUnit
  {

    internal RowSlideObject GetSlide()
    {
      return new RowSlideObject(unit.FL.Base.GetViewdexs());
    }

  }

  class RowSlideObject
  {
    private int[] ArrayV;

    internal RowSlideObject(int[] view)
    {
      ArrayV = view;
    }

    /// <summary>
    /// Returns the view index after n, staying on the last entry at the end; n must be in the array
    /// or an exception is thrown. For [0,3,5], GetNext(0) is 3 and GetNext(5) is 5.
    /// </summary>
    internal int GetNext(int n)
    {
      var first = System.Array.IndexOf(ArrayV, n);
      if (first < 0)
      {
        throw new System.Exception();
      }

      first += 1;

      if (DalnoBex.Extend_Once.IndexContains(ArrayV, first))
      {
        return ArrayV[first];
      }
      else
      {
        return ArrayV[ArrayV.Length - 1];
      }
    }

    /// <summary>
    /// Mirrors GetNext, except that stepping before the first entry yields 0 rather than the first
    /// entry.
    /// </summary>
    internal int GetBack(int n)
    {
      var first = System.Array.IndexOf(ArrayV, n);
      if (first < 0)
      {
        throw new System.Exception();
      }

      first -= 1;

      if (DalnoBex.Extend_Once.IndexContains(ArrayV, first))
      {
        return ArrayV[first];
      }
      else
      {
        return 0;
      }
    }
  }
}

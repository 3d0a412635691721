/*
 * Deletes a floor row together with the deeper rows nested under it. Erase validates the row,
 * measures the span with FloorStatic.NextDeepEnd and shrinks the parallel depth and open arrays.
 * It then hands the same start row and count to CubePunisher so cubes, regions and filters follow
 * the removed rows.
 */
using System.Linq;

namespace Cooperate.SR.Fler
{
  class FloorEraseUnit
  {
    /// <summary>フロアの情報参照</summary>
    private SrFloorData Floor;
    private SrUnit unit;

    internal FloorEraseUnit(SrData dt, SrLocal local, SrUnit uni)
    {
      this.Floor = dt.Floor;
      this.unit = uni;
    }

    internal void Erase(int viewRow)
    {
      if (CheckCanErase(viewRow)) 
      {
        int deleteRangeCount = EraseRange(viewRow);
        int ro = unit.FL.Base.RowChangeFull(viewRow);
        RemoveFloor(ro, deleteRangeCount);
        
        CubePunisher peni = new CubePunisher(false, unit);
        peni.DeflateCube(ro, deleteRangeCount);
        peni.DeflateRegions(ro, deleteRangeCount);//preFloorより先でデリケートな作業
        peni.DeflateFilts(ro, deleteRangeCount);
      }
    }

    /// <summary>
    /// Both lists lose the same span, so depths and open flags stay index-aligned, and SetNewAll
    /// replaces them together.
    /// </summary>
    void RemoveFloor(int r, int count)
    {
      var data = Floor.GetFloor().ToList();
      data.RemoveRange(r, count);
      var open = Floor.GetOpens().ToList();
      open.RemoveRange(r, count);

      Floor.SetNewAll(data.ToArray(), open.ToArray());

    }

    internal bool CheckCanErase(int viewRow)
    {
      var data = Floor.GetFloor();
      int erR = EraseRange(viewRow);
      int fullRow = unit.FL.Base.RowChangeFull(viewRow);

      // EraseRange returns 0 for a row outside the floor; a non-negative such row still passes this check.
      // RemoveRange with a count of 0 then does nothing.
      if (fullRow < 0 || data.Length < erR + 1)
      {
        return false;
      }

      return true;
    }
    int EraseRange(int viewRow)
    {
      byte[] data = Floor.GetFloor();
      int r = unit.FL.Base.RowChangeFull(viewRow);

      if (DalnoBex.Extend_Once.IndexContains(data, r))
      {
        // Counts row r plus its deeper successors: for depths [0,1,2,1,0] and r = 1, NextDeepEnd
        // gives 2, so 2 rows are removed.
        var c = FloorStatic.NextDeepEnd(data, r) - r + 1;
        if(0 < c)
        {
          return c;
        }
      }

      return 0;
    }

  }
}

/*
 * Reads and toggles the open flag of a floor row and decides whether a row has nested rows it
 * could open.
 */
namespace Cooperate.SR.Fler
{
  class FloorOpenUnit
  {
    /// <summary>フロアの情報参照</summary>
    private SrFloorData Floor;
    private SrUnit unit;

    internal FloorOpenUnit(SrData dt, SrLocal local, SrUnit uni)
    {
      this.Floor = dt.Floor;
      this.unit = uni;
    }

    /// <summary>
    /// 情報の入れ替え
    /// </summary>
    internal bool Check_And_Change(int r)
    {
      //フロア情報
      var src_set = Floor.GetFloor();
      var op_oed = Floor.GetOpens();

      
      if (DalnoBex.Extend_Once.IndexContains(src_set, r))
      {
        op_oed[r] = !op_oed[r]; return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// True only when the row right after r is deeper: for depths [0,1,0], r = 0 passes and r = 1
    /// fails.
    /// </summary>
    internal bool CheckCanOpen(int r)
    {
      var data = Floor.GetFloor();

      if (DalnoBex.Extend_Once.IndexContains(data, r))
      {
        var nx = FloorStatic.NextDeepEnd(data, r);
        if (r < nx)
        {
          return true;
        }
      }
      return false;
    }

  }
}

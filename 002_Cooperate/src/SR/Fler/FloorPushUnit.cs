/*
 * Inserts a row into the floor and shifts dependent data to match. InsertPush places a row at a
 * view position with the depth of the row it displaces, and InsertUnderPush places one beneath an
 * existing row. Both convert view rows to full rows and insert into the depth and open arrays
 * together through FloorPush, with the new row closed. They then let CubePunisher push cubes,
 * regions and filters around the inserted row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cooperate.SR.Fler
{
  class FloorPushUnit
  {
    private SrFloorData Floor;
    private SrUnit unit;

    internal FloorPushUnit(SrData dt, SrLocal local, SrUnit uni)
    {
      this.Floor = dt.Floor;
      this.unit = uni;
    }


    internal void InsertPush(int viewRow)
    {
      int r;
      byte deep;
      byte[] flr;
      bool[] ops;

      if (false == RowChangePlus_AndCheck(viewRow, out r, out deep, out flr, out ops))
      {
        return;
      }
      else
      {
        FloorPush(r, deep, flr, ops);
        OtherPush(r);
      }
    }
    bool RowChangePlus_AndCheck(int viewRow, out int row, out byte deep, out byte[] flr, out bool[] ops)
    {
      //フロアデータの全体を取得
      //座標の変換
      //親の階層を取得（走査していない親もあるので郡全体で代入）
      Floor.GetDatas(out flr, out ops);
      row = unit.FL.Base.RowChangeFull(viewRow);

      // A full row of -2 is turned into the length of the floor, so the row is appended after the
      // last one.
      if (-2 == row)
      {
        row = flr.Length;
      }

      // == == == ==

      //親の階層取得
      if (DalnoBex.Extend_Once.IndexContains(flr, row))
      {
        deep = flr[row];
      }
      else
      {
        deep = 0;
      }


      // == == == ==
      return CheckPlusContain(row, flr);
    }

    /// <summary>
    /// Accepts 0 through Length inclusive, the positions where an insert is possible; every
    /// negative row fails.
    /// </summary>
    bool CheckPlusContain(int r, Array flr)
    {
      if (-1 < r && r < flr.Length + 1)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    void FloorPush(int r, byte deep, byte[] flr, bool[] ops)
    {
      if (false == CheckPlusContain(r, flr)
        || false == CheckPlusContain(r, ops))
      {
        throw new Exception();
      }

      List<byte> fList = flr.ToList();
      List<bool> oList = ops.ToList();

      fList.Insert(r, deep);
      oList.Insert(r, false);

      Floor.SetNewAll(fList.ToArray(), oList.ToArray());
    }

    void OtherPush(int r)
    {
      CubePunisher peni = new CubePunisher(false, unit);
      peni.PushCube(r);
      peni.PushRegions(r);
      peni.PushFilts(r);
    }

    void OtherPushOpenUp(int r)
    {
      CubePunisher peni = new CubePunisher(false, unit);
      peni.PushCube(r);
      peni.PushRegions(r - 1);
      peni.PushFilts(r - 1);
    }

    internal void InsertUnderPush(int viewRow)
    {
      //座標の変換
      int r = unit.FL.Base.RowChangeFull(viewRow);
      if (0 > r) { return; }


      //フロアの取得
      byte[] flr;
      bool[] cols;
      Floor.GetDatas(out flr, out cols);


      //フロアの階層
      if (false == DalnoBex.Extend_Once.IndexContains(flr, r)) { throw new Exception(); }
      byte nowDeep = flr[r];


      // == == == ==


      byte currentDeep;
      // An open row gets a child directly below with depth + 1; a closed row gets a sibling after
      // its whole nested span. For depths [0,1,1,0] and r = 0, NextDeepEnd is 2, so a depth-0 row
      // goes in at 3.
      int insrt;

      //閉じているなら開きもとの下につける、開いているなら閉じてくるのをひたすら待つ
      if (cols[r])
      {
        currentDeep = (byte)(nowDeep + 1);

        insrt = r + 1;

        FloorPush(insrt, currentDeep, flr, cols);
        OtherPushOpenUp(insrt);
      }
      else
      {
        currentDeep = nowDeep;

        insrt = FloorStatic.NextDeepEnd(flr, r) + 1;

        FloorPush(insrt, currentDeep, flr, cols);
        OtherPushOpenUp(insrt);
      }
    }

  }
}

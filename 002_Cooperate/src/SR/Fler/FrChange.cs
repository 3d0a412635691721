/*
 * Converts x and y coordinates between floor address forms, steered by AcOption. Each option field
 * is a bit set: 0x01 enables the inbound step and 0x02 the outbound step. AddressChangePnit
 * applies, in order, the PreChange input conversion, the CoreChange row mapping (y only), the
 * Ceiling fix for negative values and the PreChange output conversion. AddressChangePnit_Region
 * builds presets for it and converts a rectangle's corners, switching options between the top-left
 * and the bottom-right corner.
 */
using System.Drawing;

namespace Cooperate.SR.Fler
{
  //█████
  //基本的な座標ルール
  //−２= 1行目の上
  //−１= 最終行の下
  //0 = 最終行（必要に応じてプラス２行生成される）

  /// <summary>
  /// フロアにて生成要素を含めた座標と、生成要素に含まれていない座標の変換オブジェクト
  /// </summary>
  class AddressChangePnit
  {
    /// <summary>フロアの情報参照</summary>
    private SrFloorData Floor;

    private SrUnit unit;

    internal AddressChangePnit(SrData dt, SrLocal local, SrUnit uni)
    {
      this.Floor = dt.Floor;
      this.unit = uni;
    }

    /// <summary>
    /// アドレスの変更処理
    /// </summary>
    internal int TotalChangeX(int x, AcOption opt)
    {
      //項目入力
      if(InCheck(opt.PreChange))
      {
        x = PreAddress.AllToCompo(x);
      }

      //項目変更
      if (x < 0)
      {
        if (InCheck(opt.Ceiling))
        {
          // With the Ceiling inbound bit, -1 becomes 0; other negatives pass through unchanged.
          if (x == -1)
          {
            x = 0;
          } 
        }
      }


      //項目出力
      if(OutCheck(opt.PreChange))
      {
        //アプローチのためのアドレス変更
        if (0 <= x || opt.OutAbsolute)
        {
          // Runs only for non-negative x or when OutAbsolute is set; negative values otherwise
          // stay as markers.
          x = PreAddress.CompoToAll(x);
        }
      }


      return x;
    }

    /// <summary>
    /// アドレスの変更処理
    /// </summary>
    internal int TotalChangeY(int y, AcOption opt)
    {
      //項目入力
      if (InCheck(opt.PreChange))
      {
        y = PreAddress.AllToHead(y);
      }

      //項目入力
      if (InCheck(opt.CoreChange))
      {
        y = unit.FL.Base.RowChangeFull(y, opt.ClosingUnder);
      }
      else if (OutCheck(opt.CoreChange))
      {
        y = unit.FL.Base.RowChangeView(y, opt.GetNearView);
      }


      //項目変更
      if (y < 0)
      {
        y = Ceiling(y, opt);
      }


      //項目出力
      if (OutCheck(opt.PreChange))
      {
        y = OutCorrectCheck(y, opt.OutAbsolute);
      }


      return y;
    }
    /// <summary>
    /// When both bits are set (Ceiling = 3), only the inbound branch runs, so -2 is left as it is.
    /// The outbound branch maps -2 to the last floor index, e.g. 9 for a 10-row floor.
    /// </summary>
    int Ceiling(int y, AcOption opt)
    {
      if (InCheck(opt.Ceiling))
      {
        if (y == -1) { y = 0; }
        return y;
      }
      else if
        (OutCheck(opt.Ceiling))
      {
        if (y == -2) { y = Floor.GetFloor().Length - 1; }
        return y;
      }
      else
      {
        return y;
      }
    }
    int OutCorrectCheck(int y, bool absolute)
    {
      if (y < 0 && false == absolute)
      {
        return y;
      }
      else
      {
        return PreAddress.HeadToAll(y);
      }
    }



    static bool InCheck(int flag)
    {
      return 0 < (flag & 0x01);
    }
    static bool OutCheck(int flag)
    {
      return 0 < (flag & 0x02);
    }

  }



  /// <summary>
  /// フロア内のブロックの選択領域を入力において計算の土台となる座標を統一して計算する
  /// </summary>
  class AddressChangePnit_Region
  {
    AddressChangePnit prnt;

    internal AddressChangePnit_Region(AddressChangePnit p)
    {
      prnt = p;
    }

    internal int GetPinPoint(Point p, bool IsX, bool Oppo)
    {
      int x = p.X;
      int y = p.Y;


      //項目入力
      AcOption	opt = GetPresetAssign(false);

      // Oppo switches the preset to the settings used for bottom-right corners.
      if(Oppo)
      {
        OptChange(opt, false);
      }


      if (IsX)
      {
        return prnt.TotalChangeX(x, opt);
      }
      else
      {
        return prnt.TotalChangeY(y, opt);
      }
    }

    /// <summary>全体座標から選択領域の入力座標に当てはめる</summary>
    internal Rectangle MapToRegion(Rectangle prime, bool reverse)
    {
      int left 	= prime.X;
      int up 		= prime.Y;
      int right 	= prime.Right;
      int bottom	= prime.Bottom;


      AcOption opt = GetPresetAssign(reverse);



      int left2 = prnt.TotalChangeX(left, opt);
      int up2 	= prnt.TotalChangeY(up, opt);

      // Right and bottom use modified options. Without reverse, Ceiling becomes outbound-only and
      // ClosingUnder is set, so a -2 bottom maps to the last floor row; with reverse, GetNearView
      // is set for the view mapping.
      OptChange(opt, reverse);

      int right2 	= prnt.TotalChangeX(right, opt);
      int bottom2 = prnt.TotalChangeY(bottom, opt);


      return new Rectangle(left2, up2, right2 - left2, bottom2 - up2);
    }


    AcOption GetPresetAssign(bool reverse)
    {
      if(false == reverse)
      {
        return Preset1();
      }
      else
      {
        return Preset1Reverse();
      }

    }

    void OptChange(AcOption opt, bool reverse)
    {
      if(false == reverse)
      {
        opt.Ceiling = 2;
        opt.ClosingUnder = true;
      }
      else
      { 
        opt.GetNearView = true;
      }
      
    }

    static AcOption Preset1()
    {
      return new AcOption() 
      { PreChange = 1, CoreChange = 1, Ceiling = 1, };
    }
    /// <summary>
    /// Outbound preset with no Ceiling fix; its y path goes through RowChangeView.
    /// </summary>
    static AcOption Preset1Reverse()
    {
      return new AcOption()
      { PreChange = 2, CoreChange = 2, Ceiling = 0, };
    }

  }
}

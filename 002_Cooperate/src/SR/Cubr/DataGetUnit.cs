/*
 * Gathers the data stored in cubes and packages it as views for display. Column requests walk a
 * whole column from the end row down to row 0. Grouped runs of cubes come from the group data in
 * one block, and lone non-bank cubes are taken singly. The result is wrapped in a CipeBank for
 * CipeConvert. Position requests resolve the cube at a stored coordinate: a bank cube gathers the
 * non-bank cubes below it, while other cubes convert their own data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ImageCD;

namespace Cooperate.SR.Cubr
{
    class DataGetUnit
    {
        SrData data = null;
        SrLocal lcl = null;
        SrUnit unit;

        internal DataGetUnit(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
            lcl = local;
            unit = uni;
        }

        //Get 
        internal CipeView GetSimpleView(int x)
        {
            // A column outside the floor's X count yields an empty view rather than null.
            var lt = GetForCompo(x);
            if (lt == null) { return new CipeView(); }
            return CipeConvert.ToOneView(lt);
        }
        internal CipeByte GetSimpleByte(int x)
        {
            // Unlike GetSimpleView, a column outside the X count throws here.
            var lt = GetForCompoData(x);
            if(lt == null) { throw new Exception(); }
            return CipeConvert.ToOneByte(lt);
        }

        //ドキュメント用
        internal System.Drawing.Size GetSize()
        {
            return data.MySize;
        }

        // これはぶっちゃけない
        internal List<CipeView> GetData_Cipe()
        {
            // Chooses by the map part under the view pointer: a cell gives the list for that cube,
            // a column gives one merged view, and any other part gives null.
            var nw = lcl.VP.GetPart();
            if (nw == MapPart.OurSelf)
            {
                var tp = lcl.VP.GetXY();
                var ltc = GetContC(tp);
                return ltc;
            }
            else if (nw == MapPart.Compo)
            {
                var a = GetSimpleView(lcl.VP.GetX());
                return new List<CipeView> { a };
            }
            return null;
        }

        private List<CipeView> GetContC(System.Drawing.Point XY)
        {
            SrCube cb = unit.CB.Get.GetSelected_FromXY(XY);
            if (cb != null)
            {
                if (cb.IsBank)
                {
                    return GetBankUnderC(cb);
                }
                else
                {
                    // A non-bank cube without data gives an empty list, while no cube at all gives
                    // null, so callers can tell the two cases apart.
                    if (cb.MyData != null)
                    {
                        return CipeConvert.ToViewSet(cb.MyData);
                    }
                    else
                    {
                        return new List<CipeView>();
                    }
                }
            }
            return null;
        }

        private List<CipeView> GetBankUnderC(SrCube cb)
        {
            int x = cb.X;
            int y = cb.Y;
            byte[] ary = data.Floor.GetFloor();
            if (DalnoBex.Extend_Once.IndexContains(ary, y))
            {
                // Rows from just below the bank down to the row NextDeepEnd returns are collected;
                // a bank at row 4 with end 9 scans rows 5 to 9.
                int end = Fler.FloorStatic.NextDeepEnd(ary, y);
                //ドキュメントデータ的にいつもfullY以上なのでそのまま使っても大丈夫。
                var cbs = GetUnderCubes(x, y + 1, end);//基本下部をGet

                CipeBank bk = new CipeBank();
                foreach (var cube in cbs)
                {
                    if (cube.MyData != null)
                    {
                        bk.Datas.Add(cube.MyData);
                    }
                }
                return CipeConvert.ToViewSet(bk);
            }
            return null;
        }

        // Compo
        private List<CipeView> GetForCompo(int x)
        {
            int ct = unit.FL.Info.GetXCount();
            if (-1 < x && x < ct)
            {
                int FC = unit.FL.Info.GetFullCount();

                CipeBank bk = new CipeBank();
                foreach (var cb in GetUnderCubes2(x, 0, FC - 1))
                {
                    if (cb.MyData != null)
                    {
                        bk.Datas.Add(cb.MyData);
                    }
                }
                return CipeConvert.ToViewSet(bk);
            }
            return null;
        }
        private List<CipeData> GetForCompoData(int x)
        {
            int ct = unit.FL.Info.GetXCount();
            if (-1 < x && x < ct)
            {
                int FC = unit.FL.Info.GetFullCount();

                List<CipeData> ans = new List<CipeData>();
                foreach (var cb in GetUnderCubes2(x, 0, FC - 1))
                {
                    if (cb.MyData != null)
                    {
                        ans.Add(cb.MyData);
                    }
                }
                return ans;
            }
            return null;
        }

        private IEnumerable<SrCube> GetUnderCubes(int x, int start, int end)
        {
            // Keeps non-bank cubes in the row range whose filter does not hit at (1,1), and orders
            // them with the highest row first.
            var tg =
                data.Cubes.Where(c => c.X == x && (start - 1) < c.Y && c.Y < (end + 1) &&
                    !c.IsBank).Where(
                    c =>
                        {
                            var fdt = unit.FT.List.GetFilt_FromFull(c.Y);
                            if (fdt != null && fdt.CheckHit(1, 1)) { return false; }
                            return true;
                        }).OrderByDescending(c => c.Y);
            return tg;
        }
        private IEnumerable<SrCube> GetUnderCubes2(int x, int start, int end)
        {
            List<SrCube> lt = new List<SrCube>();
            // Walks from end down to start. A row inside a group adds the whole group, reversed,
            // and sets i to GetGroupTopY's row, so the loop goes on at that row minus one.
            for (int i = end; (start - 1) < i; i--)
            {
                if (unit.GP.Data.HitCheck(x, i))
                {
                    var lC = unit.GP.Data.GetCubesInGroup(x, i);
                    lC.Reverse();
                    lt.AddRange(lC);

                    int nX = unit.GP.Data.GetGroupTopY(x, i);
                    i = nX;
                }
                else
                {
                    var cb = unit.CB.Get.GetSelected_FromXY(x, i);
                    if (cb != null && !cb.IsBank)
                    {
                        lt.Add(cb);
                    }
                }
            }
            return lt;
        }
    }
}

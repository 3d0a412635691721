/*
 * Manages groups, which are regions stored in data.Groups. GroupListUnit turns the current
 * selection into a group and deletes groups. GroupDataUnit finds the group that covers a grid
 * point and the non-bank cubes inside it. GetCubesInGroup and GetGroupTopY throw when no group
 * covers the point, so a point should pass HitCheck first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cooperate.SR
{
    class GroupManeger
    {
        SrData data;SrLocal lcl;SrUnit unit;

        internal GroupListUnit List = new GroupListUnit();
        internal GroupDataUnit Data = new GroupDataUnit();

        internal GroupManeger(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;lcl = local;unit = uni;
            List.DataSet(data, lcl, unit);
            Data.DataSet(data, lcl, unit);
        }

    }

    class GroupListUnit : SrUnderUnit
    {
        internal void CreateNewGroup()
        {
            RegionData rg = lcl.SelectRegion;
            // An empty selection only posts a status message and creates nothing.
            if (rg.IsEmpty) { unit.Rel.State("選択領域がありません");return; }
            Create_Step2(rg);
            lcl.SelectRegion.Reset();
            unit.Rel.MainReload_Region();
        }

        private void Create_Step2(RegionData rg)
        {
            // The group gets its own RegionData, filled by DataCopy, because lcl.SelectRegion is
            // reset right after.
            RegionData rgCopy = new RegionData();
            rgCopy.DataCopy(rg);

            GroupData gp = new GroupData();
            gp.Region= rgCopy;
            data.Groups.Add(gp);
        }


        internal void DeleteGroup(GroupData gp)
        {
            List<GroupData> gpList = data.Groups;

            if (gpList.Contains(gp))
            {
                gpList.Remove(gp);
                return;
            }
            // Reached only when gp is not in data.Groups; nothing is removed.
            unit.Rel.State("エラー:グループ削除");
        }

    }

    class GroupDataUnit : SrUnderUnit
    {
        internal bool HitCheck(int x,int y)
        {
            return GetGroup(x, y) != null;
        }

        private RegionData GetGroup(int x, int y)
        {
            
            List<RegionData> regions = unit.Dat.GetGroupRegions();
            foreach (RegionData rd in regions)
            {
                System.Drawing.Rectangle rect = rd.GetPointRect();
                //少しハンパに余裕を持たせる
                if (rect.X - 1 < x && x < rect.Right + 1 && rect.Y - 1 < y && y < rect.Bottom + 1)
                {
                    return rd;
                }

            }

            return null;
        }

        internal List<SrCube> GetCubesInGroup(int x,int y)
        {
            RegionData rd = GetGroup(x, y);
            if (rd == null) { throw new Exception(); }//お前が呼ぶな

            System.Drawing.Rectangle rect = rd.GetPointRect();
            // Uses the same inclusive bounds as GetGroup, and drops bank cubes.
            return unit.Dat.GetFloorCubes()
                .Where(cb => rect.X - 1 < cb.X && cb.X < rect.Right + 1 && rect.Y - 1 < cb.Y && cb.Y < rect.Bottom + 1)
                .Where(cb=> cb.IsBank==false).ToList();
        }


        internal int GetGroupTopY(int x, int y)
        {
            RegionData rd = GetGroup(x, y);
            if (rd == null) { throw new Exception(); }//お前が呼ぶな

            return rd.GetPointRect().Top;
        }


    }
}

/*
 * Builds the grid of SrCube cells and a per-row floor table from the tree of a root IceBank. The
 * root's items fill row 0, one column each. For every item that is a bank, GetOneFloor lists the
 * nesting depth of its descendants, and FloorIntegration merges those lists into one level per
 * row. Arround_Under2 then places each descendant in its bank's column, at the next row of
 * matching level. GoOperation must run before GetData, which throws while Floor is unset.
 */
using ImageCD;
using IceDatas;
using Cooperate.SR.Cubr;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cooperate.SR
{
    //SR
    //フロア情報取得、
    //立方体情報取得

    class FloorCubeCreater
    {
        IceBank PrimeBank;
        SrUnit unit;

        byte[] Floor;
        List<SrCube> Cubes = new List<SrCube>();

        internal FloorCubeCreater(IceBank m, SrUnit uni)
        {
            PrimeBank = m;
            if (PrimeBank == null) { throw new Exception(); }
            unit = uni;
        }


        internal void GoOperation() { Operation_Ver2(); }

        internal void GetData(out byte[] f, out List<SrCube> cs)
        {
            if (Floor == null || Cubes == null) { throw new Exception(); }

            f = Floor;cs = Cubes;
        }




        private void Operation_Ver2()
        {
            Cubes = new List<SrCube>();
            //X軸決定
            //下を探索・１面概算
            Dictionary<IceBank, int> dic = new Dictionary<IceBank, int>();
            // dic maps each top-level bank to its column. It is read only after Floor exists,
            // because placing children needs the merged table.
            List<List<int>> listlist= ArroundTop_AndGetFloors(dic);
            Floor = FloorIntegration(listlist);

            foreach(IceBank bank in dic.Keys)
            {
                Arround_Under2(bank, dic[bank], Floor);
            }
        }



        private List<List<int>> ArroundTop_AndGetFloors(Dictionary<IceBank, int> dic)
        {
            IceImage[] datas = PrimeBank.InDatas();
            List<List<int>> listlist = new List<List<int>>();

            for (int i = 0; i < datas.Length; i++)
            {
                IceImage img = datas[i];
                SrCube cb = new SrCube();
                cb.X = i;
                cb.Y = 0;

                //IceBank...Header
                if (img is IceBank)
                {
                    cb.IsBank = true;
                    dic[(IceBank)img] = i;

                    List<int> floors = GetOneFloor((IceBank)img, 1);
                    listlist.Add(floors);

                    Cubes.Add(cb);
                    DataSetUnit.SetHeadS(cb, img);
                    continue;
                }


                //その他
                unit.CB.Set.SetLayer(cb, img);
                Cubes.Add(cb);
            }

            return listlist;
        }



        private List<int> GetOneFloor(IceBank bank, int f)
        {
            // Reversed, as in Arround_Under2, so both walks meet children in the same order.
            // Example: contents [X, Y] with Y holding [P, Q] give [1, 2, 2, 1].
            var sortS = bank.InDatas().Reverse();
            List<int> list = new List<int>();

            foreach (IceImage img in sortS)
            {
                list.Add(f);

                if (img is IceBank)
                {
                    List<int> under = GetOneFloor((IceBank)img, f + 1);
                    list.AddRange(under);
                }
            }

            return list;
        }



        //Bottom_Num=>x
        //Floor=＞（フロア情報総合済み）
        private void Arround_Under2(IceBank bank, int x, byte[] total, int crnt = 1, int start = 0)
        {
            //作る
            Func<int, int, int> getStart = (srch, s) =>
            {
                // Searches strictly after s and throws when no later row has level srch.
                for (int i = s + 1; i < total.Length; i++)
                {
                    if (total[i] == srch) { return i; }
                }
                throw new Exception();
            };

            var datas = bank.InDatas();
            var sets = datas.Reverse();//仮の位置（index）を下から設定

            //位置（index）設定
            foreach (IceImage img in sets)
            {
                // start is passed by value, so after recursing into a child bank the next sibling
                // searches on from the bank's own row. Example with total [0,1,2,2,1] and contents
                // [X, Y{P,Q}]: Y lands on row 1, Q on 2, P on 3 and X on 4.
                start = getStart(crnt, start);
                SrCube cb = new SrCube();
                cb.X = x;cb.Y = start;
                this.Cubes.Add(cb);

                if (img is IceBank) {
                    cb.IsBank = true;
                    DataSetUnit.SetHeadS(cb, img);
                    Arround_Under2((IceBank)img, x, total, crnt + 1, start);
                    continue;
                }

                unit.CB.Set.SetLayer(cb, img);
            }
        }



        private byte[] FloorIntegration(List<List<int>> listlist)
        {
            Func<List<int>, int, int> getNum = (list, i) => { return i < list.Count ? list[i] : 0; };

            List<int> intList = new List<int> { 0 };

            if (listlist.Count != 0)
            {
                //一端をそろえる
                Func<int, int> getAnaFloor = i => listlist.Select(list => getNum(list,i)).Max();
                int i = 0;

                while (true)
                {
                    int num = getAnaFloor(i);
                    if (num == 0) { break; }//i+1めは存在しない

                    foreach (List<int> list in listlist)
                    {
                        // Pads the lists with 0 until the deepest level at i has its own row in
                        // all of them: [1,2,1] and [1,1] become [1,2,1] and [1,0,1]. Each list is
                        // at least i long at this point, so Insert is valid.
                        if (getNum(list, i) < num) { list.Insert(i, 0); }
                    }

                    i++;
                }


                //そろえきったら各位置の最大値を配置
                int max= listlist.Select(list => list.Count).Max();

                // The lists now share one length. Each row takes the highest level, and with the
                // leading 0 for row 0 the example gives [0,1,2,1].
                for (int n = 0; n < max; n++)
                {
                    int num = getAnaFloor(n);
                    intList.Add(num);
                }

            }

            //byte型に変換
            return intList.Select(n=>(byte)n).ToArray();
        }
    }
}

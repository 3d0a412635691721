/*
 * Converts between display rows and route indices, where each route takes one row when closed and
 * two rows when open. SetOpens supplies one flag per route and must be called before any row or
 * index query, or those queries throw. GetOpen and GetShowHead instead return false for an index
 * outside the flags.
 */
using System;
using static DalnoBex.Extend_Once;

namespace Cooperate.BR
{
    /// <summary>
    /// 行数から路線と内容列の選択を割り出す
    /// 事前に開閉シートをセットしておく
    /// </summary>
    class BrRowAnswer
    {
        #region シート、計算基礎

        //開閉式路線のシート
        bool[] ops;

        internal void SetOpens(bool[] data)
        {
            ops = data;
        }

        //一行目から〇行目までを求める
        internal int GetRowPoint(int index)
        {
            if (IsEmpty)
            {
                throw new Exception();
            }

            //行数を求める
            int row = 0;
            // Sums the rows of routes 0 through index-1, which gives the first row of route index.
            // For example, with flags {true,false,true}, index 2 gives 2+1=3 and index 0 gives 0.
            for (int i = 0; i < ops.Length; i++)
            {
                if (index-1 < i)
                {
                    break;
                }
                //見出しが２行以上つかっていて
                if (ops[i])
                {
                    row += 2;
                }
                //見出しも１行しかつかっていない
                else
                {
                    row += 1;
                }
            }

            return row;
        }

        #endregion

        #region 開閉のインデックス考察

        //行数から路線インデックスを考察
        internal int GetRouteIndex(int row)
        {
            if (IsEmpty)
            {
                throw new Exception();
            }

            //路線インデックスを求める
            int index = 0;
            // Walks the routes, subtracting each one's row count until the remainder falls inside
            // a route. For example, with flags {true,false,true} and row 3: 3-2=1, then 1-1=0,
            // then 0<2 returns route 2. A row past the end returns ops.Length, and a negative row
            // returns 0.
            for (; index < ops.Length; index++)
            {
                int temp;
                if (ops[index])
                {
                    temp = 2; //見出しが２行以上つかっていて
                }
                else
                {
                    temp = 1; //見出しも１行しかつかっていない
                }
                if (row < temp)
                {
                    return index;
                }
                row -= temp;
            }
            return index;
        }

        /// <summary>
        /// 路線リストのインデックスを開閉とそれ以外で区別して算出する
        /// </summary>
        internal int GetRouteIndex_Select(int row,ref int plus)
        {
            if (IsEmpty)
            {
                throw new Exception();
            }

            //路線インデックスを求める
            int index = 0;
            for (; index < ops.Length; index++)
            {
                int temp;
                if (ops[index])
                {
                    temp = 2;//見出しが２行以上つかっていて
                }
                else
                {
                    temp = 1;//見出しも１行しかつかっていない
                }
                if (row < temp)
                {
                    //trueならば見出し領域内になっている。
                    //falseならば内容物領域内になっている。
                    plus = row;
                    if(0 <= plus)
                    {
                        break;
                    }
                    plus = 0;
                    break;
                }
                row -= temp;
            }
            return index;
        }

        //最後の行
        internal int GetLastRow()
        {
            if (IsEmpty)
            {
                throw new Exception();
            }
            // Gives the row just after the last route; for example, {true,false,true} gives 5.
            return GetRowPoint(ops.Length);
        }

        #endregion

        #region 各インデックスにおいてのマップ情報

        //インデックスから開閉フラグの取得
        internal bool GetOpen(int r)
        {
            if (ops.IndexContains(r) && ops[r])
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// An open route always shows its head, a closed one uses defo, and an index outside the
        /// flags gives false.
        /// </summary>
        internal bool GetShowHead(int r,bool defo)
        {
            if (ops.IndexContains(r))
            {
                if (ops[r])
                {
                    return true;
                }
                return defo;
            }
            return false;
        }

        #endregion

        //存在確認
        bool IsEmpty
        {
            get
            {
                if (ops == null)
                {
                    return true;
                }
                return false;
            }
        }
    }
}

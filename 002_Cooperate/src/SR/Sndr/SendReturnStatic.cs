/*
 * Converts between an SrBlock tree and the nested CipeData lists written to and read from PSD
 * files. CC_Loop walks a block's joins in order. Bank joins become a CipeBank whose Datas are
 * filled recursively, set cubes contribute their MyData, and other joins may get placeholder
 * CipeByte entries. RR_Loop walks the same joins against a bank's Datas by position and writes
 * each entry back into the matching cube, recursing into nested banks. Both walks must skip the
 * same joins, or every following entry lands on the wrong cube.
 */
using System.Collections.Generic;
using System.Linq;
using DalnoBex;
using ImageCD;

namespace Cooperate.SR.Sndr
{
    /// <summary>
    /// Send Renturnの共通処理。
    /// ※構造上UnitかStreetに含めるのはもったいない
    /// </summary>
    static class SendReturnStatic
    {

        #region CubeConvert


        /// <summary>
        /// isTop is true only for the outermost call; nested calls pass false, so joins inside a
        /// bank that hold no cube add no placeholder.
        /// </summary>
        internal static List<CipeData> CC_Loop(SrBlock block ,bool isTop = true)
        {
            var joins = block.GetJoins();
            var result = new List<CipeData>();

            foreach (var item in joins)
            {
                if (item.IsBank || item.IsRegardBank)
                {
                    // The bank is added to result before the recursion, so it keeps the join's
                    // position, and its children go into its own Datas.
                    var bankC = SetBankHead_AndBack(result, item);
                    var list = CC_Loop(item,false);
                    bankC.Datas.AddRange(list);
                }
                else if (item.IsCubeSetted)
                {
                    var data = item.GetCube().MyData;
                    if (data != null)
                    {
                        result.Add(data);
                    }
                    else
                    {
                        // A set cube without data gets an "empty" placeholder at every depth,
                        // which keeps one entry per set cube.
                        SetEmpty(result, "empty" , true );
                    }
                }
                else
                {
                    // Joins that are neither a bank nor a set cube get a "null" placeholder only
                    // at the top. For example, top-level joins [cube, none, bank] give three
                    // entries, while the same joins inside a bank give two.
                    SetEmpty(result,"null" , isTop);
                }
            }

            return result;
        }

        private static CipeBank SetBankHead_AndBack(List<CipeData> result, SrBlock block)
        {
            // A bank takes the name and flags of its cube's data when there is one; otherwise it
            // is named "set".
            var setState = false;
            var bank = new CipeBank();
            var cube = block.GetCube();
            if (cube != null)
            {
                var TempData = cube.MyData;
                if (TempData != null)
                {
                    bank.Name = TempData.Name;
                    bank.Flag.DataCopy(TempData.Flag);
                    setState = true;
                }
            }
            if (!setState)
            {
                bank.Name = "set";
            }

            result.Add(bank);
            return bank;

        }

        private static void SetEmpty(List<CipeData> result, string name ,bool check)
        {
            // With check false, nothing is added for this join.
            if (!check)
            {
                return;
            }

            var placeholder = new CipeByte();
            placeholder.Name = name;
            result.Add(placeholder);
        }

        #endregion




        #region ReturnConvert


        /// <summary>
        /// isBankUnder is true only in recursive calls. At the top, every join is matched to the
        /// same index, which mirrors the placeholders CC_Loop writes at the top.
        /// </summary>
        internal static void RR_Loop(SrBlock block, CipeBank bank ,bool isBankUnder = false )
        {
            var CBList = bank.Datas;
            var joins = block.GetJoins();
            if ( isBankUnder )
            {
                // Inside a group only banks and set cubes were written, so the empty joins are dropped here
                // to keep the indexes aligned.
                joins = joins.Where(b => b.IsCubeSetted || b.IsBank || b.IsRegardBank).ToList();
                //歯抜け情報が能動的に返ってくる
            }

            for (int i = 0; i < joins.Count; i++)
            {
                var item = joins[i];

                // Joins with no entry at their index in the bank are skipped and keep their
                // current data.
                if (CBList.IndexContains(i))
                {
                    if (item.IsBank || item.IsRegardBank)
                    {
                        var cube = item.GetCube();
                        if(cube != null)
                        {
                            // A bank join's cube gets the entry converted by EmptyConvert, while
                            // the entry itself, when it is a CipeBank, is walked for the children.
                            cube.MyData = CipeConvert.EmptyConvert(CBList[i]);
                        }
                        var convert = CBList[i] as CipeBank;
                        if(convert != null)
                        {
                            RR_Loop(item, convert , true );
                        }
                    }
                    else if (item.IsCubeSetted)
                    {
                        // A set cube takes whatever entry sits at its index, including a
                        // placeholder.
                        item.GetCube().MyData = CBList[i];
                    }
                }
            }
        }

        #endregion


    }
}

/*
 * Moves an existing right-side line to a dropped column and display row. The row becomes a route
 * index, and the route is appended through the BrCreater given to SetCreater if it does not exist
 * yet.
 */
using Cooperate.MyRoot;
using DalnoBex;

namespace Cooperate.BR
{
    internal class BrItemMover
    {
        private BrCore Core;
        private BrData Data;

        private BrCreater Create;

        #region コンストラクタ
        internal BrItemMover(BrCore core, BrData data)
        {
            Core = core;
            Data = data;
        }
        #endregion
        /// <summary>
        /// Must be called before DropItemMove, or Create is null.
        /// </summary>
        internal void SetCreater(BrCreater c) { Create = c; }

        internal void DropItemMove(CubeLinerBR ln, int x, int row)
        {
            //求めたい番号
            int newNum = Data.RowAnswer.GetRouteIndex(row);
            //代入
            ln.PointX = x;
            ln.PointY = newNum;

            //作成
            Create.RouteCreateCheck(newNum);

            Core.RightReload();
        }
    }
}

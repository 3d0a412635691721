/*
 * Adds header items to the left list from an IceBank and creates cube lines on the right grid. A
 * bank becomes a new HeadRecter only if it is not null and no existing header already holds it;
 * the header is appended to HeadsL and everything is reloaded. A dropped line first turns the
 * display row into a route index, makes sure that route exists, then gets one cube per bank image
 * and is added to LinesR before the right side reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IceDatas;

using Cooperate.MyRoot;
using DalnoBex;

namespace Cooperate.BR
{
    internal class BrCreater
    {
        private BrCore Core;
        private BrData Data;

        #region コンストラクタ
        internal BrCreater(BrCore core, BrData data)
        {
            Core = core;
            Data = data;
        }
        #endregion

        internal void LHeadFormCore(HeadCore core)
        {
            IceBank bank = core.GetBank();
            LHeadFromBank(bank);
        }

        internal void LHeadFromBank(IceBank bank)
        {
            // A null bank, or one that an existing header already holds, is ignored without error.
            if (ErrorBank(bank)) { return; }

            HeadRecter hc = new HeadRecter();
            hc.ThisCore.SetBank(bank);
            LHeadAdd(hc);
        }

        private bool ErrorBank(IceBank bank)
        {
            if (bank == null) { return true; }

            List<RootHeader> lHead = Data.HeadsL;
            foreach (RootHeader rh in lHead)
            {
                // Banks are compared with ==, so the same bank never gets a second header.
                if (rh.ThisCore.GetBank() == bank) { return true; }
            }

            return false;
        }

        private void LHeadAdd(HeadRecter hd)
        {
            // Adding the same header object twice throws.
            if (Data.HeadsL.Contains(hd))
            { throw new Exception(); }

            Data.HeadsL.Add(hd);

            // A full reload is needed so that layout and painting pick up the new header.
            Core.AllReload();
        }

        internal void DropLineCreate(HeadCore hc, int x, int row)
        {
            //求めたい番号
            int newNum = Data.RowAnswer.GetRouteIndex(row);
            //作成
            RouteCreateCheck(newNum);

            LineCreate(hc, x, newNum);

        }

        private void LineCreate(HeadCore hc, int x, int y)
        {
            CubeLinerBR ln
                = CoreFactory.ToCubeLineP(hc);

            ln.PointX = x;
            ln.PointY = y;

            // Cubes are created in bank order, one per image, and each gets its image straight
            // away.
            IceImage[] ims = ln.Head.ThisCore.GetBank().InDatas();
            for (int i = 0; i < ims.Length; i++)
            {
                ln.CubeCreate().SetImage(ims[i]);
            }

            //List登録
            Data.LinesR.Add(ln);

            //リロード
            Core.RightReload();
        }

        /// <summary>
        /// Example: with 3 routes, y from 0 to 2 does nothing, y 3 appends a fourth route, and y 4
        /// or more throws. A negative y passes through unchanged.
        /// </summary>
        internal void RouteCreateCheck(int y)
        {
            int size = Data.Routes.Count;
            if (y >= size)
            {
                if (y == size)
                {//最後に足す
                    RouteAdd();
                }
                else//なにそれ
                { throw new Exception(); }
            }
        }

        /// <summary>
        /// New routes are only ever appended at the end.
        /// </summary>
        private void RouteAdd()
        {
            EmptyRoute lsn
                = new EmptyRoute();
            Data.Routes.Add(lsn);
        }
    }
}

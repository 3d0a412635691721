/*
 * Keeps a collapsible list of floor rows and its visible subset. SrFloorManeger creates the floor
 * sub-units with the shared data. FloorBaseUnit builds the visible rows from the full list, where
 * each row has a depth byte and an open flag, and rows nested under a closed row are hidden.
 * viewDex maps each visible row to its full-list index, and the RowChange methods convert in both
 * directions. They return -1 for a negative input and -2 for any other row without a counterpart.
 * ReloadView must run after the floor data changes so that these mappings stay current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cooperate.SR.Fler;
using DalnoBex;
using Cooperate.MyRoot;

namespace Cooperate.SR
{
    internal class SrFloorManeger
    {
        private SrData data;
        private SrLocal lcl;
        private SrUnit unit;

        internal FloorBaseUnit Base;
        internal FloorInfoUnit Info;
        internal FloorPushUnit Push;
    
        internal FloorEraseUnit Erase;
        internal FloorOpenUnit Open;
        internal AddressChangePnit Change;
        internal AddressChangePnit_Region ChangeR;

        internal SrFloorManeger(SrData dt, SrLocal local, SrUnit uni)
        {
            this.data = dt;
            this.lcl = local;
            this.unit = uni;

            Base = new FloorBaseUnit(data, lcl, unit);
            Info = new FloorInfoUnit(data, lcl, unit);
            Push = new FloorPushUnit(data, lcl, unit);

            Erase = new FloorEraseUnit(data, lcl, unit);
            Open = new FloorOpenUnit(data, lcl, unit);
            Change = new AddressChangePnit(data, lcl, unit);
            // Built from Change rather than from the shared objects, so it works through that same
            // instance.
            ChangeR = new AddressChangePnit_Region(Change);
            Slide.DataSet(data, lcl, unit);
        }

        /// <summary>
        /// Initialized by the field initializer, so it exists when the constructor calls DataSet on
        /// it.
        /// </summary>
        internal FloorSlideUnit Slide = new FloorSlideUnit();
    }

    internal class FloorBaseUnit
    {
        private SrFloorData Floor;
        private SrFloorData View;
        private SrData data;
        private SrUnit unit;

        /// <summary>
        /// Maps visible position to full index. It is ascending because a forward scan fills it,
        /// and it holds a single 0 until the first ReloadView.
        /// </summary>
        private int[] viewDex = new int[1];

        internal FloorBaseUnit(SrData dt, SrLocal local, SrUnit uni)
        {
            Floor = dt.Floor;
            View = dt.FloorV;
            this.data = dt;
            this.unit = uni;
        }

        /// <summary>
        /// Copies the depth and open flags of the visible rows into View, so View holds the
        /// unhidden rows of Floor in the same order.
        /// </summary>
        internal void ReloadView()
        {
            byte[] floor;
            bool[] opens;


            Floor.GetDatas(out floor, out opens);
            viewDex = SreachViewIndexs(floor, opens);

            var nextFloor = viewDex.Select(i => floor[i]).ToArray();
            var nextOpens = viewDex.Select(i => opens[i]).ToArray();

            View.SetNewAll(nextFloor, nextOpens);
        }



        /// <summary>
        /// Walks the rows once. Outside a closed row, each row is listed, and a closed row records
        /// its depth and starts skipping. Skipping ends at the first row whose depth is not
        /// greater, and that row is re-examined without advancing so that it can be listed.
        /// Example: depths [0,1,2,1,0] with only row 1 closed give [0,1,3,4].
        /// </summary>
        private static int[] SreachViewIndexs(byte[] floor, bool[] opens)
        {
            var list = new List<int>();
            int tarFloor = 0;
            bool front = false;

            int next = 0;
            while (next < floor.Length)
            {
                if (!front)
                {
                    list.Add(next);
                    if (opens[next] == false)
                    {
                        front = true;
                        tarFloor = floor[next];
                    }
                }
                else if (floor[next] < tarFloor + 1)
                {
                    front = false;
                    continue;
                }
                next++;
            }
            return list.ToArray();
        }

        /// <summary>
        /// Converts a full index to a visible position. A hidden or missing row gives -1 when r is
        /// negative and -2 otherwise.
        /// </summary>
        internal int TryRowChangeView(int r)
        {
            int rv = Array.IndexOf(viewDex, r);
            if (rv < 0)
            {
                if (r < 0)
                {
                    return -1;
                }
                else
                {
                    return -2;
                }
            }
            else
            {
                return rv;
            }
        }

        /// <summary>
        /// With getNear, a hidden row that exists maps to the nearest visible row above it: the
        /// count of visible indexes below r, minus one. Example: viewDex [0,1,3,4] and r = 2 give a
        /// count of 2, so the result is 1.
        /// </summary>
        internal int RowChangeView(int r, bool getNear)
        {
            int rv = Array.IndexOf(viewDex, r);
            if (rv < 0)
            {
                if (getNear)
                {
                    if (Floor.GetFloor().IndexContains(r))
                    {
                        var filt = viewDex.Where(n => n < r);
                        if (filt.Count() > 0)
                        {
                            return filt.Count() - 1;
                        }
                    }
                }
                if (r < 0)
                {
                    return -1;
                }
                else
                {
                    return -2;
                }

            }
            else
            {
                return rv;
            }
        }

        /// <summary>
        /// Converts a visible position to a full index. Out-of-range input gives -1 when negative
        /// and -2 otherwise.
        /// </summary>
        internal int RowChangeFull(int r)
        {
            if (viewDex.IndexContains(r))
            {
                return viewDex[r];
            }
            else
            {
                if (r < 0)
                {
                    return -1;
                }
                else
                {
                    return -2;
                }
            }
        }

        /// <summary>
        /// With closeUnder, a closed row is replaced by the index that FloorStatic.NextDeepEnd
        /// returns for it. Open rows and calls with closeUnder false return the row itself.
        /// </summary>
        internal int RowChangeFull(int r, bool closeUnder)
        {
            if (viewDex.IndexContains(r))
            {
                var rv = viewDex[r];
                if (closeUnder)
                {
                    var opens = Floor.GetOpens();
                    // Throws when the full index lies outside the current open-flag array.
                    if (!opens.IndexContains(rv))
                	{
                		throw new Exception();
                	}

                    if(opens[rv] == false)
                    {
                        rv = FloorStatic.NextDeepEnd(Floor.GetFloor(), rv);
                    }
                }

                return rv;
            }
            else
            {
                if (r < 0)
                {
                    return -1;
                }
                else
                {
                    return -2;
                }
            }
        }


        internal int[] GetViewdexs()
        {
            // Returns a copy, so callers cannot alter the mapping.
            return (int[])viewDex.Clone();
        }
    }
}

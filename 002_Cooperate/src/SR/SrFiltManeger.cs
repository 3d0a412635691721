/*
 * Creates one filter list unit and passes it the shared data, the local state and the unit at
 * construction.
 */
using System.Collections.Generic;

namespace Cooperate.SR
{
    class SrFiltManeger
    {
        SrData data;
        SrLocal lcl;
        SrUnit unit;
        internal Filtr.FiltListUnit List = new Filtr.FiltListUnit();
        internal SrFiltManeger (SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
            lcl = local;
            unit = uni;

            List.DataSet(data, lcl, unit);
        }
    }
}

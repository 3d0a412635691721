/*
 * Groups the send-related sub-units that other code reaches through SrUnit. The constructor passes
 * each unit the same SrData, SrLocal and SrUnit through DataSet, so all of them work on one shared
 * model and view state. SrCore builds this manager in Data_Initialize, after Rel, Dat, Prm, GnL,
 * Lay, Pnt, CK, Drager, FL and CB already exist.
 */
using Cooperate.SR.Sndr;

namespace Cooperate.SR
{
    internal class SendReturnManeger
    {
        private SrData data;
        private SrLocal lcl;
        private SrUnit unit;

        internal SendReturnPairUnit SR=new SendReturnPairUnit();
        internal SendAnaryzeUnit Anal=new SendAnaryzeUnit();
        internal SendListUnit List=new SendListUnit();
        internal SendInfoUnit Info=new SendInfoUnit();
        internal SendPathUnit Path=new SendPathUnit();
        internal SendPathUnit2 Path2 = new SendPathUnit2();
        internal SrSendOutUnit Out = new SrSendOutUnit();

        internal SendReturnManeger(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
            lcl = local;
            unit = uni;
            SR.DataSet(data, lcl, unit);
            Anal.DataSet(data, lcl, unit);
            List.DataSet(data, lcl, unit);
            Path.DataSet(data, lcl, unit);
            Path2.DataSet(data, lcl, unit);
            Out.DataSet(data, lcl, unit);
            Info.DataSet(data, lcl, unit);
        }


    }
}

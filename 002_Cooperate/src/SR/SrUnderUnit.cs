/*
 * Base for sub units that share one set of data, local state and unit; all three stay null until
 * DataSet is called.
 */
namespace Cooperate.SR
{
    /// <summary>
    /// 共通データを受け取る下位ユニット
    /// </summary>
    internal abstract class SrUnderUnit
    {
        protected SrData data;
        protected SrLocal lcl;
        protected SrUnit unit;
        internal void DataSet(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
            lcl = local;
            unit = uni;
        }
    }
}

namespace Cooperate.OM
{
    /// <summary>
    /// Base of the OM units: DataSet must run before lcl or unit is read.
    /// </summary>
    internal abstract class OmUnitParts
    {
        protected OmLocal lcl;
        protected OmUnit unit;
        internal void DataSet(OmLocal local, OmUnit uni)
        {
            lcl = local;
            unit = uni;
        }
    }
}

namespace Cooperate.OM
{
    /// <summary>
    /// Hub of the OM units; OneManegeForm fills it and calls each unit's DataSet.
    /// </summary>
    internal class OmUnit
    {
        internal OmLocal omLocal;
        internal LayTurnUnit Turn = new LayTurnUnit();
        internal OmLeftUnit Left = new OmLeftUnit();
        internal OmReloadUnit Rel = new OmReloadUnit();
    }
}

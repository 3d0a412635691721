/*
 * Diagnostic helpers: StateRegion passes the selection region's point rectangle as text to
 * Rel.State, and StorageTest opens the standalone storage test window.
 */
namespace Cooperate.SR
{
    internal class SrTestUnit
    {
        private SrData data;
        private SrLocal lcl;
        private SrUnit unit;

        internal SrTestUnit(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
            lcl = local;
            unit = uni;
        }

        internal void StateRegion()
        {
            var s = lcl.SelectRegion;
            unit.Rel.State(s.GetPointRect().ToString());
        }

        internal void StorageTest()
        {
            StorageTestCtrl.ThisShow();
        }

    }
}

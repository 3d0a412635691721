
/*
 * Bundles the seven cube units behind one object. The constructor builds each one with the same
 * data, local and unit references, except DataSetUnit, which takes none, so they share the state
 * held by those three.
 */
namespace Cooperate.SR
{
    class SrCubeManeger
    {
        SrData data;
        SrLocal lcl;
        SrUnit unit;

        internal Cubr.CubeGetUnit Get;
        internal Cubr.CubeStatesUnit State;
        internal Cubr.DataGetUnit Data;
        internal Cubr.DataSetUnit Set;
        internal Cubr.CubeSpotUnit Spot;
        internal Cubr.CubeTransUnit Trans;
        internal Cubr.CubeMoveUnit Move;

        internal SrCubeManeger(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
            lcl = local;
            unit = uni;

            Get = new Cubr.CubeGetUnit(data, lcl, unit);
            State = new Cubr.CubeStatesUnit(data, lcl, unit);
            Data = new Cubr.DataGetUnit(data, lcl, unit);
            Set = new Cubr.DataSetUnit();
            Spot = new Cubr.CubeSpotUnit(data, lcl, unit);
            Trans = new Cubr.CubeTransUnit(data, lcl, unit);
            Move = new Cubr.CubeMoveUnit(data, lcl, unit);
        }
    }
}

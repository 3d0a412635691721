/*
 * Flag bits and switches that steer the coordinate conversions in AddressChangePnit.
 */
namespace Cooperate.SR.Fler
{
  class AcOption
  {
    internal int PreChange;
    internal int CoreChange;
    internal int Ceiling;

    internal bool ClosingUnder;
    internal bool GetNearView;
    internal bool OutAbsolute;
  }
}

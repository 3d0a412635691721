/*
 * The registry of every manager, shared by reference so each manager can reach the others.
 * SrCore.Data_Initialize assigns each field in turn, and a field read before its assignment is
 * null, so construction order matters.
 */
using Cooperate.SR.Svldr;

namespace Cooperate.SR
{
    internal class SrUnit
    {
        internal SrGeneralManeger GnL;
        internal SrLayoutManeger Lay;
        internal SrPaintManeger Pnt;

        internal SrReloadUnit Rel;
        internal SrDataManegeUnit Dat;

        internal SrParamManeger Prm;
        internal SrCubeManeger CB;
        internal SrFloorManeger FL;

        internal SendReturnManeger SD;
        internal GroupManeger GP;
        internal SrMainClickManeger CK;
        internal SrDragAcceptUnit Drager;

        internal SrMenuManeger MN;
        internal BtMenuManeger MNB;
        internal SrFiltManeger FT;
        internal SrSaveLoadManeger SV;
        internal SrKeyUnit Key;
        internal SrFrameManeger Frm;
        internal SrPanelTurnUnit TN;
        internal SrTestUnit Tester;

    }
}

/*
 * Holds the shared pieces of the OM screen: one instance of each page control, the left and main
 * panels, the layout sizes and the current page index. Dic and MenuRects stay null here until
 * other code assigns them. LenConst groups the pixel widths and heights for the left column and
 * the menu items.
 */
using GeneralR;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Cooperate.OM
{
    internal class OmLocal
    {
        internal OmStartControl C0 = new OmStartControl();
        internal OmSelectControl C1 = new OmSelectControl();
        internal OmSourceControl C2 = new OmSourceControl();
        internal ShuffleControl C3 = new ShuffleControl();
        internal DisassembleControl C6 = new DisassembleControl();
        internal BksControl C7 = new BksControl();

        internal LenConst LC = new LenConst();

        internal Control Left = new DalnoBex.MyEmptyControl();
        internal Panel LeftPanel = new Panel();
        internal Panel MainOn = new Panel();
        internal Panel MainPanel = new Panel();


        internal int PanelIndex{get;set;}

        internal Dictionary<string,Control> Dic;
        internal Rectangle[] MenuRects;

    }

    class LenConst
    {
        internal int LeftWidth = 120;
        internal int LeftPadH = 10;

        internal int MenuHeight = 45;
        internal int MenuWidth = 90;
    }
}

/*
 * Holds the panels and controls of the view as properties created when the owning object is
 * constructed and never replaced; only Mother has a setter.
 */
using System.Windows.Forms;

using G = DalnoBex;
using GeneralR;

namespace Cooperate.SSR
{
    /// <summary>
    /// Tika専用のローカル変数になる
    /// </summary>
    class LocalPanels
    {
        internal UserControl Mother { get; set; }

        internal UserControl C0 { get; } = new UserControl();
        internal UserControl C0_State { get; } = new UserControl();

        internal UserControl C1 { get; } = new UserControl();
        internal UserControl C1_Bottom { get; } = new UserControl();

        internal UserControl C2 { get; } = new UserControl();
        internal UserControl C2_Pop { get; } = new UserControl();

        /// <summary>
        /// The two border controls are MyBorderPlus instances given left and bottom BordPtn values.
        /// </summary>
        internal UserControl R3_Border { get; }
            = new MyBorderPlus(G.BordPtn.Left);
        internal UserControl R3_Main { get; } = new G.MyEmptyControl();
        internal UserControl C3Main { get; } = new G.MyEmptyControl();

        internal UserControl C3_Border { get; }
            = new MyBorderPlus(G.BordPtn.Bottom);

        internal UserControl B2 { get; } = new UserControl();
        internal UserControl B2_Right { get; } = new UserControl();

        /// <summary>
        /// MainA and MainR return C3Main and R3_Main themselves, so handlers attached through
        /// MainA, as ClickSection does, land on the same control.
        /// </summary>
        internal Control MainA { get { return C3Main; } }
        internal Control MainR { get { return R3_Main; } }
    }

    class LocalControls
    {
        internal G.MyLabel State { get; } = new G.MyLabel();

        internal SwitchArrow TurnBt { get; } = new SwitchArrow();
        internal G.MyEmptyControl MyView { get; } = new G.MyEmptyControl();
        internal Button BtTest { get; } = new Button();
    }
}

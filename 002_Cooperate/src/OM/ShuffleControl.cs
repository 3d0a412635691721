using System.Windows.Forms;

namespace Cooperate.OM
{
    /// <summary>
    /// OmLocal.C3; not shown in the menu.
    /// </summary>
    public class ShuffleControl : UserControl
    {
    }
}

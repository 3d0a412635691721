/*
 * Declares enums for direction, undo kinds and bit-style placement flags.
 */
using System.Windows.Forms;
using GeneralR;
using System.Security.Permissions;

namespace DalnoBex
{
    public enum VectPtn
    {
        None,
        Left, Right, Top, Bottom,
        LT, RT, LB, RB,
        LeftTop = LT, RightTop = RT, LeftBottom = LB, RightBottom = RB
    }
    public enum UndoPtrn
    {
        ColorSet, HeadName, LineInsert, LineDelete,
        LineMove, UnKnown
    }
    public enum SetPtn
    {
        /// <summary>
        /// Left is Right plus SideRev (1 + 16 = 17), and Top is Bottom plus VertRev (2 + 32 = 34).
        /// </summary>
        Right = 1, Left = 17, Bottom = 2, Top = 34,
        Side = Right, Vert = Bottom,
        VertFit = Right, SideFit = Bottom,
        SideRev = 16, VertRev = 32,
        None = 0,
        All = 128,
    }
}

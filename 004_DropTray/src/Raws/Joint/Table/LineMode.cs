/*
 * Line layout kinds: single, table, dual, or unknown.
 */
namespace DropTray.Raws.Joint.Table
{
    /// <summary>
    /// 行動がそれぞれすくない
    /// </summary>
    internal enum LineMode
    {
        Single,
        Table,
        Dual,
        Unknown,
    }
}

namespace DropTray.Rawser
{
    /// <summary>
    /// ③ raw によってplus系
    /// </summary>
    internal enum RawsMode
    {
        /// <summary>
        /// raws がツリーじゃなくて、数えて数値で合ってればいい
        /// </summary>
        Joint,
        All,
        PreRead,
        Read,
        Selected,
        Views,
        OutPutEach,
        Cross,
    }
}

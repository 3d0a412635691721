namespace DropTray.Act
{
    /// <summary>
    /// Kind of edit being recorded.
    /// </summary>
    internal enum ActPtn
    {
        /// <summary>
        /// 長さの変更
        /// </summary>
        Len,
        /// <summary>
        /// フレームプレビュー
        /// </summary>
        PreFrame,
        Add,
        Rem,
        State,
        Other,
        Error,
        Value = Len,
    }
}

namespace DropTray.Freeze
{
    /// <summary>
    /// 停止中 - 選択中 - ロック判定中 - 移動中
    /// </summary>
    internal enum CMode
    {
        None,
        /// <summary>
        /// 選択 ViewPan
        /// </summary>
        Select,
        /// <summary>
        /// ロック・移動判定中
        /// </summary>
        LockSlide,
        /// <summary>
        /// 移動確定 ViewPan
        /// </summary>
        Moving,
        /// <summary>
        /// 長さドラッグ
        /// </summary>
        LenChangeDrag,

    }

    /// <summary>
    /// Which map region is targeted.
    /// </summary>
    internal enum MapName
    {
        Content,
        Compo,
        Head,
        Top,
        None,
        Main = Content,
    }
}

namespace DropTray.Datas
{
    /// <summary>
    /// How output is rendered.
    /// </summary>
    internal enum OutPutMode
    {
        Normal,
        /// <summary>
        /// 出さない
        /// </summary>
        Non,
        /// <summary>
        /// レイヤー１つづつにレンダリングする。 個別でレンダリングしてタイムラインを繋げようとすればディレイが起きる
        /// </summary>
        Each,

    }
}

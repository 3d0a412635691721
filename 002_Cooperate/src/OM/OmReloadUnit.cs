namespace Cooperate.OM
{
    /// <summary>
    /// コントロールのリセット（実質的に呼ばれない意味を持つようなものはここ）
    /// </summary>
    class OmReloadUnit : OmUnitParts
    {
        /// <summary>
        /// 全部初期化（中央パネルのリアルリセットならこれでなかったことに）
        /// </summary>
        internal void AllReload()
        {
            //ボタン配置
            unit.Left.Layout();
            //再描画
            lcl.Left.Invalidate();
            //パネル更新
            unit.Turn.GetCurrentPanel().Invalidate();
        }
    }

}

namespace DropTray.Files
{


    /// <summary>
    /// file を分割したファイルでパースする必要があると思われるので保存もそのための記号を付け加える仕様を作る
    /// 閉じ括弧[ ] の前後できって先頭または末尾で判断
    /// </summary>
    internal enum SaveType
    {
        Word,
        Head,
        /// <summary>
        /// 閉じ括弧
        /// </summary>
        End,
        OldEnd,

        State,
        iiS = Word,
    }
}

using System.Drawing;

namespace DropTray.Parts
{
    /// <summary>
    /// インスタンスではなく クラスを渡したいので 変化方法が追加されるオブジェクト
    /// プロパティから内容の作成の取り出し方・内蔵機能の追加
    /// </summary>
    internal interface InConter
    {

        Size GetIncont();
        Point PrimePoint();
        Rectangle DrawRect();
    }
}

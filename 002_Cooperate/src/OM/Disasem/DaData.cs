/*
 * Plain property bag holding the options for a layer split: paths and names, an output size,
 * several on/off switches and one threshold. It has no logic or defaults, so switches start false,
 * strings null and Ikichi zero.
 */
using DalnoBex;
using System.Drawing;

namespace Cooperate.OM.Disasem
{
    class DaData
    {
        internal string FilePath { get; set; }//読み込みパス
        internal string FileHead { get; set; }//保存ファイル名
        internal string SubDir { get; set; }//子ディレクトリ
        internal Size ImgSize { get; set; }//生成サイズ
        internal bool PsdOut { get; set; }//psdファイル生成
        internal bool Hirei { get; set; }//ひれい比率分解
        internal bool Alpha255 { get; set; }//α最大
        internal int Ikichi { get; set; }//決め打ち閾値
        internal bool AllOut { get; set; }//全部保存
        internal bool Bit24Out { get; set; }//24ビット
    }

}

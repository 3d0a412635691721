using System;

namespace Cooperate.OM.Disasem{
    /// <summary>
    /// 分解して得られるレイヤー
    /// </summary>
    class DisassemLayer
    {
        /// <summary>
        /// 画素データ
        /// </summary>
        internal byte[] Data { get { return data; } }
        private byte[] data;
        /// <summary>
        /// 画像名
        /// </summary>
        internal string Name { get { return name; } }
        private string name;

        /// <summary>
        /// 元のカラーのバイト
        /// </summary>
        private byte[] three;

        /// <summary>
        /// インスタンス生成、引数は結果カラーオブジェクトと名前
        /// </summary>
        /// <param name="bit"></param>
        /// <param name="n"></param>
        internal DisassemLayer(byte[] bit,string n){
            // The colour bytes are kept by reference, so later changes to the caller's array alter
            // every pixel this layer writes.
            three = bit;
            name = n;
            // Exactly three colour bytes are required because SetPixel copies three bytes into
            // each four-byte pixel.
            if (three == null || three.Length != 3) { throw new Exception(); }
        }

        /// <summary>
        /// ピクセルデータセットコア（まずここにカラー移し替えて結果を両方で再利用
        /// </summary>
        /// <param name="index"></param>
        /// <param name="alpha"></param>
        /// <param name="reffer"></param>
        internal void SetPixel(int index,byte alpha,byte[] reffer)
        {
            // The pixel buffer is created on the first hit only, so a colour that never appears
            // leaves Data null.
            if (data == null)
            {
                // Sized from the source buffer so index*4 lines up with the source pixel layout;
                // every call is expected to pass a buffer of the same length.
                data = new byte[reffer.Length];
            }
            data[index * 4 + 3] = alpha;
            // The three colour bytes fill the first three bytes of the pixel, after the alpha is
            // set in the fourth.
            Array.Copy(three, 0, data, index * 4, 3);
        }
    }
}

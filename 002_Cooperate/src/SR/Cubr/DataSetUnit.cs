/*
 * Stores converted data on a cube. Every entry throws on a null cube or null data. IceImage input
 * goes through Ice_O_Cipe: byte images are converted in full, other images only when their size is
 * empty, and SetHeadS takes the empty conversion for any image.
 */
using System;
using ImageCD;
using IceDatas;
using Cooperate.MyRoot;

namespace Cooperate.SR.Cubr
{
    class DataSetUnit
    {
        internal void SetLayer(SrCube cb, CipeData data)
        {
            if(cb == null) { throw new Exception(); }
            if(data == null) { throw new Exception(); }

            cb.MyData = data;
        }

        // Ice
        internal void SetLayer(SrCube cb, IceImage data)
        {
            SetLayerS(cb,data);
        }

        // S
        internal static void SetLayerS(SrCube cb, IceImage data)
        {
            if (cb == null) { throw new Exception(); }
            if (data == null) { throw new Exception(); }

            if (data is IceByte)
            {
                cb.MyData = Ice_O_Cipe.IceConvert(data);
                return;
            }
            else
            {
                if (data.Size.IsEmpty)
                {
                    cb.MyData = Ice_O_Cipe.EmptyConvert(data);
                    return;
                }
            }
            // A non-byte image with a non-empty size reaches here and throws, leaving MyData
            // unchanged.
            throw new Exception();
        }

        // 画像なしデータ版　サイズだけ　
        internal static void SetHeadS(SrCube cb, IceImage data)
        {
            if (cb == null) { throw new Exception(); }
            if (data == null) { throw new Exception(); }

            cb.MyData = Ice_O_Cipe.EmptyConvert(data);
        }
    }
}

/*
 * Writes an IceBank to a PSD file. Each data item becomes a LayerData, and a nested bank becomes a
 * SetUnder marker layer, then its children, then a SetTop marker. The finished PsdData is then
 * saved by PsdFileCreate.FileWrite.
 */
using IceDatas;
using PsdConvert;
using System.Drawing;

namespace ImageConvert
{
    #region PSD書き込み用
    public static class PsdFileCreateD
    {
        public static void FileWrite(IceBank bank, PsdHeader header, string path)
        {
            PsdData psd = new PsdData(header);
            // All layer positions are computed against the header's canvas size.
            var can = psd.Size;

            foreach (var item in bank.Datas)
            {
                LayerCreateAdd(psd, item, can);
            }

            PsdFileCreate.FileWrite(psd, path);
        }
        static void LayerCreateAdd(PsdData psd, IceData data, Size canvas, bool eye = false)
        {
            var bank = data as IceBank;
            if (bank != null)
            {
                // The under marker is added before the children and the top marker after them, so
                // the group encloses the children in layer order.
                LayerData underData = ToLayerData(new SetUnder(), canvas, false);
                psd.Layers.Add(underData);
                foreach (var item in bank.Datas)
                {
                    // Children of a nested bank are passed eye = true.
                    LayerCreateAdd(psd, item, canvas, true);
                }
                LayerData topData = ToLayerData(new SetTop(bank), canvas, eye);
                psd.Layers.Add(topData);
            }
            else
            {
                LayerData layerData = ToLayerData(data, canvas, eye);
                psd.Layers.Add(layerData);
            }
        }
        static LayerData ToLayerData(IceData data, Size canvas, bool eye)
        {
            LayerData result = new LayerData();
            //名前
            result.Name = data.Name;
            //計算
            result.X = canvas.Width / 2 - data.Size.Width / 2 + data.Point.X;
            result.Y = canvas.Height / 2 - data.Size.Height / 2 + data.Point.Y;
            result.W = data.Size.Width;
            result.H = data.Size.Height;
            //データ取り出し
            result.Opacity = data.PsdOpac;
            result.Clipping = data.PsdClip;

            // SetTop and SetUnder instances get the matching marker flag.
            if (data is SetTop) result.IsTop = true;
            else if (data is SetUnder) result.IsUnder = true;

            // The second argument is the inverse of eye, so items inside a group pass false and
            // top-level items pass true.
            result.SetFlag(data.PsdCovr, !eye);
            result.SetChannels(data.Data);
            return result;
        }
    }
    #endregion
}

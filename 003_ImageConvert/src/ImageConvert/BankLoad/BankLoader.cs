using System.Collections.Generic;
using System.Windows.Forms;
using IceDatas;
using PsdConvert;

namespace ImageConvert.BankLoad
{
    public static class BankLoader
    {
        /// <summary>
        /// The PSD layers as they stand: file order (bottom first), each folder a nested IceBank
        /// named by its top marker, with the PSD flags kept on every entry.
        /// </summary>
        public static IceBank MirrorLoad(List<LayerData> layers)
        {
            var bank = new IceBank();
            int index = 0;
            ReadList(layers, ref index, bank);
            return bank;
        }

        /// <summary>
        /// Reads from index until the list ends or a folder's top marker is found; index is left
        /// on that marker for the caller.
        /// </summary>
        static void ReadList(List<LayerData> layers, ref int index, IceBank bank)
        {
            for (; index < layers.Count; index++)
            {
                var ly = layers[index];
                IceData data = IceData.DataFromLy(ly);
                if (data is SetTop) return;
                if (data is SetUnder)
                {
                    index++;
                    var set = new IceBank();
                    ReadList(layers, ref index, set);
                    // A folder without a top marker stays unnamed.
                    if (index < layers.Count)
                    {
                        ly = layers[index];
                        set.Name = ly.Name;
                    }
                    data = set;
                }
                SetPsdFlags(data, ly);
                bank.Datas.Add(data);
            }
        }

        static void SetPsdFlags(IceData data, LayerData ly)
        {
            data.PsdOpac = ly.Opacity;
            data.PsdClip = ly.Clipping;
            data.PsdSopn = ly.SetOpen;
            data.PsdCovr = (ly.Flag & 1) != 0;
            data.PsdUnvs = !ly.Visible;
        }

        /// <summary>
        /// Gives one entry per block of block.InDatas: the source entry in that slot when the
        /// block reads, else null (null keeps the old entry in BankSub.OverRide). A joint block
        /// over a folder is matched child by child.
        /// </summary>
        public static IceBank Assign(List<LayerData> layers, ReadBlock block, Label state)
        {
            IceBank result = AssignBank(MirrorLoad(layers), block);
            if (state != null)
            {
                state.Text += result.Datas.FindAll(d => d != null).Count + "件";
                state.Refresh();
            }
            return result;
        }

        static IceBank AssignBank(IceBank source, ReadBlock block)
        {
            var result = new IceBank() { Name = source.Name };
            List<IceImage> datas = source.InDataList();
            List<ReadBlock> blocks = block.InDatas;
            bool front = !(block is ReadBlockBank bb) || bb.IsFrontShift;
            int shift = front ? 0 : datas.Count - blocks.Count;
            for (int i = 0; i < blocks.Count; i++)
            {
                int j = i + shift;
                IceImage data = (j >= 0 && j < datas.Count) ? datas[j] : null;
                result.Datas.Add(AssignOne(data, blocks[i]));
            }
            return result;
        }

        static IceImage AssignOne(IceImage data, ReadBlock block)
        {
            if (data is IceBank bank && block is ReadBlockBank && !block.IsCubeItem)
            {
                IceBank sub = AssignBank(bank, block);
                return sub.Datas.Exists(d => d != null) ? sub : null;
            }
            return block.IsHaveRead ? data : null;
        }
    }
}

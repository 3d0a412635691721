using System.Collections.Generic;

namespace ImageConvert.BankLoad
{
    /// <summary>
    /// What one item of the tray wants from a source: whether it reads (IsHaveRead), whether it
    /// takes its slot as one image (IsCubeItem), and the item itself (Mirror).
    /// </summary>
    public class ReadBlock
    {
        public ReadBlock(bool isHaveRead)
        {
            IsHaveRead = isHaveRead;
        }
        public bool IsHaveRead { get; set; }
        public bool IsCubeItem { get; set; }
        public object Mirror { get; set; }
        /// <summary>
        /// The child blocks, one per slot; a plain block has none.
        /// </summary>
        public virtual List<ReadBlock> InDatas => new List<ReadBlock>();
        public bool ReadCountIsOne => InDatas.Count == 1;
    }
}

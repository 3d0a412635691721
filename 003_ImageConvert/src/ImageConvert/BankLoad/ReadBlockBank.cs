using System.Collections.Generic;

namespace ImageConvert.BankLoad
{
    /// <summary>
    /// A block for a joint: its child blocks in slot order. IsFrontShift aligns the blocks with
    /// the first (lowest) entries of the source; otherwise with the last.
    /// </summary>
    public class ReadBlockBank : ReadBlock
    {
        public ReadBlockBank(bool isHaveRead) : base(isHaveRead)
        {
        }
        public List<ReadBlock> Blocks { get; } = new List<ReadBlock>();
        public override List<ReadBlock> InDatas => Blocks;
        public bool IsFrontShift { get; set; } = true;
        public bool IsLineItem { get; set; }
        public string ViewName { get; set; }
    }
}

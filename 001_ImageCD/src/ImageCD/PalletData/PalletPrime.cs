using System.Collections.Generic;
using System.Drawing;

namespace ImageCD.PalletData
{
    /// <summary>
    /// The base of a palette: its colour lines, and the lookups that a palette run reads.
    /// </summary>
    public abstract class PalletPrime
    {
        public abstract List<ColorRowLine> ColorLines { get; }

        public ColorRowLine[] Get_UsingLineArray()
        {
            return ColorLines.ToArray();
        }

        /// <summary>
        /// Line index to a copy of the line, so a run may change the copies freely.
        /// </summary>
        public Dictionary<int, ColorRowLine> GetColorsDic()
        {
            var dic = new Dictionary<int, ColorRowLine>();
            var lines = ColorLines;
            for (int i = 0; i < lines.Count; i++)
            {
                dic[i] = lines[i].ToCopyLine();
            }
            return dic;
        }

        /// <summary>
        /// Each line's first colour to its index; transparent colours are skipped and a repeated
        /// colour keeps the last index.
        /// </summary>
        public Dictionary<Color, int> GetReactDic()
        {
            var dic = new Dictionary<Color, int>();
            var lines = ColorLines;
            for (int i = 0; i < lines.Count; i++)
            {
                Color c = lines[i].GetColor(0);
                if (c.A != 0)
                {
                    dic[c] = i;
                }
            }
            return dic;
        }
    }
}

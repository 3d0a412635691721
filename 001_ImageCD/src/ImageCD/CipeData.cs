/*
 * Defines the layer model. CipeData carries a name and flags, CipeByte adds raw pixel bytes with a
 * centre point and size, and CipeBank adds an ordered child list, which forms a tree. Because
 * CipeBank derives from CipeByte, code elsewhere tests for CipeBank before CipeByte.
 */
using System.Collections.Generic;
using System.Drawing;
using GeneralR;
using System.Linq;
using DalnoBex;

namespace ImageCD {
    public abstract class CipeData {
        public string Name { get; set; }

        /// <summary>
        /// Alias of Flag; both read and write the same object.
        /// </summary>
        public CipeFlag FlagData { get => Flag; set => Flag = value; }
        public CipeFlag Flag { get; set; } = new CipeFlag();
    }

    public class CipeByte:CipeData,ICipe {
        public byte[] Data { get; set; }
        public Point Point { get; set; }
        public Size Size { get; set; }

        public virtual List<ICipe> InCdatas() {
            return new List<ICipe> { this };
        }
        public virtual List<ICipe> InClayers() {
            return new List<ICipe> { this };
        }
        public bool IsEmpty() {
            // True when either dimension is below 1, or when the byte array is null or has zero
            // length.
            if (Size.Width < 1 || Size.Height < 1) { return true; }
            if (Data == null || Data.Length == 0) { return true; }
            return false;
        }
    }

    public class CipeBank:CipeByte ,ICbank {
        public List<CipeData> Datas =new List<CipeData>();
        public int ReloadCount;
        public override List<ICipe> InCdatas() {
            return Datas.Select(d=> d as ICipe).ToList();
        }
        public override List<ICipe> InClayers() {
            return CipeStatic.GetInLayers(this);
        }
    }

    public class CipeBankPS:CipeBank {
        public Size ProjectSize { get; set; }
    }

}

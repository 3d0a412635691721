/*
 * Packs search settings for nearby-raw lookups into one byte, with one bit per property. The
 * constructors start from an all-clear state and then set the side, full and table flags.
 */
namespace DropTray
{
    /// <summary>
    /// 近傍参照設定構造体
    /// </summary>
    internal struct RawSearchInfo
    {
        private byte state;

        /// <summary>
        /// 頂端近傍の探索するのか
        /// </summary>
        public bool IsSideJoin
        {
            get => (state & 1) > 0; set
            {
                if (value) state |= 1;
                else state = (byte)(state & ~1);
            }
        }

        /// <summary>
        /// テーブルラインを抽出対象とするか
        /// </summary>
        public bool IsTableLine
        {
            get => (state & 2) > 0; set
            {
                if (value) state |= 0b10;
                else state = (byte)(state & ~0b10);
            }
        }

        /// <summary>
        /// 結合分割点以外のデータまで調べるものか、無効だと頂端、仮想フルが含まれる
        /// </summary>
        public bool VirtualFull
        {
            get => (state & 0b100) > 0; set
            {
                if (value) state |= 0b100;
                else state = (byte)(state & ~0b100);
            }
        }

        public bool InSet
        {
            get => (state & 0b1000) > 0; set
            {
                if (value) state |= 0b1000;
                else state = (byte)(state & ~0b1000);
            }
        }

        /// <summary>
        /// クロスライン用のMatrixの操作等に
        /// </summary>
        public bool ForCrossLine
        {
            // No property uses bit values 16 or 32, so ForCrossLine and ForOperate occupy the top
            // two bits.
            get => (state & 0b1000000) > 0; set
            {
                if (value) state |= 0b1000000;
                else state = (byte)(state & ~0b1000000);
            }
        }

        /// <summary>
        /// ボックスライン等、視認性以外が切れているキューブ用
        /// </summary>
        public bool ForOperate
        {
            get => (state & 0b10000000) > 0; set
            {
                if (value) state |= 0b10000000;
                else state = (byte)(state & ~0b10000000);
            }
        }

        /// <summary>
        /// The argument is ignored; this gives the same all-clear state as default.
        /// </summary>
        public RawSearchInfo(bool dummy)
        {
            state = 0;
        }

        /// <summary>
        /// The other flags stay clear; InSet, ForCrossLine and ForOperate can only be set through
        /// their own properties.
        /// </summary>
        public RawSearchInfo(bool side, bool full)
        {
            state = 0;
            IsSideJoin = side;
            VirtualFull = full;
        }

        public RawSearchInfo(bool side, bool full, bool table)
        {
            // state must be assigned before the property setters run, because a struct constructor
            // cannot call members while a field is still unassigned.
            state = 0;

            IsSideJoin = side;
            VirtualFull = full;
            IsTableLine = table;
        }
    }
}

/*
 * Holds two small flag sets, each packed into one byte with a get/set property per bit.
 * CollectMode chooses what to collect and which output types to produce, and MenuOption carries
 * switches for a menu action. Setting a property true ORs its bit in, and setting it false masks
 * the bit out, leaving the other bits as they were.
 */
namespace DropTray
{
    /// <summary>
    /// メニューのオプション
    /// </summary>
    internal struct CollectMode
    {
        private byte state;

        public bool AllGet
        {
            get => (state & 1) > 0;
            set
            {
                // Example: with state 0b0000_0100, setting AllGet true gives 0b0000_0101, and
                // setting it false again restores 0b0000_0100.
                if (value) state |= 1;
                else state = (byte)(state & ~1);
            }
        }

        public bool AllGetBlock
        {
            get => (state & 2) > 0;
            set
            {
                if (value) state |= 2;
                else state = (byte)(state & ~2);
            }
        }

        public bool NotLinePos
        {
            get => (state & 4) > 0;
            set
            {
                if (value) state |= 4;
                else state = (byte)(state & ~4);
            }
        }

        /// <summary>
        /// Bit value 8 is skipped; no CollectMode property reads or writes it.
        /// </summary>
        public bool CrossGet
        {
            get => (state & 0b10000) > 0;
            set
            {
                if (value) state |= 0b10000;
                else state = (byte)(state & ~0b10000);
            }
        }

        public bool VirtualFull
        {
            get => (state & 0b100000) > 0;
            set
            {
                if (value) state |= 0b100000;
                else state = (byte)(state & ~0b100000);
            }
        }


        //出力のタイプ
        //---------------------

        public bool OutPut_Frame
        {
            get => (state & 0b1000000) > 0;
            set
            {
                if (value) state |= 0b1000000;
                else state = (byte)(state & ~0b1000000);
            }
        }

        public bool OutPut_Center
        {
            get => (state & 0b10000000) > 0;
            set
            {
                if (value) state |= 0b10000000;
                else state = (byte)(state & ~0b10000000);
            }
        }

        /// <summary>
        /// IsOutPut is derived rather than stored, so it cannot be set directly.
        /// </summary>
        public bool IsOutPut => OutPut_Frame || OutPut_Center;

        /// <summary>
        /// Only AllGet is set from the argument; every other flag starts false.
        /// </summary>
        public CollectMode(bool allGet) :this()
        {
            AllGet = allGet;
        }
    }

    internal struct MenuOption
    {
        private byte state;

        /// <summary>
        /// 本体の入力の無効
        /// </summary>
        public bool NotOutPut
        {
            get => (state & 1) > 0;
            set
            {
                if (value) state |= 1;
                else state = (byte)(state & ~1);
            }
        }
        /// <summary>
        /// ターゲットの対象近傍取りこぼし
        /// </summary>
        public bool NonTartet
        {
            get => (state & 2) > 0;
            set
            {
                if (value) state |= 2;
                else state = (byte)(state & ~2);
            }
        }
        /// <summary>
        /// ターゲットが一番最後であることを明示する場合
        /// </summary>
        public bool IsLastTarget
        {
            get => (state & 4) > 0;
            set
            {
                if (value) state |= 4;
                else state = (byte)(state & ~4);
            }
        }

        /// <summary>
        /// オプションは何も無い
        /// </summary>
        public bool NotOption
        {
            // NotOption uses bit value 16, which leaves value 8 unused in MenuOption.
            get => (state & 16) > 0;
            set
            {
                if (value) state |= 16;
                else state = (byte)(state & ~16);
            }
        }


        /// <summary>
        /// The argument is ignored; the result is the same all-clear state as default(MenuOption).
        /// </summary>
        public MenuOption(bool dummy) => state = 0;

    }
}

/*
 * Packs a mapping point into a few small fields. One state byte records which map the point
 * belongs to and, for both the side and the row axis, whether the point lies before, inside or
 * beyond a range. Frame, row and two indexes give its position. The properties decode and encode
 * these bit groups and keep each group's flags mutually exclusive, while SetSideIn and
 * FromContentPoint fill in the axis flags.
 */
using DropTray.Freeze;
using System;
using System.Drawing;

namespace DropTray
{
    /// <summary>
    /// マッピングに使う点
    /// </summary>
    internal struct MapPoint
    {
        //  pre 0
        //  in 0
        //  ov 1

        /// <summary>
        /// 状態<br></br>
        /// _ _ _ _ | 4_ | 3_ | ２_ | 1_
        /// </summary>
        private byte state;
        /// <summary>
        /// Frame is held in a short, so the int setter truncates any value outside -32768..32767.
        /// </summary>
        private short frame;
        /// <summary>
        /// Row is stored one higher than its public value, so a zero byte, as in a default struct,
        /// reads as Row -1.
        /// </summary>
        private byte row;

        private short index;
        private byte turn;

        public MapPoint(MapName map) : this()
        {
            Map = map;
        }

        public MapName Map
        {
            get
            {
                // The low nibble is meant to hold a single map flag; if several were set, the
                // check order Content, Compo, Head, Top decides which one is returned, and no flag
                // at all gives None.
                if ((state & 1) > 0) return MapName.Content;
                else if ((state & 2) > 0) return MapName.Compo;
                else if ((state & 4) > 0) return MapName.Head;
                else if ((state & 8) > 0) return MapName.Top;
                else return MapName.None;
            }

            set
            {
                switch (value)
                {
                    // Each case clears only the low nibble and keeps the upper nibble, so the side
                    // and row flags survive a change of map.
                    case MapName.Content: state = (byte)((state & 0b1111_0000) | 1); break;
                    case MapName.Compo: state = (byte)((state & 0b1111_0000) | 2); break;
                    case MapName.Head: state = (byte)((state & 0b1111_0000) | 4); break;
                    case MapName.Top: state = (byte)((state & 0b1111_0000) | 8); break;

                    default:
                        state &= 0b1111_0000;
                        break;
                }
            }
        }


        public int Frame
        {
            get => frame;
            set => frame = (short)value;
        }

        public int Row
        {
            // Example: setting Row to 3 stores 4, and reading it gives 3 again; values outside
            // -1..254 wrap through the byte cast.
            get => row - 1; set => row = (byte)(value + 1);
        }


        //トロイデータ

        /// <summary>Side優先</summary>
        public bool SidePre
        {
            get => (state & 0b1_0000) > 0; set
            {
                if (value)
                {
                    // Bit 0x10 marks side-pre and 0x20 side-over; setting one clears the other,
                    // and having neither set means the point is in.
                    state = (byte)((state & ~0b10_0000) | 0b1_0000);
                }
                else state = (byte)(state & ~0b1_0000);
            }
        }

        /// <summary>Side優先</summary>
        public bool SideOver
        {
            get => (state & 0b10_0000) > 0; set
            {
                if (value)
                {
                    state = (byte)((state & ~0b1_0000) | 0b10_0000);
                }
                else state = (byte)(state & ~0b10_0000);
            }
        }

        /// <summary>Side優先</summary>
        public bool SideIn
        {
            get => (state & 0b11_0000) == 0;
            set
            {
                // In has no bit of its own, so it can only be made true by clearing both flags;
                // assigning false throws, because no single state would match it.
                if (value) state = (byte)(state & ~0b11_0000);
                else throw new Exception();
            }
        }

        /// <summary>Row優先</summary>
        public bool RowPre
        {
            get => (state & 0b100_0000) > 0;
            set
            {
                if (value)
                {
                    state = (byte)((state & ~0b1000_0000) | 0b100_0000);
                }
                else state = (byte)(state & ~0b100_0000);
            }
        }

        /// <summary>Row優先</summary>
        public bool RowOver
        {
            get => (state & 0b1000_0000) > 0;
            set
            {
                if (value)
                {
                    state = (byte)((state & ~0b100_0000) | 0b1000_0000);
                }
                else state = (byte)(state & ~0b1000_0000);
            }
        }

        /// <summary>Row優先</summary>
        public bool RowIn
        {
            get => (state & 0b1100_0000) == 0;
            set
            {
                if (value) state = (byte)(state & ~0b1100_0000);
                else throw new Exception();
            }
        }


        /// <summary>
        /// SideIndex is kept in a short and RowIndex in a byte, so a row index below 0 or above 255
        /// wraps.
        /// </summary>
        public int SideIndex { get => index; set => index = (short)value; }
        public int RowIndex { get => turn; set => turn = (byte)value; }

        public int GetIndex(bool side)
        {
            if (side) return SideIndex;
            else return RowIndex;
        }

        public bool SideOrRowIn(bool side)
        {
            if (side) return SideIn;
            else return RowIn;
        }

        /// <summary>
        /// 入り方のセット
        /// </summary>
        /// <param name="difX">幅の差、 マイナスは手前、プラスは過剰</param>
        /// <param name="len"></param>
        /// <param name="side"></param>
        public void SetSideIn(int difX, int len, bool side)
        {
            // Example with len 4: difX -1 sets Pre, difX 0 to 3 sets In, and difX 4 or more sets
            // Over; with a len of 0 or less, every non-negative difX lands on Over.
            if (difX < 0)
            {
                if (side) SidePre = true;
                else RowPre = true;
            }
            else if (0 <= difX && difX < len)
            {
                if (side) SideIn = true;
                else RowIn = true;
            }
            else
            {
                if (side) SideOver = true;
                else RowOver = true;
            }
        }

        public bool IsSideAndRowIn => SideIn && RowIn;

        /// <summary>
        /// 右側に合わせるマップがどうかを問う
        /// </summary>
        public bool IsRightMap
        {
            get
            {
                if (Map == MapName.None) return true;
                if (Map == MapName.Content) return true;
                if (Map == MapName.Compo) return true;

                return false;
            }
        }

        /// <summary>
        /// 下側に通知するマップがどうかを問う
        /// </summary>
        public bool IsUnderMap
        {
            get
            {
                // Unlike IsRightMap, Head counts here and Compo does not; Top is excluded from
                // both.
                if (Map == MapName.None) return true;
                if (Map == MapName.Content) return true;
                if (Map == MapName.Head) return true;

                return false;
            }
        }

        public Point ToPoint => new(Frame, Row);


        public void FromContentPoint(bool Side, Point cat, int amari)
        {
            Map = MapName.Content;

            if (Side)
            {
                // cat.X is a code: -1 means before the range, -2 means beyond it, and any other
                // value is taken as the index. cat.Y becomes the position on the chosen axis, and
                // amari the position on the other. Example: Side true, cat (-2, 7) and amari 3
                // give SideOver, Frame 7 and Row 3.
                if (cat.X == -1)
                { SidePre = true; Frame = cat.Y; }
                else if (cat.X == -2)
                { SideOver = true; Frame = cat.Y; }
                else { SideIndex = cat.X; Frame = cat.Y; }

                Row = amari;
            }
            else
            {
                if (cat.X == -1)
                { RowPre = true; Row = cat.Y; }
                else if (cat.X == -2)
                { RowOver = true; Row = cat.Y; }
                else { RowIndex = cat.X; Row = cat.Y; }

                Frame = amari;
            }
        }

        public static bool operator ==(MapPoint dog, MapPoint cat)
        {
            // Equality compares only the state byte, frame and row; SideIndex and RowIndex take no
            // part in it.
            if (cat.state != dog.state) return false;
            if (cat.frame != dog.frame) return false;
            if (cat.row != dog.row) return false;

            return true;
        }
        public static bool operator !=(MapPoint dog, MapPoint cat)
        {
            if (dog == cat) return false; else return true;
        }

        public override bool Equals(object o) => false;

        public override int GetHashCode() => 0;
    }
}

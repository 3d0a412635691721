/*
 * Pixel layout constants for the frame grid. The horizontal and vertical gaps collapse to 0 in
 * timeline mode.
 */
using DalnoBex;
using System.Drawing;

namespace DropTray.Freeze
{
    static class FreezeSize
    {
        public static readonly int DrawX = 25;
        public static readonly int DrawY = 23;


        public static readonly int HeadW = 80;

        public static readonly int MapCompoH = 17;

        public static readonly int FrameW = 50;

        public static readonly int MarkH = 17;

        public static readonly int CubeH = 30;
        public static readonly int CompoH = 20;

        public static readonly int NormalSpaceW = 10;
        public static readonly int NormalSpaceH = 8;

        /// <summary>
        /// These switch at each read, so every size computed from them changes as soon as
        /// IceParam.IsTimeLine changes.
        /// </summary>
        public static int SpaceW { get { if (IceParam.IsTimeLine) { return 0; } return NormalSpaceW; } }
        public static int SpaceH { get { if (IceParam.IsTimeLine) { return 0; } return NormalSpaceH; } }

        public static Size Space { get { return new Size(SpaceW, SpaceH); } }

        public static Point ContentPoint
        {
            get
            {
                // Uses the normal gaps even in timeline mode, so the content corner stays fixed at
                // (25+80+5, 23+17+4) = (110, 44).
                int x = DrawX + HeadW + NormalSpaceW / 2;
                int y = DrawY + MapCompoH + NormalSpaceH / 2;
                return new Point(x, y);
            }
        }
    }
}

/*
 * Holds the screen state (offset, zoom, blank-layer alpha and sub rectangles) in one ScreenData
 * shared by a package of helpers. The package constructor passes itself to each helper through
 * DataSet, so they all read and write the same data. ToPos and FromPos convert to and from PosC,
 * mapping the byte alpha to a ratio and back.
 */
using System.Collections.Generic;

using DalnoBex;
using GeneralR.Scr;

namespace GeneralR
{
    class ScreenData
    {
        internal ScreenRectCore Core = new ScreenRectCore();
        internal float Z { get; set; }
        internal int X { get; set; }
        internal int Y { get; set; }

        internal ScreenRectBlank Blank = new ScreenRectBlank();
        internal byte BlankAlpha { get; set; }

        internal List<ScreenRect> SubRects = new List<ScreenRect>();
    }
    public class ScreenDataPackage
    {
        /// <summary>
        /// Internal and get-only, so code outside the assembly reaches the data only through the
        /// helper objects and PosC.
        /// </summary>
        internal ScreenData Data { get; } = new ScreenData();
        public ScrSizeGetter Getter { get; private set; } = new ScrSizeGetter();
        public ScrSizeSetter Setter { get; private set; } = new ScrSizeSetter();
        public ScrGetSeter GetSeter { get; private set; } = new ScrGetSeter();
        public ScrDrawer Drawer { get; private set; } = new ScrDrawer();
        public ScrControler Controler { get; private set; } = new ScrControler();

        public ScreenDataPackage()
        {
            Getter.DataSet(this);
            Setter.DataSet(this);
            GetSeter.DataSet(this);
            Drawer.DataSet(this);
            Controler.DataSet(this);
        }

        public PosC ToPos()
        {
            ScreenData d = this.Data;
            return new PosC()
            {
                X = d.X,
                Y = d.Y,
                Zoom = d.Z,
                Alpha = DalnoBex.Extend_Math.ToRatio(d.BlankAlpha)
            };
        }
        /// <summary>
        /// X and Y go through int casts, so a non-integer PosC position does not come back
        /// unchanged from FromPos followed by ToPos.
        /// </summary>
        public void FromPos(PosC val)
        {
            ScreenData d = this.Data;
            d.X = (int)val.X;
            d.Y = (int)val.Y;
            d.Z = val.Zoom;
            d.BlankAlpha = DalnoBex.Extend_Math.ToByteFromRatio(val.Alpha);
        }
    }
}

/*
 * Describes the rectangles of the screen layout and how each is outlined. Every rectangle has a
 * width, a height and a ScrDrawData holding alpha and colour. The core starts at 640 by 480 and is
 * never relative. The blank starts at 100 by 80 and is always relative, which the getters and the
 * drawer use to combine it with the core size. Custom rectangles start at 0 by 0 with a settable
 * Relative flag.
 */
using System.Drawing;

namespace GeneralR.Scr
{
    public class ScreenRectCore : ScreenRect
    {
        internal override bool Relative { get { return false; } }
        internal ScreenRectCore()
        {
            sdd = new ScrDrawData { A = 40, C = Color.Black };

            W = 640;
            H = 480;
        }
    }

    public class ScreenRectBlank : ScreenRect
    {
        internal override bool Relative { get { return true; } }
        /// <summary>
        /// Alpha and colour for the grey margin fill and for the centre cross, kept apart from the
        /// outline settings in sdd.
        /// </summary>
        internal ScrDrawData GrayData { get; } = new ScrDrawData { A = 20, C = Color.Black };
        internal ScrDrawData CrossData { get; } = new ScrDrawData { A = 20, C = Color.Red };
        internal ScreenRectBlank()
        {
            W = 100;
            H = 80;
            sdd = new ScrDrawData { A = 128, C = Color.Red };
        }
    }
    public class ScreenRectCustom : ScreenRect
    {
        internal ScreenRectCustom()
        {
            sdd = new ScrDrawData { A = 90, C = Color.Green };
        }
    }

    public abstract class ScreenRect
    {
        // activator
        internal ScrDrawData sdd { get; set; }
        /// <summary>
        /// Virtual so that core and blank can fix the value. Custom rectangles keep a settable flag
        /// that defaults to false.
        /// </summary>
        internal virtual bool Relative { get; set; }

        // size
        internal int W { get; set; }
        internal int H { get; set; }
        #region getset method

        internal (int, int) GetWH() { return (W, H); }
        internal void SetWH((int, int) tpl)
        {
            W = tpl.Item1;
            H = tpl.Item2;
        }
        internal void SetWH(int w, int h)
        {
            W = w;
            H = h;
        }
        #endregion 
    }
    internal class ScrDrawData
    {
        internal bool Invisible { get; set; }

        /// <summary>
        /// Drawing is skipped when the data is hidden or fully transparent, so alpha 0 counts as
        /// hidden.
        /// </summary>
        internal bool BoolDraw { get { return Invisible == false && A != 0; } }
        internal byte A { get; set; }
        internal Color C { get; set; }
        internal (byte, Color) GetAC { get { return (A, C); } }
        /// <summary>
        /// ScrDrawer disposes the returned pen and brush with using blocks, and other callers
        /// should do the same.
        /// </summary>
        internal Pen GetPen()
        {
            return DalnoBex.DrawTemp.GetPen(C, A);
        }
        internal Brush GetBrush()
        {
            return DalnoBex.DrawTemp.GetBrush(C, A);
        }
    }
}

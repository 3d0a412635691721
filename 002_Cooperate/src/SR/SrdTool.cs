/*
 * Holds shared drawing resources. Most brushes and pens are built once through DalnoBex.DrawTemp
 * when the class is first used, while the dash-dot pen and the string format are created on first
 * access. Every caller receives the same instances, so callers must not dispose or alter them.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Cooperate.SR
{
    /// <summary>
    /// SBの補助クラス・保存的に使う算出物
    /// </summary>
    internal static class SrdTool
    {
        /// <summary>
        /// Unlike the other brushes, this is a plain SolidBrush in mid gray (128, 128, 128) rather
        /// than one from DrawTemp.
        /// </summary>
        internal readonly static Brush PreGrayBrush2 = new SolidBrush(Color.FromArgb(128,128,128));

        internal readonly static Brush PaleRedBrush = DalnoBex.DrawTemp.GetBrush(Color.Red,(byte)36);
        internal readonly static Brush PaleBlueBrush = DalnoBex.DrawTemp.GetBrush(Color.Blue, (byte)54);
        internal readonly static Brush PaleGreenBrush = DalnoBex.DrawTemp.GetBrush(Color.LightGreen, (byte)128);
        internal readonly static Brush BankBrush = DalnoBex.DrawTemp.GetBrush(Color.DarkBlue, (byte)12);
        internal readonly static Brush DeepBankBrush =DalnoBex.DrawTemp.GetBrush(Color.Orange, (byte)24);

        internal readonly static Brush ButtonBaseRedA = DalnoBex.DrawTemp.GetBrush(Color.Red, (byte)28);
        internal readonly static Brush ButtonBaseRedB = DalnoBex.DrawTemp.GetBrush(Color.Red, (byte)20);

        internal readonly static Brush GroupBrownBrush = DalnoBex.DrawTemp.GetBrush(Color.Brown, (byte)128);
        internal readonly static Brush SendBlueBrush = DalnoBex.DrawTemp.GetBrush(Color.Blue, (byte)128);

        /// <summary>
        /// The send pens all have width 1: P and U are blue with byte arguments 80 and 190, and A
        /// is red with 190. The string brushes reuse the P and A blue values.
        /// </summary>
        internal readonly static Pen SendHeadPenP = DalnoBex.DrawTemp.GetPen(Color.Blue, (byte)80, 1);
        internal readonly static Pen SendHeadPenU = DalnoBex.DrawTemp.GetPen(Color.Blue, (byte)190, 1);
        internal readonly static Pen SendHeadPenA = DalnoBex.DrawTemp.GetPen(Color.Red, (byte)190, 1);
        internal readonly static Brush SendStringBrP = DalnoBex.DrawTemp.GetBrush(Color.Blue, (byte)80);
        internal readonly static Brush SendStringBrA = DalnoBex.DrawTemp.GetBrush(Color.Blue, (byte)190);
        internal readonly static Brush SendBackBrA = DalnoBex.DrawTemp.GetBrush(Color.LightBlue,(byte)32);
        internal readonly static Brush SendBackBrH = DalnoBex.DrawTemp.GetBrush(Color.White,(byte)180);
        internal readonly static Brush SendBackBrU = DalnoBex.DrawTemp.GetBrush(Color.White,(byte)128);


        private static Pen dashDotPen = null;

        /// <summary>
        /// Created on the first get as a DashDot pen in (180, 180, 180); the same pen is returned
        /// afterwards.
        /// </summary>
        internal static Pen DashDotPen
        {
            get
            {
                if (dashDotPen == null)
                {
                    dashDotPen = new Pen(System.Drawing.Color.FromArgb(180, 180, 180));
                    dashDotPen.DashStyle = DashStyle.DashDot;
                }
                return dashDotPen;
            }
        }
        private static StringFormat cFormat = null;
        /// <summary>
        /// Built once by DrawTemp.GetFormat on first access and shared afterwards.
        /// </summary>
        internal static StringFormat CenterFormat
        {
            get
            {
                if (cFormat == null)
                {
                    cFormat = DalnoBex.DrawTemp.GetFormat();
                }
                return cFormat;
            }
        }
    }

}

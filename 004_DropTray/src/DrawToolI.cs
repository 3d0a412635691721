/*
 * Holds one shared set of GDI+ drawing objects: a serif font, solid and translucent pens, and
 * solid brushes. They are created once, when the static class is first used, and drawing code
 * reads them as ready-made tools. Each field is a single instance shared by every caller, so
 * disposing one, or changing a property such as a pen's Width, alters every later drawing that
 * uses it.
 */
using System.Drawing;

namespace DropTray
{
    /// <summary>
    /// デッサン時の描画ツール
    /// </summary>
    static class DrawToolI
    {
        public static readonly Font Font =
            new(FontFamily.GenericSerif, 10);
        public static readonly Pen Pen =
            new(Color.Black);
        public static readonly Pen RedPen =
            new(Color.Red);
        public static readonly Pen BluePen =
            new(Color.Blue);
        public static readonly Pen GrayPen =
            new(Color.Gray);
        public static readonly Pen LightGrayPen =
            new(Color.LightGray);
        /// <summary>
        /// An alpha of 80 out of 255 draws these pens, and the F-mark brushes below, at roughly a
        /// third opacity, so whatever lies underneath stays visible.
        /// </summary>
        public static readonly Pen FreeCoverPen =
            new(Color.FromArgb(80, System.Drawing.Color.Black));
        public static readonly Pen CenterPen =
            new(Color.FromArgb(80, System.Drawing.Color.Red));
        public static readonly Pen ViewCenterPen =
            new(Color.FromArgb(255, Color.Green));

        public static readonly Brush FMarkR =
            new SolidBrush(Color.FromArgb(80, Color.Red));
        public static readonly Brush FMarkB =
            new SolidBrush(Color.FromArgb(80, Color.Blue));
        public static readonly Brush FMarkG =
            new SolidBrush(Color.FromArgb(80, Color.Green));

        public static readonly Pen MovePen =
            new(Color.FromArgb(255, 220, 130, 50));
        public static readonly Brush MoveBrush =
            new SolidBrush(Color.FromArgb(128, 255, 200, 0));

        /// <summary>
        /// An alpha of 30 gives a very faint fill, so several of these tints can overlap without
        /// hiding what is beneath them.
        /// </summary>
        public static readonly Brush OnPointBrush =
            new SolidBrush(Color.FromArgb(30, 255, 50, 50));

        public static readonly Brush CompoBrush =
            new SolidBrush(Color.FromArgb(30, 0, 0, 0));
        public static readonly Brush OverCompoBrush =
            new SolidBrush(Color.FromArgb(30, 100, 0, 0));

        public static readonly Brush BlackBrush =
            new SolidBrush(Color.FromArgb(255, 0, 0, 0));
        public static readonly Brush WhiteBrush =
            new SolidBrush(Color.FromArgb(255, 255, 255, 255));
        public static readonly Brush GrayBrush =
            new SolidBrush(Color.DarkGray);

        /// <summary>
        /// An alpha of 180 gives a mostly opaque white backing, so text drawn over it stands out
        /// from the content behind it.
        /// </summary>
        public static readonly Brush TextBackBr
            = new SolidBrush(Color.FromArgb(180, 255, 255, 255));
    }
}

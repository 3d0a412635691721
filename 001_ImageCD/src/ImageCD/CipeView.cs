using System.Drawing;

namespace ImageCD {
    /// <summary>
    /// A bitmap placed by its centre: XY is the centre, WH the size; FirstX/FirstY keep the
    /// centre the view was made at.
    /// </summary>
    public class CipeView {
        public Bitmap Img { get; set; }
        public Point XY { get; set; }
        public Size WH { get; set; }
        public int FirstX { get; set; }
        public int FirstY { get; set; }
    }
}

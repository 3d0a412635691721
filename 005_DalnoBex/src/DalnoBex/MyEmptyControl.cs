/*
 * Blank user control that only turns on double buffering, so its painting is done off-screen
 * first.
 */
using System.Windows.Forms;

namespace DalnoBex
{
    public class MyEmptyControl : UserControl
    {
        public MyEmptyControl()
        {
            DoubleBuffered = true;
        }
    }
}

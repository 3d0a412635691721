/*
 * Builds a 300×200 demo control holding a base PrimeFarder and a NormalFarder, each 200×40. The
 * constructor is private, so MockShow, which wraps the control in a MockForm, is the only way to
 * display it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DropTray.Parts
{
    class PrimeFarderControl : UserControl {
        public static void MockShow() {
            var m = new DalnoBex.MockForm(new PrimeFarderControl());
            m.Show();
        }

        private PrimeFarderControl() {
            this.Size = new Size(300, 200);

            Size barSize = new Size(200, 40);

            var mapScroll = new PrimeFarder();
            mapScroll.Left = 50;
            mapScroll.Top = 15;
            mapScroll.Size = barSize;
            mapScroll.Parent = this;

            var normalScroll = new NormalFarder();
            normalScroll.Left = 50;
            normalScroll.Top = 80;
            normalScroll.Size = barSize;
            normalScroll.Parent = this;
        }
    }
}

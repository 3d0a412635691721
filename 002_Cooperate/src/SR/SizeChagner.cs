/*
 * Dialog panel for editing a size: the starting size goes into the size text control, and the OK
 * button's DialogResult closes a modal parent form. GetSize reads back the control's current
 * value.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Cooperate.SR
{
    class SizeChagner : UserControl
    {
        GeneralR.SizeTexterV sv = new GeneralR.SizeTexterV();

        internal SizeChagner(Size sc)
        {
            sv.SetSize(sc);

            ClientSize = new Size(300, 150);
            Text = "サイズ変更";
            sv.Parent = this;
            sv.Location = new Point(50, 20);
            sv.Size = new Size(200, 40);

            //okb
            var btc = new Button();
            btc.Parent = this;
            btc.Size = new Size(120, 30);
            btc.Location = new Point(90, 95);
            btc.Text = "OK";
            btc.DialogResult = DialogResult.OK;
        }

        internal Size GetSize()
        {
            return sv.GetSize;
        }
    }
}

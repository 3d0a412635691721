/*
 * Start page whose only button opens Windows Explorer on the application folder, passing the
 * folder path as Explorer's argument.
 */
using System;
using System.Windows.Forms;

namespace Cooperate.OM
{
    public partial class OmStartControl : UserControl
    {
        public OmStartControl()
        {
            InitializeComponent();
        }

        private void btExp_Click(object sender, EventArgs e)
        {
            string dir0 = DalnoBex.SysPath.AppliFolder;
            System.Diagnostics.Process.Start("EXPLORER.EXE", dir0);
        } 
    }
}

/*
 * Picks the window the process runs: with a start word from MyDropStart it hands off to
 * CoopStartAssign and returns; a palette drop start runs the palette window on that file; anything
 * else runs IceForm.
 */
using System;
using System.Windows.Forms;
using DropTray.Files;

namespace DropTray
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (DalnoBex.MyDropStart.TryGetStartWord() != null)
            {
                Cooperate.CoopStartAssign.Start();
                return;
            }
            if (DropStarter.DropStartCheck() == StartRunForms.Pallet)
            {
                ImageCD.IceConnect.PalletTop = ProjectPath.PalletFolder;
                var f = PalletViewAgent.CreateOrGetForm();
                // The file is opened once the window is shown.
                f.SetDropStartFile(DropStarter.GetPalletPath());
                Application.Run(f);
            }
            else Application.Run(new IceForm());
        }
    }
}

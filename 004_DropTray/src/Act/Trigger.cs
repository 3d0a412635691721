/*
 * Shows the view-settings dialog for the free view; only on OK it saves the project, refreshes
 * with Freeze reflect, then refreshes the parts.
 */
using DropTray.Files;
using DropTray.Forms;
using System.Windows.Forms;

namespace DropTray.Act
{
    internal static class Trigger
    {

        public static void SizeFpsConfig()
        {
            ViewSettingForm form = new ViewSettingForm(IceForm.Free.Raw.ViewSet);
            if (form.ShowDialog() == DialogResult.OK)
            {
                form.ProjectSave();
                IceForm.ReFree(OnView.ViewReflect.Freeze);
                IceForm.IcePartsRefresh();
            }
        }


    }
}

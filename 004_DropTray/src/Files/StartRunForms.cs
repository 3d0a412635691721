/*
 * Start-run form values: Ice, Pallet, None, or Error.
 */
namespace DropTray.Files
{
    public enum StartRunForms
    {
        Ice,
        Pallet,
        None,
        Error,
    }
}

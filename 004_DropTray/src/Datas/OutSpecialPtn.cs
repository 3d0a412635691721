/*
 * Special output pattern: None, or Ralvilor.
 */
namespace DropTray.Datas
{
    internal enum OutSpecialPtn
    {
        None,
        Ralvilor,
    }
}

/*
 * Lists the Sc roles Read, Work and Proxy, followed by Last.
 */
namespace DropTray.Datas.Sc
{
    internal enum Srole
    {
        Read,
        Work,
        Proxy,

        Last,
    }
}

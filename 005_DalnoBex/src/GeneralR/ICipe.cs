/*
 * Contract for an element with a name, raw bytes, position, size and flags, plus two methods that
 * each return a List of ICipe.
 */
using DalnoBex;
using System.Collections.Generic;
using System.Drawing;

namespace GeneralR
{
    public interface ICipe
    {
        string Name { get; set; }
        byte[] Data { get; }

        Point Point { get; set; }
        Size Size { get; set; }

        CipeFlag FlagData { get; set; }

        List<ICipe> InCdatas();
        List<ICipe> InClayers();
    }
}

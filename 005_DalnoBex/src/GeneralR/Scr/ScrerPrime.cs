/*
 * Base class for the screen helpers. DataSet stores the shared package, and Data, Core and Blank
 * read through it, so a helper used before DataSet throws on first access.
 */
using DalnoBex;

namespace GeneralR.Scr
{
    public abstract class ScrerPrime
    {
        protected ScreenDataPackage main { get; set; }
        internal void DataSet(ScreenDataPackage m) { main = m; }

        internal ScreenData Data { get { return main.Data; } }
        protected ScreenRectCore Core { get { return main.Data.Core; } }
        protected ScreenRectBlank Blank { get { return main.Data.Blank; } }

    }
}

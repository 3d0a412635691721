/*
 * Constructing an instance blocks the calling thread for 2000 milliseconds.
 */
using System.Threading;

namespace DropTray.Test
{
    class LongTimeObject
    {
      public   LongTimeObject()
        {
            Thread.Sleep(2000);
        }


    }
}

/*
 * Rebuilds one cube from the lines after a "Cube" marker up to "CubeEnd", or to end of file. "XY",
 * "ID" and "Bank" each set their part. The ID also goes to StorageReader to attach stored data.
 */
using System.IO;
using System.Drawing;

namespace Cooperate.SR.Svldr
{
    class OneCubeReader
    {
        StorageReader SR;
        internal OneCubeReader(StorageReader s)
        {
            SR = s;
        }

        internal SrCube CubeRead(StreamReader sr)
        {
            SrCube cb = new SrCube();
            for (string st = sr.ReadLine(); st != null; st = sr.ReadLine())
            {
                if (st == "CubeEnd") break;
                else if (st == "XY") XYRead(sr, cb);
                else if (st == "ID") SR.ReadStorage_And_Set(cb, sr.ReadLine());
                else if (st == "Bank") cb.IsBank = true;
            }
            return cb;
        }

        void XYRead(StreamReader sr, SrCube cb)
        {
            string st = sr.ReadLine();
            // A missing line leaves the cube's X and Y unchanged.
            if (st == null) return;
            Point p = TextConvert.ToPoint(st);
            cb.X = p.X;
            cb.Y = p.Y;
        }

    }

    
}

/*
 * Reads the line-based project format, one marker line at a time. Each known marker takes its
 * value from the next line or hands the reader to a block loop. That loop reads up to the block's
 * end marker and then returns control to the main loop. Lines the main loop does not know are
 * skipped. Everything parsed is stored in a LoadOverRider, returned by GetData after
 * ReadOperation.
 */
using System.IO;
using System.Drawing;


namespace Cooperate.SR.Svldr
{
    class LoadReader
    {
        /// <summary>
        /// Stays 1000 when the file has no "Ver" line or its value does not parse.
        /// </summary>
        int ver = 1000;

        LoadOverRider Data = new LoadOverRider();

        internal LoadOverRider GetData()
        {
            return Data;
        }

        string path;

        StorageReader SW;
        OneCubeReader CW;
        OneRegionReader RW;

        internal LoadReader(string p, string imgDir)
        {
            path = p;
            SW = new StorageReader(imgDir);
            CW = new OneCubeReader(SW);
            RW = new OneRegionReader();
        }

        internal void ReadOperation()
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(fs))
                {
                    // Unknown lines are skipped, so the reader keeps going through lines it does
                    // not expect.
                    for (string st = sr.ReadLine(); st != null; st = sr.ReadLine())
                    {
                        if (st == "Ver")
                        {
                            int t;
                            // At end of file ReadLine gives null, TryParse fails and ver is kept.
                            if (int.TryParse(sr.ReadLine(), out t))
                            {
                                ver = t;
                            }
                        }
                        else if (st == "ProjectSize") SizeRead(sr.ReadLine());
                        else if (st == "FloorData") FloorRead(sr.ReadLine());
                        else if (st == "OpenData") OpensRead(sr.ReadLine());
                        else if (st == "TopRegion") TopRegionRead(sr.ReadLine());
                        else if (st == "Cubes") CubesReadMode(sr);
                        else if (st == "Sends") SendsReadMode(sr);
                        else if (st == "GroupList") GroupsReadMode(sr);
                        else if (st == "OutputData")
                        {
                            // The option block is read to "SendDataEnd" so its lines are consumed,
                            // not taken as top-level markers.
                            SendOptionData opt = new SendOptionData();
                            RW.OptionRead(sr, opt);
                        }

                    }
                }
            }
        }

        private void SizeRead(string st)
        {
            // A null value means the marker was the last line; the setting then stays unset.
            if (st == null) return;
            Size psize = TextConvert.ToSize(st);
            Data.SetProjectSize(psize);
        }

        private void FloorRead(string st)
        {
            if (st == null) return;
            byte[] data = TextConvert.ToBytes(st);
            Data.SetFloor(data);
        }

        private void OpensRead(string st)
        {
            if (st == null) return;
            bool[] data = TextConvert.ToBools(st);
            Data.SetOpen(data);
        }

        private void TopRegionRead(string st)
        {
            if (st == null) return;
            Point data = TextConvert.ToPoint(st);
            Data.SetTopRegion(data);
        }

        private void CubesReadMode(StreamReader sr)
        {
            // Each block loop returns at its end marker or at end of file, whichever comes first.
            for (string st = sr.ReadLine(); st != null; st = sr.ReadLine())
            {
                if (st == "Cube")
                {
                    SrCube cb = CW.CubeRead(sr);
                    Data.AddCube(cb);
                }
                else if (st == "CubesEnd") return;
            }
        }

        private void SendsReadMode(StreamReader sr)
        {
            for (string st = sr.ReadLine(); st != null; st = sr.ReadLine())
            {
                if (st == "Region")
                {
                    RegionDataS rg = RW.SendRead(sr);
                    Data.AddSendOld(rg);
                }
                else if (st == "SendsEnd") return;
            }
        }

        private void GroupsReadMode(StreamReader sr)
        {
            // Group stays null until a "Group" marker. A "RegionOne" before that is read but
            // dropped.
            GroupData group = null;
            for (string st = sr.ReadLine(); st != null; st = sr.ReadLine())
            {
                if (st == "GroupListEnd") return;
                // Group is not cleared on "GroupEnd". A second "GroupEnd" passes the same instance
                // again, and AddGroup rejects it as a duplicate.
                if (st == "Group") group = new GroupData();
                else if (st == "GroupEnd") Data.AddGroup(group);
                else if (st == "RegionOne")
                {
                    RegionData rg = RW.RegionSimpleRead(sr);
                    if (group != null) group.Region = rg;
                }
            }
        }

    }

}

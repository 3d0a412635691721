/*
 * Writes a project as a line-based text file. Each item is a marker line, often followed by a
 * value line; optional items are written only when set or non-empty. The order is "Ver" and the
 * version, the base size, floor and open flags, the optional top region, then blocks for cubes,
 * old sends, new sends and groups. Each block is closed by its own end marker. Cube data is handed
 * to OneCubeWriter, which shares a StorageWriter built on the image directory passed in.
 * Region-shaped items go through OneRegionWrite. Numbers, points and rectangles are turned into
 * comma-joined text by TextConvert.
 */
using System;
using System.Linq;
using Cooperate.MyRoot;
using System.Drawing;
using ImageCD;
using System.Windows.Forms;
using System.IO;
using DalnoBex;

namespace Cooperate.SR.Svldr
{
    class SaveWriter
    {
        SrData data;
        SrLocal lcl;
        string path;
        /// <summary>
        /// Written right after the "Ver" marker; LoadReader parses it back into its own ver field.
        /// </summary>
        readonly int ver = 1000;
        StorageWriter SW;
        OneCubeWriter CW;
        OneRegionWrite RW;

        internal SaveWriter(SrData dt, SrLocal local, string p, string imgDir)
        {
            data = dt;
            lcl = local;
            path = p;
            SW = new StorageWriter(imgDir);
            CW = new OneCubeWriter(SW);
            RW = new OneRegionWrite();
        }

        internal void WriteOperation()
        {
            // FileMode.Create truncates an existing file, so every save fully rewrites it.
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    sw.WriteLine("Ver");
                    sw.WriteLine(ver.ToString());
                    Write_Base1(sw);
                    Write_Base2(sw);
                    Write_Cubes(sw);
                    Write_Sends(sw);
                    Write_Sends2(sw);
                    Write_Groups(sw);
                }
            }
        }

        void Write_Base1(StreamWriter sw)
        {
            sw.WriteLine("ProjectSize");
            // Size is written as "width,height"; floor bytes and open flags as comma-joined lists.
            sw.WriteLine(TextConvert.SizeTo(data.MySize));

            sw.WriteLine("FloorData");
            sw.WriteLine(TextConvert.BytesTo(data.Floor.GetFloor()));

            sw.WriteLine("OpenData");
            sw.WriteLine(TextConvert.BoolsTo(data.Floor.GetOpens()));
        }

        void Write_Base2(StreamWriter sw)
        {
            RegionSideData rg = lcl.Slct.TopRegion;
            // An empty top region writes no lines at all. The reader then keeps its default point,
            // which OverRideOperation treats as "leave unchanged".
            if (!rg.IsEmpty)
            {
                sw.WriteLine("TopRegion");
                sw.WriteLine(TextConvert.PointTo(rg.GetData()));
            }
        }

        void Write_Cubes(StreamWriter sw)
        {
            // Sorting by X, then Y, fixes the output order no matter how the list is ordered.
            // Cubes at (2,0), (1,5) and (1,1) are written as (1,1), (1,5), (2,0).
            var list = data.Cubes.OrderBy(cb => cb.X).ThenBy(cb => cb.Y);
            // An empty list writes no "Cubes" marker, so the reader simply never enters its cube
            // loop.
            if (list.Count() > 0)
            {
                sw.WriteLine("Cubes");
                foreach (var item in list)
                {
                    CW.CubeWrite(sw, item);
                }
                sw.WriteLine("CubesEnd");
            }
        }

        void Write_Sends(StreamWriter sw)
        {
            var list = data.SendList;
            if (list.Count() > 0)
            {
                sw.WriteLine("Sends");
                foreach (var item in list)
                {
                    // Each old send is wrapped in "Region"/"RegionEnd" by RegionWrite.
                    RW.RegionWrite(sw, item);
                }
                sw.WriteLine("SendsEnd");
            }
        }

        void Write_Sends2(StreamWriter sw)
        {
            var list = data.Sends;
            if (list.Count() > 0)
            {
                sw.WriteLine("SendList");
                foreach (var item in list)
                {
                    // Each new send sits between "Send" and "SendEnd"; inside are its region, an
                    // optional "ActiveS" and its option block.
                    sw.WriteLine("Send");
                    RW.SendNewWrite(sw, item);
                    sw.WriteLine("SendEnd");
                }
                sw.WriteLine("SendListEnd");
            }
        }

        void Write_Groups(StreamWriter sw)
        {
            var list = data.Groups;
            if (list.Count() > 0)
            {
                sw.WriteLine("GroupList");
                foreach (var item in list)
                {
                    sw.WriteLine("Group");
                    // Only a group's region is written, as a "RegionOne" line pair.
                    RW.RegionSimpleWrite(sw, item.Region);
                    sw.WriteLine("GroupEnd");
                }
                sw.WriteLine("GroupListEnd");
            }
        }


    }

    class OneRegionWrite
    {
        internal void RegionSimpleWrite(StreamWriter sw, RegionData rg)
        {
            sw.WriteLine("RegionOne");
            // The rectangle is written as "x,y,width,height", the order ToRectangle parses back.
            sw.WriteLine(TextConvert.RectangleTo(rg.GetPointRect()));
        }

        internal void SendNewWrite(StreamWriter sw, SendNewData data)
        {
            RegionSimpleWrite(sw, data.Region);
            // Flags are written only when true, so a reader treats their absence as false.
            if (data.HighActive) sw.WriteLine("ActiveS");
            sw.WriteLine("SendOption");
            SendOptWrite(sw, data.Option);
        }


        internal void SendOptWrite(StreamWriter sw, SendInOption opt)
        {
            if (opt.GroupOn) sw.WriteLine("Separate");
            if (opt.OutSimpleRange) sw.WriteLine("RangeOut");
            string nm = opt.MyName;
            string hd = opt.HeadName;
            // Name and head-name pairs are skipped when IsNothing holds for the text;
            // "SendOptionEnd" always closes the block.
            if (!nm.IsNothing())
            {
                sw.WriteLine("Name");
                sw.WriteLine(nm);
            }
            if (!hd.IsNothing())
            {
                sw.WriteLine("FileHeadName");
                sw.WriteLine(hd);
            }
            sw.WriteLine("SendOptionEnd");
        }

        internal void RegionWrite(StreamWriter sw, RegionData rg)
        {
            sw.WriteLine("Region");
            // An empty region writes only "Region" and "RegionEnd", with no "Range" pair.
            if (!rg.IsEmpty)
            {
                Rectangle rect = rg.GetPointRect();
                sw.WriteLine("Range");
                sw.WriteLine(TextConvert.RectangleTo(rect));
            }

            // Only RegionDataS carries send flags and options; a plain RegionData gets just its
            // range.
            RegionDataS rgs = rg as RegionDataS;
            if (rgs != null) SendWrite(sw,  rgs);
            sw.WriteLine("RegionEnd");
        }

        void SendWrite(StreamWriter sw, RegionDataS rgS)
        {
            if (rgS == null) throw new Exception();
            if (rgS.HighActive) sw.WriteLine("ActiveS");
            if (rgS.GroupOn) sw.WriteLine("Separate");
            // The "SendData" block is written only when the option is not empty, and it ends with
            // "SendDataEnd".
            if (!rgS.Option.IsEmpty())
            {
                sw.WriteLine("SendData");
                SendOptionWrite(sw, rgS.Option);
            }
        }

        internal void SendOptionWrite(StreamWriter sw, SendOptionData data)
        {
            if (!data.MyName.IsNothing())
            {
                sw.WriteLine("Name");
                sw.WriteLine(data.MyName);
            }
            if (!data.HeadName.IsNothing())
            {
                sw.WriteLine("FileHeadName");
                sw.WriteLine(data.HeadName);
            }
            sw.WriteLine("SendDataEnd");
        }

    }
}

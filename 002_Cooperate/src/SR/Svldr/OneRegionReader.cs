/*
 * Parses region blocks. RegionSimpleRead takes exactly one rectangle line. RegionRead walks lines
 * until "RegionEnd", applying ranges, the two flags and a nested option block. Unknown lines are
 * skipped.
 */
using System;
using System.IO;
using System.Drawing;


namespace Cooperate.SR.Svldr
{
    class OneRegionReader
    {
        internal RegionData RegionSimpleRead(StreamReader sr)
        {
            // Unreadable or missing text gives Rectangle.Empty.
            Rectangle rect = TextConvert.ToRectangle(sr.ReadLine());
            RegionData rg = new RegionData();
            rg.SetData(rect);
            return rg;
        }

        internal RegionDataS SendRead(StreamReader sr)
        {
            RegionDataS rgs = new RegionDataS();
            RegionRead(sr, rgs);
            return rgs;
        }

        void RegionRead(StreamReader sr, RegionData rg)
        {
            for (string st = sr.ReadLine(); st != null; st = sr.ReadLine())
            {
                if (st == "RegionEnd") break;
                else if (st == "Rect" || st == "Range")
                {
                    Rectangle rect = TextConvert.ToRectangle(sr.ReadLine());
                    rg.SetData(rect);
                }
                else if (st == "ActiveS")
                {
                    // The flags and options apply only to RegionDataS; on a plain RegionData these
                    // markers are ignored.
                    RegionDataS rgs = rg as RegionDataS;
                    if (rgs != null) rgs.HighActive = true;
                }
                else if (st == "Separate")
                {
                    RegionDataS rgs = rg as RegionDataS;
                    if (rgs != null) rgs.GroupOn = true;
                }
                else if (st == "SendData")
                {
                    RegionDataS rgs = rg as RegionDataS;
                    if (rgs != null)  OptionRead(sr, rgs.Option);
                }
            }
        }

        /// <summary>
        /// Stops at "SendDataEnd" or end of file; a repeated "Name" or "FileHeadName" overwrites
        /// the earlier value.
        /// </summary>
        internal void OptionRead(StreamReader sr, SendOptionData data)
        {
            for (string st = sr.ReadLine(); st != null; st = sr.ReadLine())
            {
                if (st == "SendDataEnd") break;
                else if (st == "Name") data.MyName = sr.ReadLine();
                else if (st == "FileHeadName") data.HeadName = sr.ReadLine();
            }
        }

    }
}

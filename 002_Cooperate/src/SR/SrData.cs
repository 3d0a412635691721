/*
 * Holds the document model shared by every manager: loaded paths, cube lists, floor data, sends,
 * groups, filters, the output send option and a frames buffer. SrCore creates one instance and
 * passes it to every constructor, so a change made by any unit is seen by all the others.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Cooperate.SR
{
    internal class SrData
    {

        internal string LoadPsdFile { get; set; }
        internal string LoadPath { get; set; }

        internal Size MySize = new Size(640, 480);

        internal List<SrCube> Cubes = new List<SrCube>();
        internal List<SrCube> CubesIndeep = new List<SrCube>();
        internal List<SrCube> CubesInpool = new List<SrCube>();
        internal SrFloorData Floor = new SrFloorData();
        internal SrFloorData FloorV = new SrFloorData();

        internal List<RegionDataS> SendList = new List<RegionDataS>();
        internal List<SendNewData> Sends = new List<SendNewData>();
        internal List<GroupData> Groups = new List<GroupData>();

        internal List<FiltData> FiltList = new List<FiltData>();
        internal SendInOption OutSend=new SendInOption();
        internal byte[] Frames;
    }
}

/*
 * Collects the values parsed from a saved project through its setters and Add methods.
 * OverRideOperation then writes them into an SrData and an SrLocal in one pass. The cube, send,
 * group and output data in the target are replaced, not merged. The RegionDataS overload of
 * AddSendOld appends without checks. The SendNewData overload and AddGroup skip null items, items
 * already present and items with an empty region. LoadAfterUnit has no members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using DalnoBex;


namespace Cooperate.SR.Svldr
{
    class LoadOverRider
    {
        Size size; byte[] floor; bool[] opens;
        Point topRegion;
        List<SrCube> cubes = new List<SrCube>();
        List<RegionDataS> sendolds = new List<RegionDataS>();
        List<SendNewData> sends = new List<SendNewData>();
        List<GroupData> groups = new List<GroupData>();
        SendInOption output;

        internal void SetProjectSize(Size s) { size = s; }
        internal void SetTopRegion(Point s) { topRegion = s; }
        internal void SetFloor(byte[] f) { floor = f; }
        internal void SetOpen(bool[] o) { opens = o; }
        internal void SetCubes(List<SrCube> cs) { cubes = cs; }
        internal void AddCube(SrCube cb) { cubes.Add(cb); }
        internal void AddSendOld(RegionDataS cb) { sendolds.Add(cb); }
        internal void AddSendOld(SendNewData data)
        {
            if (data == null) return;
            if (sends.Contains(data)) return;
            if (data.Region.IsEmpty) return;
            sends.Add(data);
        }
        internal void AddGroup(GroupData data)
        {
            if (data == null) return;
            if (groups.Contains(data)) return;
            if (data.Region.IsEmpty) return;
            groups.Add(data);
        }
        internal void SetOutData(SendInOption data) { output = data; }

        internal bool IsError()
        {
            // IsError reports a missing size or floor; OverRideOperation reads floor.Length, so
            // the floor must be set before it runs.
            if (size.IsNothing()) return true;
            if (floor.IsNothing()) return true;
            return false;
        }

        internal void OverRideOperation(SrData cat, SrLocal lcl)
        {
            cat.MySize = size;
            // Open flags that are missing or of the wrong length are rebuilt with only the first
            // entry true. For example, a 4-byte floor with 3 flags gets true, false, false, false.
            if (opens == null || opens.Length != floor.Length )
            {
                opens = new bool[floor.Length];
                opens[0] = true;
            }
            cat.Floor.SetNewAll(floor, opens);
            cat.Cubes.Clear();
            cat.Cubes.AddRange(cubes);
            cat.SendList.Clear();
            cat.SendList.AddRange(sendolds);
            cat.Sends.Clear();
            cat.Sends.AddRange(sends);
            cat.Groups.Clear();
            cat.Groups.AddRange(groups);
            // A missing output option becomes a fresh default SendInOption.
            cat.OutSend = output ?? new SendInOption();
            // An empty point (0,0) leaves the selection's current top region as it was.
            if (!topRegion.IsEmpty)
            {
                lcl.Slct.TopRegion.SetData(topRegion);
            }
            // Both paths are cleared, so the overridden data is tied to no file until a path is
            // stored again.
            cat.LoadPsdFile = null;
            cat.LoadPath = null;
        }

    }

    class LoadAfterUnit
    {
    }
}

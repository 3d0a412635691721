/*
 * Builds a top line with cube height 20 in one of two ways: from another line, by copying its name
 * and each cube's frame into new cubes, or from a stream read until "LineEnd------" or the end of
 * the stream. Each "Cube------" block loads one cube and adds a progress mark to the status text,
 * and "Position---" reads the position.
 */
using DropTray.Files;

namespace DropTray.Raws.OldLines
{
	class TopOnLine : OldLine
	{

		public override string HeadName
		{
			get { return "TopTest"; }
		}
		public override bool IsParallel { get { return false; } }
		public override bool ReadCount { get { return false; } }
		public TopOnLine(OldLine ln)
		{
			CubeH = 20;
			Name = ln.Name;
			foreach (OldCube cb in ln.Cubes)
			{
				OldCube cb2 = new OldCube(true, this);
				CubeAdd(cb2);

				cb2.Frame = cb.Frame;
			}
		}
		public TopOnLine(System.IO.StreamReader sr, string path)
		{
			CubeH = 20;
			string st = sr.ReadLine();
			for (; st != null; st = sr.ReadLine())
			{
				if (st == "Cube------")
				{
					IceForm.State.Text += "■";
					IceForm.State.Refresh();
					OldCube oc = new OldCube(sr, path, this);
					CubeAdd(oc);
				}
				if (st == "Position---")
				{
					Pos = SaveLoad.Position_Read(sr);
				}

				if (st == "LineEnd------")
				{
					break;
				}
			}
		}
	}
}

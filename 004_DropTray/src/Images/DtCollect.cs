/*
 * Maps a flat list of images onto raw bars by read number and groups images for multi-raw joints.
 * NumberCheck assigns each raw's number: raws that don't read get 0, a raw with an explicit Number
 * keeps it, and raws with Number 0 get consecutive automatic numbers from 1. DataExtract and
 * CreateReadBlock subtract one from these numbers to index image lists and block arrays.
 */
using DropTray.Raws;
using IceDatas;
using System;
using System.Collections.Generic;

namespace DropTray.Images
{
	internal static class DtCollect
	{
		/// <summary>
		/// i walks the images and j the joints in step. A joint with one raw takes one image;
		/// otherwise its reading raws consume consecutive images into one IceBank. The i-- undoes
		/// the extra step, since the loop header adds one again. For example, joints holding 1 and
		/// 3 reading raws with 4 images give the first image alone and the next three packed
		/// together.
		/// </summary>
		public static List<IceImage> TrainPakkageing(List<IceImage> datas, List<RawBar> Joint)
		{
			var result = new List<IceImage>();
			for (int i = 0, j = 0; i < datas.Count && j < Joint.Count; i++, j++)
			{
				var raws = Joint[j].GetRaws(Rawser.RawsMode.Read);
				int count = raws.Count;
				if (count == 1)
				{
					result.Add(datas[i]);
				}
				else
				{
					var pack = new List<IceImage>();
					for (int k = 0; k < count && i < datas.Count; k++)
					{
						if (raws[k].ReadCount)
						{
							pack.Add(datas[i]);
							i++;
						}
					}
					i--;
					result.Add(new IceBank(pack));
				}
			}
			return result;
		}

		/// <summary>
		/// A null image passes through unchanged; otherwise the image is wrapped in a one-element
		/// bank when the raw's read block reports a read count of one.
		/// </summary>
		public static IceImage OnePakkageingCheck(RawBar rw, IceImage data)
		{
			if (data == null) return data;
			if (CreateReadBlock.LetsGo(rw, false, false).ReadCountIsOne)
				return new IceBank(new List<IceImage>() { data });
			return data;
		}

		public static int NumberCheck(List<RawBar> raws) => NumberCheck(raws, -1);

		/// <summary>
		/// Explicit and automatic numbers are counted separately. For example, reading raws with
		/// Numbers 0, 5 and 0 get 1, 5 and 2, and the total is max(5, 2) = 5. With I = -1 only this
		/// total is returned.
		/// </summary>
		public static int NumberCheck(List<RawBar> raws, int I)
		{
			int autoNum = 0;
			int maxNum = 0;
			for (int n = 0; n < raws.Count; n++)
			{
				if (!raws[n].ReadCount)
				{
					if (n == I) return 0;
				}
				else
				{
					int num = raws[n].Number;
					if (num == 0)
					{
						autoNum++;
						if (n == I) return autoNum;
					}
					else
					{
						if (n == I) return num;
						if (num > maxNum) maxNum = num;
					}
				}
			}
			return Math.Max(maxNum, autoNum);
		}

		public static IceImage DataExtract(List<RawBar> Raws, RawBar Target, List<IceImage> datas)
		{
			if (datas == null) return null;
			int index = Raws.IndexOf(Target);
			if (index < 0 || Raws.Count <= index) return null;
			// Returns null when the target is not in Raws, when it doesn't read (its number 0
			// gives -1), or when its number exceeds the image count.
			int num = NumberCheck(Raws, index) - 1;
			if (num < 0 || datas.Count <= num) return null;
			return datas[num];
		}
	}
}

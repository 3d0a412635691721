/*
 * Builds a ReadBlock tree that mirrors a raw bar hierarchy. A JointRaw becomes a ReadBlockBank
 * whose child blocks are built recursively and placed by the numbers from DtCollect.NumberCheck;
 * any other raw becomes a leaf ReadBlock. Once "all" is true for a parent, it is passed down so
 * every descendant is built as all. Gaps in the numbering are filled with placeholder cube blocks.
 */
using DropTray.Raws;
using DropTray.Raws.Joint;
using ImageConvert.BankLoad;
using System.Windows.Forms;

namespace DropTray.Images
{
	internal static class CreateReadBlock
	{
		/// <summary>
		/// isAll is true when AllGet is set. Otherwise a ChildTray uses its own or its Compo's
		/// selection, a JointRaw_Row uses Compo.ReadSelected, and any other raw uses its own
		/// Selected. Every recursive call passes isTop as false.
		/// </summary>
		public static ReadBlock LetsGo(RawBar prime,bool AllGet, bool isTop = true)
		{
			bool isAll = AllGet ? true: prime is ChildTray? (prime.Compo.Selected || prime.Selected) : prime is JointRaw_Row? 
				prime.Compo.ReadSelected : prime.Selected;
			if (prime is JointRaw jr)
			{
				ReadBlockBank result = new ReadBlockBank(isAll);
				if (isAll) AllGet = true;
				JointChange(result, jr, AllGet,isTop);
				result.Mirror = jr;
				return result;
			}
			else
				return new ReadBlock(isAll) { IsCubeItem = CheckIsCubeItem(prime),Mirror = prime };
		}

		private static void JointChange(ReadBlockBank result, JointRaw jr, bool AllGet,bool isTop)
		{
			result.IsFrontShift = jr.ReadFromUnderUnder;
			result.IsCubeItem = CheckIsCubeItem(jr);
			result.IsLineItem = CheckIsLineItem(jr, isTop);
			if (result.IsLineItem)
				result.ViewName = Files.SaveLoad.SaveText(jr.GetType(), Files.SaveType.State);


			var raws = jr.GetRaws(Rawser.RawsMode.Read);
			// The array is sized by the highest assigned number, so children are placed by number
			// rather than by list position; raws that NumberCheck gives 0 (not read) map to -1 and
			// are skipped.
			ReadBlock[] blocks = new ReadBlock[DtCollect.NumberCheck(raws)];
			for (int i = 0; i < raws.Count; i++)
			{
				int j = DtCollect.NumberCheck(raws, i) - 1;
				if (j >= 0)
					blocks[j] = LetsGo(raws[i],AllGet, false);
			}

			// A number with no raw leaves a null slot, for example numbers 1 and 3 with nothing at
			// 2. Each such slot gets an empty cube-flagged block, so Blocks has no holes.
			for (int i = 0; i < blocks.Length; i++)
			{
				if (blocks[i] == null)
				{
					blocks[i] = new ReadBlock(AllGet);
					blocks[i].IsCubeItem = true;
				}
				result.Blocks.Add(blocks[i]);
			}
		}

		/// <summary>
		/// A nested joint that packages one cube is not a line item, while a top-level one is, as
		/// is any other JointRaw.
		/// </summary>
		private static bool CheckIsLineItem(RawPrime raw, bool isTop)
		{
			if (!isTop && raw.OneCubePakkage) return false;
			if (raw is JointRaw) return true;
			return false;
		}

		private static bool CheckIsCubeItem(RawPrime raw)
		{
			if (raw is CubePrime) return true;
			if (raw is Raws.Joint.Table.CubeBox) return true;
			if (raw is Raws.Joint.Table.DualCube) return true;
			return false;
		}




	}
}

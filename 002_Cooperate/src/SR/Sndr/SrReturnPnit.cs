using System.Collections.Generic;
using System.Linq;
using ImageCD;

namespace Cooperate.SR.Sndr
{
	class SrReturnPnit
	{
		internal void Return_Cipe(SrBlock tree, CipeBank bank)
		{
			ReadingLoop_Cipe(tree, bank, false);
		}

		/// <summary>
		/// Walks the same tree that Create_Cipe flattened and hands each stored entry back to its
		/// cube by index. Entries past the end of the list are ignored.
		/// </summary>
		void ReadingLoop_Cipe(SrBlock block, CipeBank bank, bool isBankUnder = false)
		{
			List<CipeData> result = bank.Datas;
			List<SrBlock> children = block.GetJoins();

			if(isBankUnder)
			{
				// Inside a bank, only cubes and nested banks were written, so other blocks without
				// a cube are filtered out to keep the indexes matching.
				children = children.Where(b => b.IsCubeSetted || b.IsBank || b.IsRegardBank).ToList();
			}

			for(int i = 0; i < children.Count; i++)
			{
				SrBlock current = children[i];

				if (DalnoBex.Extend_Once.IndexContains(result, i))
				{
					if (current.IsBank || current.IsRegardBank)
					{
						SrCube cube = current.GetCube();
						if (null != cube)
						{
							// A bank's own cube gets a converted copy of the entry, and its nested
							// entries are then read recursively.
							cube.MyData = CipeConvert.EmptyConvert(result[i]);
						}
            
						if (result[i] is CipeBank bnk)
						{ 
							ReadingLoop_Cipe(current, bnk, true);
						}
          }
					else if(current.IsCubeSetted)
					{   
            current.GetCube().MyData = result[i];

          }
				}
			} 
		}

	}
}

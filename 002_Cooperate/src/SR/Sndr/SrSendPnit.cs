/*
 * Flattens an SrBlock tree into nested CipeBank data in child order. Bank blocks become a nested
 * CipeBank filled recursively, cube blocks contribute their MyData or an "empty" placeholder, and
 * blocks without a cube contribute a "null" placeholder.
 */
using System.Collections.Generic;
using ImageCD;

namespace Cooperate.SR.Sndr
{
	class SrSendPnit
	{
		internal CipeBank Create_Cipe(SrBlock tree)
		{
			List<CipeData> result = CC_Loop(tree);

			CipeBank bank = new CipeBank();
			bank.Datas.AddRange(result);

			return bank;
		}

		List<CipeData> CC_Loop(SrBlock block, bool isTop = true)
		{
			List<SrBlock> children = block.GetJoins();
			List<CipeData> result = new List<CipeData>();
			
			foreach(var v in children)
			{
				if(v.IsBank || v.IsRegardBank)
				{
					CipeBank bank = SetBankHead_AndBack(result, v);

					List<CipeData> bankdt = CC_Loop(v, false);
					bank.Datas.AddRange(bankdt);
				}
				else if(v.IsCubeSetted)
				{
					CipeData cipe = v.GetCube().MyData;

					if(cipe != null)
					{ 
						result.Add(cipe);
					}
					else
					{
						SetEmpty(result, "empty", true);
					}
				}
				else
				{
					// Placeholders for positions without a cube are kept only at the top level.
					// Inside a bank they are dropped, and reading a bank later drops the same blocks.
					SetEmpty(result, "null", isTop);
				} 
				
			}
			
			return result;
		}

		/// <summary>
		/// The bank is added to result before its contents are filled, keeping its position among
		/// siblings; it takes name and flags from the block's cube data, falling back to the name
		/// "set".
		/// </summary>
		CipeBank SetBankHead_AndBack(List<CipeData> result, SrBlock block)
		{
			bool success = false;
			
			CipeBank bank = new CipeBank();

			SrCube cb = block.GetCube();
			if (null != cb)
			{
			  CipeData cipe = cb.MyData;
			  if (null != cipe)
			  {
          bank.Name = cipe.Name;
          bank.Flag.DataCopy(cipe.Flag);
          success = true;
        }
            
      }

      if(!success)
			{
        bank.Name = "set";
      } 

			result.Add(bank);

			return bank;
		}
		/// <summary>
		/// Adds an empty CipeByte with the given name only when check is true.
		/// </summary>
		void SetEmpty(List<CipeData> result, string name, bool check)
		{
			if (!check) { return; }

			CipeByte data = new CipeByte();
			data.Name = name;
			result.Add(data);
		}
	}
}

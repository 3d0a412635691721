/*
 * Turns a copied span of floor depths plus the cubes in a selected rectangle into an SrBlock tree.
 * Prepare1 and Prepare2 must both run before CreateOperation, which reads cut[0] as the top depth,
 * so cut must not be empty. Group selects the row-first walk (Loop_Height, with Loop_Width fanning
 * the first level out across columns) instead of the column-first walk (Loop_Width2 over
 * Loop_Height2). Positions are relative to the rectangle and are offset by startX and startY when
 * cubes are matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ImageCD;

namespace Cooperate.SR.Sndr
{
	/// <summary>
	/// 一回のコピー作成のリクエストに対して、完結しているオブジェクト
	/// </summary>
	class BlockCreateObject
	{
		/// <summary>参照したフロアのBlockにアクセス</summary>
		byte[] cut;
		SrCube[] cubes;
		int startX;
		int startY;
		int wCount;
		int hCount;
		internal void Prepare1(byte[] f, SrCube[] cs)
		{
			cut = f;
			cubes = cs;
		}
		internal void Prepare2(int x, int y, int w, int h)
		{
			startX = x;
			startY = y;
			wCount = w;
			hCount = h;
		}
		internal bool Group
		{
			get;
			set;
		}

		internal SrBlock CreateOperation()
		{
			byte first = cut[0];
			List<SrBlock> result = null;

			if(Group)
			{
				result = Loop_Height(cut, first, 0, 0, 0);
			}
			else
			{
				result = Loop_Width2(cut, first, 0, 0, 0);
			} 

			SrBlock tree = new SrBlock();
			tree.AddBlocks(result);

			return tree;
		}
		List<SrBlock> Loop_Width2(byte[] cut, int deep, int x, int y, int loop)
		{
			List<SrBlock> result = new List<SrBlock>();

			while (x < wCount)
			{
				List<SrBlock> result2 = Loop_Height2(cut, deep, x, y);

				// A column with one top-level row adds that block directly; several rows are
				// wrapped under a new parent block.
				if (result2.Count == 1)
				{
					result.Add(result2[0]);
				}
				else if (result2.Count > 1)
				{
					SrBlock block = new SrBlock();

					result.Add(block);

					block.AddBlocks(result2);
				}
				else
				{
					throw new Exception();
				}

				x += 1;
			}


			return result;
		}
		List<SrBlock> Loop_Height2(byte[] cut, int deep, int x, int y)
		{
			List<SrBlock> blocks = new List<SrBlock>();

			// Counts the entries at this depth; each starts one sibling whose segment comes from
			// GetNextFloorAll.
			int childs = cut.Where(n => n == deep).Count();
			for (int i = 0; i < childs; i++)
			{
				SrBlock block = new SrBlock();
				SetHitCube(block, x, y, false);
				blocks.Add(block);

				byte[] nextCut = GetNextFloorAll(cut, deep, i);
				if (nextCut.Length > 1)
				{
					List<SrBlock> children = Loop_Height2(nextCut, deep + 1, x, y + 1);

					block.AddBlocks(children);
				}

				// y moves by the segment length, so each block's y equals its row offset within
				// cut; the list is reversed afterwards, putting the last row first.
				y += nextCut.Length;
			}

			blocks.Reverse();

			return blocks;
		}
		List<SrBlock> Loop_Width(byte[] cut, int deep, int x, int y, int loop)
		{
			List<SrBlock> result = new List<SrBlock>();

			while(x < wCount)
			{
				List<SrBlock> blocks = new List<SrBlock>();

					SrBlock block = new SrBlock();
					SetHitCube(block, x, y, false);
					blocks.Add(block);

					if(cut.Length > 1)
					{
						List<SrBlock> children = Loop_Height(cut, deep, x, y + 1, loop + 1);

						block.AddBlocks(children);
					} 
				
					result.AddRange(blocks);

				x += 1;
			}

      
			return result;
		}
		/// <summary>
		/// from A to B の地続きの行をリスト-ブロック化する。水平方向にサイズ1の行は、水平方向に重複しない。
		/// </summary>
		List<SrBlock> Loop_Height(byte[] cut, int deep, int x, int y, int loop)
		{
			List<SrBlock> blocks = new List<SrBlock>();

			int childs = cut.Where(n => n == deep).Count();
			for(int i = 0; i < childs; i++)
			{
				SrBlock block = new SrBlock();
				SetHitCube(block, x, y, loop == 0);
				blocks.Add(block);

				int nextLoop = loop + 1;
				byte[] nextCut = GetNextFloorAll(cut, deep, i);
        // Only on the first level below the top, and only for a selection wider than one column,
        // are children spread across columns.
        if (nextLoop == 1 && wCount > 1)
        {
          List<SrBlock> children = Loop_Width(nextCut, deep + 1, x, y, nextLoop);

          block.AddBlocks(children);
        }
        else if (nextCut.Length > 1)
        {
          List<SrBlock> children = Loop_Height(nextCut, deep + 1, x, y + 1, nextLoop);

          block.AddBlocks(children);
        }

				y += nextCut.Length;
			}

			blocks.Reverse();
			
			

			return blocks;
		}

		void SetHitCube(SrBlock block, int x, int y, bool isTop)
		{
			// The first cube at the absolute position wins; with none, the block keeps no cube.
			var hits = cubes.Where(c => c.X == x + startX && c.Y == y + startY);

			if (isTop) { block.IsBank = true; } 

			if(hits.Count() > 0)
			{
				SrCube hit = hits.First();
				block.SetCube(hit);
			}
		}

		/// <summary>
		/// Returns the CoundDown-th entry equal to target and what follows it up to the next equal
		/// entry: for [0,1,2,0,1], target 0 and CoundDown 1 give [0,1].
		/// </summary>
		static byte[] GetNextFloorAll(byte[] primeArray, int target, int CoundDown)
		{
			bool pass = false;
			List<byte> result = new List<byte>();

			foreach (var v in primeArray)
			{
				if (v == target)
				{
					if (0 == CoundDown)
					{
            if (pass) { break; }

						result.Add(v);
						pass = true;

						continue;
					}
					else
					{
						CoundDown -= 1;

						continue;
					}
				}

				if (pass) { result.Add(v); }
			}

			return result.ToArray();
		}
	}
}

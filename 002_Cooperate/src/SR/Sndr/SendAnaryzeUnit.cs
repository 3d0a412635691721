/*
 * Builds a block tree from the current range selection. It cuts the selected rows out of the
 * floor's depth array, checks that they form a proper nested span, collects the cubes inside the
 * rectangle and passes everything to BlockCreateObject.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ImageCD;

namespace Cooperate.SR.Sndr
{
	/// <summary>
	/// データからフロアのビューを抽出し、階層がわかるようにツリー化する
	/// 範囲選択データ依存、範囲選択データ以外では働かない
	/// </summary>
	class SendAnaryzeUnit : SrUnderUnit
	{
		/// <summary>
		/// 範囲選択フラッグ前提
		/// </summary>
		internal SrBlock ConvertBlock(RegionDataS region)
		{
			if(region.IsEmpty) { throw new Exception(); }

			Rectangle regm = region.GetPointRect();

			//フロアの（フロアデータではない）
			byte[] floor = data.Floor.GetFloor();


			int y = regm.Y;
			int b = regm.Bottom;
			bool group = false;

			//フロアの連続する部分を、フロアのリストから検索
			if (DalnoBex.Extend_Once.IndexContains(floor, y) && DalnoBex.Extend_Once.IndexContains(floor, b))
			{
				//フロアから終点の要素数を決める
				int count = regm.Height + 1;

				// The rectangle is inclusive: Y = 2 with Height = 3 ends at Bottom = 5 and copies
				// 4 rows.
				return Step2(floor, y, count, regm, group);
			}

			return null;
		}

		SrBlock Step2(byte[] floor, int y, int h, Rectangle pRect, bool group)
		{
			//フロアから連続する要素を抽出
			byte[] cut = new byte[h];
			Array.Copy(floor, y, cut, 0, h);
			
			//抽出した連続した部分から、フロアの階層が間違わないかを比較する
			//比較要素が正常な連続区画でなければフロアが書き変わられている可能性がある
			bool check = FloorCurrectCheck(cut);
			if(false == check) { unit.Rel.State("階層範囲が不適正"); return null; }


			//リージョン情報で網羅されるキューブを抽出する
			//選択範囲全てのCubeを返却
			//(空じゃない可能性もある
			SrCube[] cbs = unit.CB.Get.GetSelectRegion(pRect);

			//座標
			int x = pRect.X;
			// Width is inclusive as well, giving the column count.
			int w = pRect.Width + 1;

			//ブロック生成
			BlockCreateObject opt = new BlockCreateObject();
			opt.Prepare1(cut, cbs);
			opt.Prepare2(x, y, w, h);

			return opt.CreateOperation();
		}


		bool FloorCurrectCheck(byte[] cut)
		{
			if (null == cut) { return false; }


			if (0 == cut.Length) { return false; }


			// A span is valid only when no row is shallower than its first: [1,2,1] passes,
			// [1,2,0] fails.
			byte f = cut[0];
			var cs = cut.Where(deep => deep < f);

			if (cs.Count() != 0) { return false; }

			return true;
		}

	}
}

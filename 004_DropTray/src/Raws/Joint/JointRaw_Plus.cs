/*
 * Collects the IceData for a given frame and row of joined lines, and draws their cross lines and
 * numbers. DataCollect_Row gathers either every part (AllGet) or only the part at the point,
 * through DataCollect_Junction. DataCollect_Side first asks CrossFade which frames of the row are
 * in a cross or a left connection. On a hit, it collects from the overlap's start frames instead
 * of the junction data, with alpha weights from CrossRatio. The AllGet, AllGetBlock and
 * VirtualFull flags on CollectMode keep a whole-row gather to a single run.
 */
using System.Collections.Generic;
using IceDatas;
using DropTray.Freeze;
using DropTray.Rawser;
using DropTray.Rawser.Analyze;


namespace DropTray.Raws.Joint
{
	/// <summary>結合ライン系ボーナス </summary>
	abstract class JointRaw_Plus : JointRaw
	{
		#region tableのデータ収集



		/// <summary>側辺のデータに登録する。クロス継承を行う。</summary>
		protected override void DataCollect_Side(int f, int row, List<IceData> Bank, CollectMode mode)
		{
			// The junction data goes into BankN and is copied into Bank only when the frame is in
			// neither a cross nor a left connection, so a hit replaces it.
			List<IceData> BankN = new List<IceData>();
			DataCollect_Junction(f, row, BankN, mode);
			bool[] CrossLine, LeftLine, ViewLine;
			CrossFade.GetCheckLens(this, row, out CrossLine, out LeftLine, out ViewLine);

			if (CrossLine[f])
				DataCollect_CrossHit(CrossLine, ViewLine, f, row, Bank, mode);
			else if (LeftLine[f])
				DataCollect_LeftHit(LeftLine, ViewLine, f, row, Bank, mode);
			else
				Bank.AddRange(BankN);
			
		}


		/// <summary>クロスにいる場合の挙動をさせる。</summary>
		void DataCollect_CrossHit(bool[] CrossLine, bool[] ViewLine, int f, int row, List<IceData> Bank, CollectMode mode)
		{
			// If the cross starts at this very frame, nothing is added for this side.
			CrossFade.InSideCrossCheck(CrossLine, ViewLine, f, true, true, out bool CrossHit, out int CrossStartL, out int CrossStartPlL, Len);
			if (CrossStartL == f) return;
			CrossFade.InSideCrossCheck(CrossLine, ViewLine, f, false, true, 
				out bool CrossViewHit, out int StartL1, out int StartPlL1, Len);

			// Start sums both start offsets, and each CrossRatio call gets it together with the
			// other branch's offset.
			int Start = CrossStartPlL + StartPlL1;

			if (!CrossHit && !CrossViewHit) return;


			// When IsNotStep is true, the blended data is wrapped in one ViewBank that is added to
			// Bank. Otherwise the entries go straight into Bank.
			bool IsNotStep = mode.IsOutPut ? IceParam.UseCrossVerB_OutPut : IceParam.UseCrossVerB_View;

			ViewBank VeiewB = new ViewBank();
			List<IceData> BlendDatas = IsNotStep ? VeiewB.Datas : Bank;
			
			// These flags are set on mode before the nested DataCollect calls receive it.
			mode.NotLinePos = true;
			mode.CrossGet = true;

			if (CrossViewHit)
			{
				float r = CrossFade.CrossRatio(mode.OutPut_Center, CrossStartPlL, Start, false, f, this);
				Pos P = Pos.Default;
				P.PrimeAlpha = r;
				// Each hit collects from its start frame and then appends a PosData that carries
				// its ratio as PrimeAlpha.
				DataCollect(StartL1, row, BlendDatas, null, mode);
				BlendDatas.Add(new PosData(P));
			}
			if (CrossHit)
			{
				float r = CrossFade.CrossRatio(mode.OutPut_Center, StartPlL1, Start, true, f, this);
				Pos P = Pos.Default;
				P.PrimeAlpha = r;
				DataCollect(CrossStartL, row, BlendDatas, null, mode);
				BlendDatas.Add(new PosData(P));
			}

			if (IsNotStep) Bank.Add(VeiewB);
		}

		/// <summary>左接続にいる場合の挙動をさせる。</summary>
		void DataCollect_LeftHit(bool[] LeftLine, bool[] ViewLine, int f, int row, List<IceData> Bank, CollectMode mode)
		{
			// Only the second kind of check is made here. On a hit, data comes from the start
			// frame with no alpha entry added.
			CrossFade.InSideCrossCheck(LeftLine, ViewLine, f, false, true, out bool CrossHit, out int CrossStartL, out int CrossStartPlL, Len);
			if (CrossStartL == f) return;

			if (CrossHit)
			{
				mode.NotLinePos = true;
				mode.CrossGet = true;
				DataCollect(CrossStartL, row, Bank, null, mode);
			}

		}

		#endregion

		#region ライン内のデータ収集

		protected override void DataCollect_Row(int f, int row, List<IceData> Bank, CollectMode mode)
		{
			if (mode.AllGet) __AllGet_Row(f, Bank, mode);
			else DataCollect_Junction(f, row, Bank, mode);
		}

		#region 全部取得


		/// <summary>Row内の全体取得</summary>
		protected void __AllGet_Row(int f, List<IceData> Bank, CollectMode mode)
		{
			// Walks FullRaws from last to first and converts the frame to each part's local frame;
			// for example, frame 10 with PreFrame 4 becomes 6. CompoLine parts are skipped.
			if (mode.AllGetBlock) return;
			mode.AllGet = true;
			List<RawBar> FullLine = FullRaws;
			for (int i = 0; i < FullLine.Count; i++)
			{
				int n = FullLine.Count - 1 - i;
				RawBar Cube = FullLine[n];
				if(!(Cube is CompoLine) ) Cube.DataCollect(f - Cube.PreFrame, 0, Bank, null, mode);
			}
		}
		/// <summary>テーブル内の全体取得</summary>
		protected void __AllGet_Table(int f, List<IceData> Bank, CollectMode mode)
		{
			if (mode.AllGetBlock) return;

			// Switches to table mode: AllGetBlock stops row gathers, VirtualFull makes the
			// junction search FullRaws, and rows are walked from bottom to top.
			mode.AllGet = false;
			mode.AllGetBlock = true;
			mode.VirtualFull = true;

			int Count = RawRowAnalyze.RowCount(this, true);

			for (int i = 0; i < Count; i++)
			{
				int rw = Count - 1 - i;
				DataCollect_Side(f, rw, Bank, mode);
			}
		}

		#endregion

		/// <summary>Line分だけの繋ぎ合わせ。</summary>
		protected virtual void DataCollect_Junction(int frame, int row, List<IceData> Bank, CollectMode mode)
		{
			bool IsPar = this is MainTray;
			bool VFull = mode.VirtualFull;

			RawSearchInfo Info = RSInfo(VFull, IsPar, true);
			MapPoint Map = MapSearch(new System.Drawing.Point(frame, row), Info);
			// Returns when the point is in no side or row of this object.
			if (!Map.SideOrRowIn(this.SideJoin)) return;

			int CubeNum = Map.GetIndex(this.SideJoin);
			// From here on, frame and row are the local values that MapSearch found.
			frame = Map.Frame;
			row = Map.Row;
			List<RawBar> GetLine = VFull ? FullRaws : ViewRaws;
			if (DalnoBex.Extend_Once.IndexContains(GetLine, CubeNum))
			{
				RawBar Cube = GetLine[CubeNum];
				// A CompoLine at the point starts the whole-row gather once, and AllGetBlock then
				// prevents it from running again.
				if (Cube is CompoLine)
				{
					if (!mode.AllGetBlock)
					{
						__AllGet_Row(frame, Bank, mode);
						mode.AllGetBlock = true;
					}
				}
				else Cube.DataCollect(frame - Cube.PreFrame, row, Bank, null, mode);
			}
		}

		#endregion



		#region 表示関連


		//ライン描画
		public override void ContentDraw(System.Drawing.Graphics g, System.Drawing.Rectangle map, System.Drawing.Size sp)
		{
			base.ContentDraw(g, map, sp);
			// Only a MainTray starts the cross-line drawing, which then descends into nested
			// joined children.
			if(this is MainTray) __CrossFadeLineDraw(g);
			if (IsNumberDraw) _NumbersDraw(g);
		}

		/// <summary>上位行に存在するクロス線を表示させる</summary>
		void __CrossFadeLineDraw(System.Drawing.Graphics g)
		{
			// Side-joined objects draw the cross raws of each row; other objects recurse into
			// every visible JointRaw_Plus child.
			if (this.SideJoin)
			{
				for (int i = 0; i < RowCount; i++)
				{
					RawSearchInfo info = RSInfo(false);
					info.ForCrossLine = true;
					CrossFade.ContentDraw_CrossDraw(GetCrossRaws(i, info), g);
				}
			}
			else
			{
				foreach (RawBar rw in this.ViewRaws)
				{
					var JR = rw as JointRaw_Plus;
					if (JR != null) JR.__CrossFadeLineDraw(g);
				}
			}
		}


		/// <summary>陰影番号を表示させる。</summary>
		virtual protected bool IsNumberDraw { get { return this.SideJoin; } }

		/// <summary>陰影番号の描画</summary>
		void _NumbersDraw(System.Drawing.Graphics g)
		{
			List<RawBar> Line = GetRaws(RawsMode.Read);
			for (int i = 0; i < Line.Count; i++)
			{
				RawBar Cube = Line[i];
				// Numbers are drawn only for read parts that are closed or are rows. A zero number
				// is shown in gray, as computed by NumberCheck, and only when GrayNumbersDraw is
				// on.
				if (Cube.ReadCount && (!Cube.Open || Cube is JointRaw_Row))
				{
					int Num = Cube.Number;
					if (Num == 0)
					{
						if (IceParam.GrayNumbersDraw)
						{
							Num = DropTray.Images.DtCollect.NumberCheck(Line, i);
							CCDraw.NumberDraw(g, Cube.ContRect, Num, System.Drawing.Color.FromArgb(180, 180, 180));
						}
					}
					else CCDraw.NumberDraw(g, Cube.ContRect, Num, System.Drawing.Color.Black);
				}
			}
		}

		#endregion


		
	}
}

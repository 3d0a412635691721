/*
 * A line that holds only MainCube and SpritCube parts and draws a head area in its first frame,
 * which can be switched on or off. It can be rebuilt from a run of cubes in an OldLine. Setting
 * Len spreads the new length over the joined parts through SecretLen and then calls
 * LenHeightChange. While the head is shown, a right-click at column zero gets the head menus and
 * sets NotOption. The inherited ContMenusAdd then returns before ContMenus_LineSub adds insert,
 * erase or bulk items.
 */
using System;
using DropTray.Freeze;
using DropTray.Raws.OldLines;
using IceDatas;
using DropTray.Rawser;


namespace DropTray.Raws.Joint
{
	/// <summary>最も標準とされるシンプルなシートだった物</summary>
	class ChildLine : NewLine
	{
		public override int Len
		{
			get
			{
				return base.Len;
			}
			set
			{
				// The parts are resized through SecretLen first, and only then is LenHeightChange
				// called, so the recalculation sees the new part lengths.
				SecretLen = value;
				LenHeightChange(this);
			}
		}

		/// <summary>
		/// Walks the parts in order, using up the value. A part that fits whole keeps its length,
		/// the part where the value runs out is cut to the remainder, and all later parts are
		/// removed. For parts 3,3,3 and value 5, the result is 3,2 and the third part is removed.
		/// For value 11, any excess is added to the last part, giving 3,3,5. A value of zero
		/// throws.
		/// </summary>
		public override int SecretLen
		{
			set
			{
				if (value == 0) throw new Exception();
				for (int i = 0; i < JoinRaws.Count; i++)
				{
					if (value == 0)
					{
						JoinRaws.RemoveRange(i, JoinRaws.Count - i);
						return;
					}

					int Len = JoinRaws[i].Len;
					if (Len <= value) value -= Len;
					else
					{
						JoinRaws[i].SecretLen = value; //とりあえず設定
						value = 0;
					}
				}
				if (value > 0)
				{
					RawBar rb = JoinRaws[JoinRaws.Count - 1];
					rb.SecretLen = rb.Len + value;
				}
			}
		} 

		/// <summary>
		/// Controls whether the head rectangle is drawn and whether frame 0 is routed to the Head
		/// map; the head menu item flips it.
		/// </summary>
		bool HeadView = true; //ヘッド表示に関するフラグ


		/// <summary>
		/// Calls NewLine(0), so this line starts with no MainCubes.
		/// </summary>
		public ChildLine() : base(0) { }

		/// <summary>ツリーから返還する場合はこちらを使って下さい</summary>
		public ChildLine(OldLine ln, ref int i)
		{
			// Copies cubes from index i up to the next cube that has a SourcePath; only the
			// starting cube may carry one, and it becomes this line's. The loop exits there or at
			// the end, leaving i on the stopping index so the caller resumes from it.
			int p = i;
			int Max = ln.Cubes.Count;
			for(; i < Max; i++)
			{
				OldCube oc = ln.Cubes[i];
				if (oc.SourcePath != null)
				{
					if (i == p) SourcePath = oc.SourcePath;
					else return;
				}
				// Each old cube becomes a MainCube; ReadCount false maps to IsEmpty true.
				RawBar Add = new MainCube();
				Add.Len = oc.Len;
				Add.Invisible = oc.Invisible;
				Add.IsCross = oc.IsCrossCube;
				Add.Selected = oc.Selected;
				Add.IsEmpty = !oc.ReadCount;
				Add.Pos = oc.Pos;
				AddJoinn(Add);
			}
		}

		#region 判定関連


		/// <summary>ライン、立体ＢＧ、クロスラインならば繋げるようにする。</summary>
		protected override bool RawCheck(RawBar rw)
		{
			// The check is by exact type, so subclasses are refused, and a ChildLine cannot hold
			// another ChildLine.
			if (rw.GetType() == typeof(MainCube)) return true;
			if (rw.GetType() == typeof(SpritCube)) return true;
			
			return false;
		}


		#endregion


		#region　サイズ再計算等


		/// <summary>コンテンツフレーム数等を指示、ヘッドを除いたコンテンツ位置を保存</summary>
		public override void ContenterSet(System.Drawing.PointF draw, System.Drawing.Size hole, System.Drawing.Size sp, System.Drawing.PointF zoom, int frame)
		{
			base.ContenterSet(draw, hole, sp, zoom, frame);
			// The head is one scaled cell, trimmed by an eighth of its height, placed frame cells
			// to the right. For hole 40x40, zoom 1, spacing width 4, frame 2 and draw.X 10: w=40,
			// h=35, x=10+44*2=98.
			int w = (int)((float)hole.Width * zoom.X);
			int h = (int)((float)hole.Height * zoom.Y);

			h -= (h / 8);

			float x = draw.X + (((float)(hole.Width + sp.Width) * zoom.X) * frame);

			HeadRect = new System.Drawing.Rectangle((int)x, (int)draw.Y, w, h);
		}
		
		#endregion

		#region 描画関連

		/// <summary>ライン描画</summary>
		public override void ContentDraw(System.Drawing.Graphics g, System.Drawing.Rectangle map, System.Drawing.Size sp)
		{
			base.ContentDraw(g, map, sp);
			// The head is drawn after the base content, so it lies on top of it, and CoverRect is
			// drawn in red last.
			if (HeadView) DrawRect.OneHead(g, HeadRect, this);
			CCDraw.Draw_Empty(g, CoverRect, Cross: false, DC: System.Drawing.Color.Red, alpha: 255);
		}

		#endregion



		#region メニューの追加用メソッド



		/// <summary>ボタン位置にあるオブジェクトを取得する</summary>
		public override RawBar GetOperateRaw(MapPoint p)
		{
			// While the head is shown, a frame 0 hit is treated as a head hit before the base
			// lookup runs.
			if (HeadView && p.Frame == 0) p.Map = DropTray.Freeze.MapName.Head;
			return base.GetOperateRaw(p);
		}

		public override void ContMenusAdd(System.Windows.Forms.ContextMenuStrip cms, System.Drawing.Point p, MenuOption mode)
		{
			// The toggle item appears at column zero whether or not the head is on, and it is
			// checked to show the current state.
			if (p.X == 0)
			{
				System.Windows.Forms.ToolStripMenuItem Set = new System.Windows.Forms.ToolStripMenuItem("ヘッド表示");
				Set.Click += (s, e) =>
				{
					this.HeadView = !HeadView;
					IceForm.ReFree(OnView.ViewReflect.Freeze);
				};
				if (HeadView) Set.Checked = true;
				cms.Items.Add(Set);
			}

			// NotOption makes the base ContMenusAdd stop after the part's own menu, so the
			// line-level items are left out here.
			if (this.HeadView && p.X == 0)
			{
				this.HeadMenusAdd(cms, 0, mode);

				MenuRM.ActiveOn(cms, this);
				cms.Items.Add(new System.Windows.Forms.ToolStripSeparator());
				mode.NotOption = true;
			}
			base.ContMenusAdd(cms, p, mode);
		}


		#endregion
	}
}

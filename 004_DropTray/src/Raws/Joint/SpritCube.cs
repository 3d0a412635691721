/*
 * A group of MainCubes that can be opened. When closed, it draws its children through
 * _Draw_ChildConts, draws itself with a blue CubeDraw, and offers conversion. When open, it draws
 * a red line between two corners of CoverRect, then draws and builds menus like a normal line. Len
 * and SecretLen spread length over the children in the same way as in ChildLine.
 */
using DalnoBex;
using DropTray.Rawser;

namespace DropTray.Raws.Joint
{
	/// <summary>折り重ねの極みというか。。。</summary>
	class SpritCube : NewLine
	{
		public override bool Openable { get { return true; } } //オープンが可能

		public override int Len
		{
			get
			{
				return base.Len;
			}
			set
			{
				SecretLen = value;
				LenHeightChange(this);
			}
		}

		public override int SecretLen
		{
			set
			{
				// Same spreading as in ChildLine: children 2,2 with value 3 become 2,1, value 6
				// makes the last child 4, and zero throws.
				if (value == 0) throw new System.Exception();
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

		#region 判定関連


		/// <summary>ライン、立体ＢＧ、クロスラインならば繋げるようにする。</summary>
		protected override bool RawCheck(RawBar rw)
		{
			// Only an exact MainCube is accepted, so groups never nest.
			if (rw.GetType() == typeof(MainCube)) return true;
			return false;
		}


		#endregion

		/// <summary>
		/// Starts with no children.
		/// </summary>
		public SpritCube() : base(0) { }

		#region 描画メソッド

		public override void ContentDraw(System.Drawing.Graphics g, System.Drawing.Rectangle map, System.Drawing.Size sp)
		{
			if (Open)
			{
				System.Drawing.Point Left = CoverRect.CornerPoint(true, false);
				System.Drawing.Point Right = CoverRect.CornerPoint(false, false);
				g.DrawLine(DrawToolI.RedPen, Left, Right);
				base.ContentDraw(g, map, sp);
			}
			else
			{
				_Draw_ChildConts(g, map, 80);

				// The selection fill is painted before the cube, so the cube drawing lies over it.
				if (Selected)
				{
					System.Drawing.Brush br = new System.Drawing.SolidBrush(CCDraw.SelectedColor);
					g.FillRectangle(br, ContRect);
					br.Dispose();
				}
				//青単
				CCDraw.CubeDraw(g, ContRect, this, System.Drawing.Color.Blue, 255);
			}
		}

		public override void ContMenusAdd(System.Windows.Forms.ContextMenuStrip cms, System.Drawing.Point p, MenuOption mode)
		{
			// The open/close item appears when the group is open or IsNormal is true. Once it is
			// open, the line menus take over.
			if(Open || IsNormal) MenuRM.Open(cms, this, "オープン", "クローズ");
			if (Open)
			{
				base.ContMenusAdd(cms, p, mode);
				return;
			}

			
			System.Windows.Forms.ToolStripMenuItem Change = new System.Windows.Forms.ToolStripMenuItem("変換");

			MenuRM.StatesChange(Change.DropDownItems, this);
			cms.Items.Add(Change);
		}


		#endregion



	}
}

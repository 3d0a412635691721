/*
 * A Windows Forms control for picking a color from one of several image sources. The sources are
 * panels stacked on the left: a default hue strip, an AdvancePanel and one panel per image file
 * dropped onto the control. Exactly one panel is meant to be On, and the AP property finds it.
 * MainBox paints the active panel, shows the hovered color in CPMouse, and on click stores the
 * color in CPClick and records the click point. Dragging RightBox changes UserZoom and dragging
 * SubBox pans UserPoint, while the 適用 button raises ColorSelected with CPClick's color.
 * InitializeComponent must run before any panel is built, because panels are sized from MainBox
 * and SubBox.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using ImageCD;

namespace ColorPick.ViewForm.Picker
{
	/// <summary>
	/// Control object of Main.
	/// </summary>
	public class ColorPickControl : UserControl
	{
		private Button btOK;
		private PictureBox MainBox;
		private SelectColorPanel CPMouse;
		private SelectColorPanel CPClick;
		private PictureBox RightBox;
		private PictureBox SubBox;
		private Button btH;
		private Button btS;
		private Button btV;
		private GroupBox gbHSV;
		private Button button1;
		private ImagePanel DefaultPanel;
		private AdvancePanel SecondPanel;
		//white to memorize of mouse position
		private Point memo;
		/// <summary>
		/// Null while the cursor is outside MainBox; when set, MainBox_Paint draws the black hover
		/// square here.
		/// </summary>
		private Point? MousePoint;
		//left side panels
		private List<ImagePanel> Panels = new List<ImagePanel>();

		/// <summary>
		/// Draws the one-pixel border of MainBox, RightBox and SubBox.
		/// </summary>
		private readonly Pen ThePen = new Pen(Color.Black);
		//MineWindow(SubBox) to viewfinder.
		//red Vertical line.
		private readonly Pen LinePen = new Pen(Color.Red, 2f);
		//black rect
		private readonly Pen FreePen = new Pen(Color.Black, 2f);

		/// <summary>
		/// Init FormClass.
		/// </summary>
		public ColorPickControl()
		{
			InitializeComponent();

			//effect
			this.CPMouse.NameSet("OnMouse");
			this.CPClick.NameSet("Selected");

			// Both panel sizes are read here, so this line must stay after InitializeComponent.
			this.DefaultPanel = new ImagePanel("Default", SampleMap.Defo1(), this.MainBox.Size, this.SubBox.Size);
			LeftPanelsAdd(this.DefaultPanel);
			this.SecondPanel = new AdvancePanel("SideColor");
			LeftPanelsAdd(this.SecondPanel);

			// Selects the default panel so AP has an active panel before the first paint.
			this._PanelClick(0);

			this.AllowDrop = true;
			this.DragEnter += ColorPickForm_DragEnter;
			this.DragDrop += ColorPickForm_DragDrop;

			//RightBox,SubBoxのマウスの動き受け付け
			RightBox.MouseDown += SubBox_MouseDown;
			SubBox.MouseDown += SubBox_MouseDown;

			//MainBoxをダブルクリックでTable更新
			MainBox.DoubleClick += (a, b) =>
			{
				this.AdvanceReload(null);
			};
		}

		/// <summary>
		/// Returns the first panel whose On is set. If none is on, it switches Panels[0] on as a
		/// side effect; on an empty list the indexer throws.
		/// </summary>
		private ImagePanel AP
		{
			get
			{
				foreach (ImagePanel ip in this.Panels)
				{
					if (ip.On)
					{
						return ip;
					}
				}
				//どれも該当しないとき
				this.Panels[0].On = true;
				return this.Panels[0];
			}
		}
		
		////////////////////////////////////////////////////////////////////////////////

		public delegate void ColorEventHandler(object sender, ColorEventArgs e);

		/// <summary>
		/// 色が選択されました
		/// </summary>
		public event ColorEventHandler ColorSelected;

		//選択された色を通知する
		private void ColorSelect(Color c)
		{
			// Raises the event only when a handler is attached; otherwise the color is dropped
			// without error.
			if (this.ColorSelected != null)
			{
				ColorEventArgs e = new ColorEventArgs();
				e.Color = c;
				this.ColorSelected(this, e);
			}
		}

		////////////////////////////////////////////////////////////////////////////////

		private void InitializeComponent()
		{
			this.MainBox = new System.Windows.Forms.PictureBox();
			this.btOK = new System.Windows.Forms.Button();
			this.RightBox = new System.Windows.Forms.PictureBox();
			this.button1 = new System.Windows.Forms.Button();
			this.SubBox = new System.Windows.Forms.PictureBox();
			this.btH = new System.Windows.Forms.Button();
			this.btS = new System.Windows.Forms.Button();
			this.btV = new System.Windows.Forms.Button();
			this.gbHSV = new System.Windows.Forms.GroupBox();
			this.CPClick = new ColorPick.ViewForm.Picker.SelectColorPanel();
			this.CPMouse = new ColorPick.ViewForm.Picker.SelectColorPanel();
			((System.ComponentModel.ISupportInitialize)(this.MainBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RightBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SubBox)).BeginInit();
			this.gbHSV.SuspendLayout();
			this.SuspendLayout();
			// 
			// MainBox
			// 
			this.MainBox.Location = new System.Drawing.Point(138, 12);
			this.MainBox.Name = "MainBox";
			this.MainBox.Size = new System.Drawing.Size(398, 298);
			this.MainBox.TabIndex = 0;
			this.MainBox.TabStop = false;
			this.MainBox.Paint += new System.Windows.Forms.PaintEventHandler(this.MainBox_Paint);
			this.MainBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MainBox_MouseClick);
			this.MainBox.MouseLeave += new System.EventHandler(this.MainBox_MouseLeave);
			this.MainBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pb_MouseMove);
			// 
			// btOK
			// 
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOK.Location = new System.Drawing.Point(3, -1);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(72, 29);
			this.btOK.TabIndex = 1;
			this.btOK.Text = "閉じる";
			this.btOK.UseVisualStyleBackColor = true;
			this.btOK.Visible = false;
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// RightBox
			// 
			this.RightBox.Location = new System.Drawing.Point(542, 12);
			this.RightBox.Name = "RightBox";
			this.RightBox.Size = new System.Drawing.Size(29, 298);
			this.RightBox.TabIndex = 6;
			this.RightBox.TabStop = false;
			this.RightBox.Paint += new System.Windows.Forms.PaintEventHandler(this.RightBox_Paint);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(736, 242);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(72, 52);
			this.button1.TabIndex = 11;
			this.button1.Text = "適用";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// SubBox
			// 
			this.SubBox.Location = new System.Drawing.Point(599, 218);
			this.SubBox.Name = "SubBox";
			this.SubBox.Size = new System.Drawing.Size(129, 92);
			this.SubBox.TabIndex = 12;
			this.SubBox.TabStop = false;
			this.SubBox.Paint += new System.Windows.Forms.PaintEventHandler(this.SubBox_Paint);
			// 
			// btH
			// 
			this.btH.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btH.Location = new System.Drawing.Point(8, 2);
			this.btH.Name = "btH";
			this.btH.Size = new System.Drawing.Size(64, 29);
			this.btH.TabIndex = 15;
			this.btH.Text = "H";
			this.btH.UseVisualStyleBackColor = true;
			this.btH.Click += new System.EventHandler(this.btHSV_Click);
			// 
			// btS
			// 
			this.btS.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btS.Location = new System.Drawing.Point(78, 2);
			this.btS.Name = "btS";
			this.btS.Size = new System.Drawing.Size(61, 29);
			this.btS.TabIndex = 16;
			this.btS.Text = "S";
			this.btS.UseVisualStyleBackColor = true;
			this.btS.Click += new System.EventHandler(this.btHSV_Click);
			// 
			// btV
			// 
			this.btV.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btV.Location = new System.Drawing.Point(145, 2);
			this.btV.Name = "btV";
			this.btV.Size = new System.Drawing.Size(60, 29);
			this.btV.TabIndex = 17;
			this.btV.Text = "V";
			this.btV.UseVisualStyleBackColor = true;
			this.btV.Click += new System.EventHandler(this.btHSV_Click);
			// 
			// gbHSV
			// 
			this.gbHSV.Controls.Add(this.btV);
			this.gbHSV.Controls.Add(this.btS);
			this.gbHSV.Controls.Add(this.btH);
			this.gbHSV.Location = new System.Drawing.Point(591, 179);
			this.gbHSV.Name = "gbHSV";
			this.gbHSV.Size = new System.Drawing.Size(209, 33);
			this.gbHSV.TabIndex = 18;
			this.gbHSV.TabStop = false;
			// 
			// CPClick
			// 
			this.CPClick.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.CPClick.Location = new System.Drawing.Point(728, 12);
			this.CPClick.Name = "CPClick";
			this.CPClick.Size = new System.Drawing.Size(83, 161);
			this.CPClick.TabIndex = 5;
			// 
			// CPMouse
			// 
			this.CPMouse.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.CPMouse.Location = new System.Drawing.Point(599, 12);
			this.CPMouse.Name = "CPMouse";
			this.CPMouse.Size = new System.Drawing.Size(83, 161);
			this.CPMouse.TabIndex = 4;
			// 
			// ColorPickControl
			// 
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.gbHSV);
			this.Controls.Add(this.SubBox);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.RightBox);
			this.Controls.Add(this.CPClick);
			this.Controls.Add(this.CPMouse);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.MainBox);
			this.Name = "ColorPickControl";
			this.Size = new System.Drawing.Size(839, 336);
			((System.ComponentModel.ISupportInitialize)(this.MainBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RightBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SubBox)).EndInit();
			this.gbHSV.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		
		/// <summary>
		/// 初期位置決め
		/// </summary>
		private void __PanelsSet()
		{
			// Stacks the panels top to bottom from (20, 40). It adds a 15-pixel gap after index 1,
			// so the default and side-color panels sit apart from any dropped images.
			int left = 20;
			int top = 40;
			for (int i = 0; i < this.Panels.Count; i++)
			{
				ImagePanel p = this.Panels[i];
				p.Left = left;
				p.Top = top;
				top += p.Height;
				if (i == 1) top += 15;
			}
		}

		/// <summary>
		/// 左のパネルのクリック時
		/// </summary>
		private void Left_Click(object sender, EventArgs e)
		{
			// Besides panel clicks, this is reached directly from _PanelClick with a panel as
			// sender.
			ImagePanel ip = (ImagePanel)sender;
			foreach (ImagePanel p in this.Panels)
			{
				if (ip == p) { p.On = true; }
				else { p.On = false; }
			}

			// The H/S/V group is usable only while the AdvancePanel is active. Switching to it
			// rebuilds it from CPClick's current color.
			if (ip is AdvancePanel)
			{
				this.gbHSV.Enabled = true;
				this.AdvanceReload(null);
			}
			else
			{
				this.gbHSV.Enabled = false;
			}

			foreach (ImagePanel p in this.Panels)
			{
				p.Invalidate();
			}
			AllInvalidate();
		}

		private void AllInvalidate()
		{
			MainBox.Invalidate();
			RightBox.Invalidate();
			SubBox.Invalidate();
		}

		private void LeftPanelsAdd(ImagePanel p)
		{
			this.Panels.Add(p);
			// Setting Parent puts the panel into this control's Controls. Every panel is then
			// repositioned.
			p.Parent = this;
			p.Click += this.Left_Click;
			__PanelsSet();
		}

		/// <summary>
		/// HSVボタン
		/// </summary>
		private void btHSV_Click(object sender, EventArgs e)
		{
			// The HSV buttons do nothing unless the active panel is an AdvancePanel.
			AdvancePanel sp = this.AP as AdvancePanel;
			if (sp == null) return;

			this.btH.Text = sender == this.btH ? "[H]" : "H";
			this.btS.Text = sender == this.btS ? "[S]" : "S";
			this.btV.Text = sender == this.btV ? "[V]" : "V";

			// Pattern numbers: H is 0, S is 1 and V is 2. The pressed button's caption gets
			// brackets.
			if (sender == this.btH) sp.HsvPtn = 0;
			else if (sender == this.btS) sp.HsvPtn = 1;
			else if (sender == this.btV) sp.HsvPtn = 2;

			this.AdvanceReload(null);
			MainBox.Invalidate();
		}

		/// <summary>
		/// With null, the AdvancePanel is rebuilt from CPClick's color and MainBox is not
		/// repainted. With a color, CPClick is set to it first and MainBox is repainted.
		/// </summary>
		public void AdvanceReload(Color? cn)
		{
			AdvancePanel sp = this.AP as AdvancePanel;
			if (sp == null) return;
			if (cn == null)
			{
				Color c = this.CPClick.ColorGet();
				sp.ColorRelord(c);
			}
			else
			{
				Color c = (Color)cn;
				CPClick.ColorSet(c);
				sp.ColorRelord(c);
				MainBox.Invalidate();
			}
		}

		public void _PanelClick(int code)
		{
			// Only codes 0 (default panel) and 1 (side-color panel) are accepted; any other code
			// throws.
			if (code == 0)
			{
				this.Left_Click(this.DefaultPanel, new EventArgs());
			}
			else if (code == 1)
			{
				this.Left_Click(this.SecondPanel, new EventArgs());
			}
			else throw new Exception();
		}

		////////////////////////////////////////////////////////////////////////////////

		private void SubBox_MouseDown(object sender, MouseEventArgs e)
		{
			// Stores the press point as the start of a drag and as the place for the right-click
			// menu.
			memo = new Point(e.X, e.Y);
			Control c = (Control)sender;

			if (e.Button == MouseButtons.Left)
			{
				// Move and up handlers are attached only for the length of a left drag.
				// SubBox_MouseUp removes them, so moving without a held button changes nothing.
				c.MouseMove += this.SubBox_MouseMove;
				c.MouseUp += this.SubBox_MouseUp;
			}
			else if (e.Button == MouseButtons.Right)
			{
				__ResetMenu(c);
			}
		}

		private void SubBox_MouseMove(object sender, MouseEventArgs e)
		{
			if (sender == RightBox)
			{
				// Dragging up raises the zoom, and a drag over RightBox's full height changes it
				// by 2. For example, with height 298, dragging up 149 px adds 1.0.
				int dify = memo.Y - e.Y;
				AP.UserZoom += ((float)dify / (float)RightBox.Height) * 2;
			}
			else if (sender == SubBox)
			{
				// Y is taken as press minus current, so the vertical direction is inverted against
				// X. Both deltas are scaled by the panel's DifConvertZoom before being added to
				// UserPoint.
				int difx = e.X - memo.X;
				int dify = memo.Y - e.Y;

				float num = AP.DifConvertZoom;
				int px = AP.UserPoint.X + (int)((float)difx * num);
				int py = AP.UserPoint.Y + (int)((float)dify * num);
				AP.UserPoint = new Point(px, py);
			}

			// Moving memo on every event makes each delta relative to the last move, not to the
			// press point.
			memo = new Point(e.X, e.Y);
			AllInvalidate();
		}

		private void SubBox_MouseUp(object sender, MouseEventArgs e)
		{
			Control c = (Control)sender;

			c.MouseMove -= this.SubBox_MouseMove;
			c.MouseUp -= this.SubBox_MouseUp;
		}

		private void __ResetMenu(Control c)
		{

			// A new menu is built on each right click and shown at the press point. Its item sets
			// zoom back to 1 and the pan back to the origin.
			ContextMenuStrip mnu = new ContextMenuStrip();
			ToolStripMenuItem mnuReset = new ToolStripMenuItem("リセット");
			mnuReset.Click += (a, b) =>
			{
				AP.UserZoom = 1;
				AP.UserPoint = Point.Empty;
				this.AllInvalidate();
			};
			mnu.Items.Add(mnuReset);

			mnu.Show(c, this.memo);
		}

		////////////////////////////////////////////////////////////////////////////////

		private void pb_MouseMove(object sender, MouseEventArgs e)
		{
			int x = e.X;
			int y = e.Y;
			Color c = AP.ColorSearch(x, y, MainBox.Size);

			this.CPMouse.ColorSet(c);
			MousePoint = new Point(x, y);
			// Refresh repaints at once, so the hover square follows the cursor without waiting for
			// a later paint.
			MainBox.Refresh();
		}

		private void MainBox_MouseLeave(object sender, EventArgs e)
		{
			MousePoint = null;
			MainBox.Invalidate();
		}

		private void MainBox_MouseClick(object sender, MouseEventArgs e)
		{
			int x = e.X;
			int y = e.Y;
			Color c = AP.ColorSearch(x, y, MainBox.Size);

			this.CPClick.ColorSet(c);
			AP.SetClickPoint(x, y, MainBox.Size);

			MainBox.Invalidate();
		}

		private void ColorPickForm_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop) == true)
				e.Effect = DragDropEffects.Copy;
			else
				e.Effect = DragDropEffects.None;
		}

		private void ColorPickForm_DragDrop(object sender, DragEventArgs e)
		{
			foreach (string file in (string[])e.Data.GetData(
				DataFormats.FileDrop, false))
			{
				string sub = Path.GetExtension(file).ToLowerInvariant();
				// Files with other extensions are skipped silently. The comparison ignores case
				// because the extension is lowercased.
				if (sub == ".png" || sub == ".bmp" ||
					sub == ".jpg" || sub == ".jpeg")
				{
					FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					try
					{
						Bitmap bmp;
						// The decoded image is copied into a new Bitmap, so the file stream can be
						// closed in the finally block. An Image made by FromStream needs its
						// stream to stay open.
						using (Image img = Image.FromStream(fs)) { bmp = new Bitmap(img); }

						string name = Path.GetFileNameWithoutExtension(file);
						ImagePanel Picture = new ImagePanel(name, bmp, this.MainBox.Size, this.SubBox.Size);
						LeftPanelsAdd(Picture);
					}
					finally
					{
						fs.Close();
					}
				}
			}
		}

		////////////////////////////////////////////////////////////////////////////////

		private void MainBox_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			ImagePanel ip = this.AP;

			// A fresh bitmap is requested on every paint and disposed right after drawing.
			Bitmap bitmap = ip.GraphicImage(this.MainBox.Size);
			g.DrawImage(bitmap, Point.Empty);
			bitmap.Dispose();

			//黒いポイントを描画
			if (MousePoint != null)
			{
				Point mp = (Point)MousePoint;
				__RectPaint(g, mp, Color.Black);
			}

			//赤いポイントを描画
			Point? clickPoint = ip.GetClickPoint(this.MainBox.Size);
			if (clickPoint != null)
			{
				Point cp = (Point)clickPoint;
				__RectPaint(g, cp, Color.Red);
			}

			//枠描画
			__ControlBorder(g, MainBox);
		}

		private void __RectPaint(Graphics g, Point p, Color c)
		{
			// A 30x30 outline centered on p. The color of the shared FreePen is changed on each
			// call.
			int w = 30;
			int h = 30;
			int px = p.X - w / 2;
			int py = p.Y - h / 2;
			this.FreePen.Color = c;
			g.DrawRectangle(this.FreePen, px, py, w, h);
		}

		private void __ControlBorder(Graphics g, Control c)
		{
			// Width-1 and Height-1 keep the right and bottom edges inside the client area.
			g.DrawRectangle(this.ThePen, 0, 0, c.Width - 1, c.Height - 1);
		}

		private void RightBox_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			float num = this.AP.UserZoom;
			// The marker height comes from the zoom: 1 puts it at mid-height (149 of 298), 2 at
			// the top and 0 at the bottom. This matches the drag rate in SubBox_MouseMove.
			int py = (int)((float)this.RightBox.Height * (1f - (num / 2f)));

			g.DrawLine(this.LinePen, 0, py, this.RightBox.Width - 1, py);

			//枠描画
			__ControlBorder(g, this.RightBox);
		}

		private void SubBox_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			ImagePanel ip = this.AP;

			Bitmap bitmap = ip.ForSubImage(this.SubBox.Size, this.MainBox.Size);
			g.DrawImage(bitmap, Point.Empty);
			bitmap.Dispose();
			//枠描画
			__ControlBorder(g, this.SubBox);
		}

		private void button1_Click(object sender, EventArgs e)
		{
			Color c = this.CPClick.ColorGet();
			ColorSelect(c);
		}

		private void btOK_Click(object sender, EventArgs e)
		{

		}
	}

	/// <summary>
	/// 色が決定しました
	/// </summary>
	public class ColorEventArgs : EventArgs
	{
		/// <summary>色</summary>
		public Color Color;
	}
}

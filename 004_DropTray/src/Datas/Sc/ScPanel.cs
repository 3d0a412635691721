/*
 * Shows three slot squares for a SourceData, with an arrow under the selected slot and buttons
 * that change that slot's role or remove its path. Clicks move the selection or set the active
 * slot. Every change writes to the SourceData and then calls RectsRefresh, which copies its state
 * into each square's flags. The squares and the small slot strips are both painted by ScDrawing.
 * SourceSet puts a dropped path into a RawBar.
 */
using System;
using System.Linq;

using System.Drawing;
using System.Windows.Forms;

using DropTray.OnView;

namespace DropTray.Datas.Sc
{
    class ScViewPanel : System.Windows.Forms.UserControl
	{
		SourceData body;
		//横並び、選択、9時と12時。
		//[■][■][■] [データ]
		//↑　↑
		ScRect[] rects;
		/// <summary>
		/// Parented in the constructor after the squares exist, so it can be placed under one of
		/// them.
		/// </summary>
		SelectArrow arrow = new SelectArrow();
		Button btWork;
		Srole selecter;
		/// <summary>
		/// RectsSet and PartsSet must both run before SelectRefresh, because it indexes rects and
		/// sets btWork's text. The selection starts at slot 0.
		/// </summary>
		internal ScViewPanel(SourceData src)
		{
			this.body = src;
			this.Size = new Size(200, 150);
			RectsSet();
			PartsSet();
			arrow.Parent = this;
			SelectRefresh();
		}
		private void RectsSet()
		{
			int x = 3, y = 3;
			rects = new ScRect[3];
			for(int i = 0;i<rects.Length;i++)
			{
				ScRect sr = new ScRect();
				sr.Parent = this;
				sr.Left = x;
				sr.Top = y;
				sr.MouseDown += Source_MouseDown;
				sr.DoubleClick += Source_MouseDoubleDown;
				rects[i] = sr;
				// Each square is 30 wide, so the step is 33 and the lefts are 3, 36 and 69.
				x += (int)(sr.Width*1.1f);
			}
			RectsRefresh();
		}
		private void PartsSet()
		{
			int x = 3, y = 50;
			Button bt = ButtonSet(x, y, "Active", () => ActiveBT());
			x = bt.Right;
			bt = ButtonSet(x, y, "削除", () => DeleteBT());
			y = bt.Bottom;
			x = 3;
			// The first row holds buttons at x 3 and 73. This one sits on the next row, at x 3 and
			// y 80.
			bt = ButtonSet(x, y, "Work指定",() => ReadBT(),100);
			btWork = bt;

		}
		private Button ButtonSet(int x, int y, string name, Action act,int w = 70)
		{
			Button bt = new Button()
			{
				Parent = this,
				Text = name,
				Left = x, Top = y, Width = w, Height = 30,
			};
			// The Action is wrapped so the click handler ignores the event arguments.
			bt.Click += (a, b) => act();
			return bt;
		}
		private void Source_MouseDown(object sender, MouseEventArgs e)
		{
			ScRect click = sender as ScRect;
			if (click == null) return;
			if (e.Button == MouseButtons.Left)
			{
				MouseDown_Left(click);
			}
		}
		private void MouseDown_Left(ScRect click)
		{
			// The clicked square's index in rects is also the slot number, cast directly to Srole.
			int ind = Array.IndexOf(rects, click);
			if (ind < 0) return;
			selecter = (Srole)ind;
			SelectRefresh();
			FileNameShow();
		}
		private void Source_MouseDoubleDown(object sender, EventArgs e)
		{
			ScRect click = sender as ScRect;
			if (click == null) return;
			int ind = Array.IndexOf(rects, click);
			if (ind < 0) return;
			// Sets the active slot directly and leaves the selection as it is.
			body.Active = (Srole)ind;
			RectsRefresh();
		}
		private void RectsRefresh()
		{
			for (int i = 0; i < rects.Length; i++)
			{
				ScRect rc = rects[i];
				rc.On = (int)body.Active == i;
				rc.WorkOn = (int)body.Worker == i;
				// A slot counts as empty when its entry in body.Pathes is null.
				rc.Empty = body.Pathes[i] == null;
				rc.Invalidate();
			}
			IceForm.ReFree(ViewReflect.Freeze);
		}
		private void SelectRefresh()
		{
			ScRect rc = rects[(int)selecter];
			arrow.Top = rc.Bottom;
			arrow.Left = rc.Left;
			arrow.Invalidate();
			// Reads WorkOn, which RectsRefresh sets, so RectsRefresh has to run first for the
			// label to match.
			if (rc.WorkOn)
				btWork.Text = "Work解除";
			else
				btWork.Text = "Work指定";
		}
		private void ActiveBT()
		{
			body.Active = selecter;
			RectsRefresh();
		}
		private void ReadBT()
		{
			// Acts as a toggle: selecting the current worker clears it by setting Srole.Last, and
			// any other slot becomes the worker.
			if (selecter == body.Worker)
			{
				body.Worker = Srole.Last;
			}
			else
			{
				body.Worker = selecter;
			}
			RectsRefresh();
			SelectRefresh();
		}
		private void DeleteBT()
		{
			int index = (int)selecter;
			// Only the path is cleared; Active and Worker keep pointing at this slot.
			body.Pathes[index] = null;
			RectsRefresh();
		}
		private void FileNameShow()
		{
			int index = (int)selecter;
			string ss = FileText(index,body.Pathes[index]);
			IceForm.State.Text = ss;
		}
		/// <summary>
		/// Path C:\a\x.txt at index 1 gives "2:x.txt", because the number shown is 1-based. A null
		/// path gives "---".
		/// </summary>
		private string FileText(int index, string path)
		{
			if (path != null)
			{
				string pts = System.IO.Path.GetFileName(path);
				return (index + 1).ToString() + ":" + pts;
			}
			else
			{
				return "---";
			}
		}
	}
	//選択枠0
	class ScRect : System.Windows.Forms.UserControl
	{
		public bool On;
		public bool WorkOn;
		/// <summary>
		/// Starts true, so a square draws as empty until RectsRefresh sets it.
		/// </summary>
		public bool Empty = true;
		public ScRect()
		{
			this.DoubleBuffered = true;
			this.Size = new Size(30, 30);
			this.Paint += new PaintEventHandler(SourceRect_Paint);
		}

		private void SourceRect_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// One pixel smaller than the control, so the right and bottom edges of the outline
			// stay inside the client area.
			Rectangle target = new Rectangle(0, 0, Width - 1, Height - 1);
			ScDrawing.BigOne(g, this, target);
		}


	}
	//選択枠2
	class SelectArrow : System.Windows.Forms.UserControl
	{

		public SelectArrow()
		{
			this.Size = new Size(30, 12);
			this.Paint += new PaintEventHandler(SourceRect_Paint);
		}

		private void SourceRect_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle target = new Rectangle(0, 0, Width - 1, Height - 1);
			ScDrawing.DrawArrow(g, target);
		}
	}
	static class ScDrawing
	{
		static readonly Brush BrActive = new SolidBrush(Color.OrangeRed);
		static readonly Brush BrNotnull = new SolidBrush(Color.Black);
		static readonly Pen PnWork = new Pen(Color.OrangeRed);
		static readonly Brush BrWork = new SolidBrush(Color.Yellow);
		static readonly Pen PnBlack = new Pen(Color.Black);
		static readonly Pen PnGray = new Pen(Color.Gray);
		static readonly Brush BrLGray = new SolidBrush(Color.Gray);
		static readonly Brush BrOrange = new SolidBrush(Color.OrangeRed);
		/// <summary>
		/// Draws three squares of up to 12 px in a row from the bottom-left of rect. pathes needs
		/// at least three entries.
		/// </summary>
		internal static void Minis(Graphics g, Rectangle rect, string[] pathes, int anum, int wnum)
		{
			int size = Math.Min(12, rect.Height);
			int x = rect.X;
			int y = rect.Bottom - size;
			for (int i = 0; i < 3; i++)
			{
				DrawOne(g, new Rectangle(x, y, size, size), pathes[i] != null, i == anum, i == wnum, false);
				x += size;
			}
			
		}
		internal static void BigOne(Graphics g, ScRect sender, Rectangle target)
		{
			g.DrawRectangle(PnGray, target);
			DrawOne(g, target, !sender.Empty, sender.On, sender.WorkOn, true);
		}
		/// <summary>
		/// The active mark takes priority: the yellow worker ellipse is drawn only for a slot that
		/// is not active.
		/// </summary>
		private static void DrawOne(Graphics g,Rectangle target,bool notNull,bool isActive,bool forWork,bool isBig)
		{
			//枠
			if (notNull)//ファイルあり
			{
				if (isActive)//アクティブ
				{
					g.FillRectangle(BrNotnull, target);
				}
				else//ファイルあり、アクティブじゃない
				{
					if (!isBig)
						g.DrawRectangle(PnBlack, target);
					else
						g.FillRectangle(BrLGray, target);
				}
			}
			else//ファイルなし
			{
				if(isBig)
					g.DrawRectangle(PnGray, target);
			}
			// Shrinks the box by one pixel so the ellipse fits inside the border drawn above.
			target.Width--;
			target.Height--;
			if (isActive)
			{
				g.FillEllipse(BrActive, target);
			}
			else
			{
				if (forWork)
				{
					g.FillEllipse(BrWork, target);
					g.DrawEllipse(PnWork, target);
				}
			}
		}
		/// <summary>
		/// On the 30x12 arrow the box is 29x11, so mx is 14 and my is 7, giving the points (14,0),
		/// (7,11) and (22,11).
		/// </summary>
		internal static void DrawArrow(Graphics g, Rectangle target)
		{
			int mx = target.Width / 2;
			int my = target.Width / 4;
			Point[] ps = new Point[3];
			ps[0] = new Point(target.Left + mx, target.Top);
			ps[1] = new Point(target.Left + my, target.Bottom);
			ps[2] = new Point(target.Right - my, target.Bottom);
			g.FillPolygon(BrOrange, ps);
		}
	}

	static class SourceSet
	{
		//===============================================変更系
		public static bool RawScSet(Raws.RawBar rw, object obj)
		{
			// A string is taken as a path and starts the main watch. Null returns false. Any other
			// object only logs and still returns true.
			if(obj is string path)
			{
				rw.SourcePath = path;
				rw.MainWatchChange(path, true);
				return true;
			}
			else if (obj is null)
			{
				return false;
			}
			else
			{
				IceForm.DebugState("kaishi");
				return true;
			}
		}
	}
}

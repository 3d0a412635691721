/*
 * Converts a tree of image data into a matching tree of CipeData objects, and supplies drawing
 * building blocks for the UI. IceConvert dispatches on the runtime type, and IceToCipeBank
 * recurses through it, so nested banks become nested CipeBank lists. The control classes route
 * Paint through RootRecterC, which passes the drawing rectangle to the overridable ThisPaint;
 * subclasses add text, a pressed fill or an on/off tint. SrTextLabel draws a progress bar behind
 * its text, driven by ProcessUnit's Start, Next and End calls. RootRecterV, RootHeader and
 * RootLiner draw headers and cubes using flags packed in DcOption, and a liner reaches its bank
 * only through its header's HeadCore.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Cooperate.MyRoot
{
	//-----CONVERT-----

	public static class Ice_O_Cipe
	{
		/// <summary>
		/// Chooses the conversion by runtime type, and IceBank is tested before IceByte. Any other
		/// type throws a bare Exception, and so does null, because it fails both type tests.
		/// </summary>
		public static ImageCD.CipeData IceConvert(IceDatas.IceImage ice)
		{
			if (ice is IceDatas.IceBank)
				return IceToCipeBank(ice as IceDatas.IceBank);
			else if (ice is IceDatas.IceByte)
				return IceToCipe(ice as IceDatas.IceByte);
			throw new Exception();
		}
		/// <summary>
		/// Builds a new CipeByte and copies name, data, size and point into it field by field.
		/// </summary>
		public static ImageCD.CipeByte IceToCipe(IceDatas.IceByte ice)
		{
			var cp = new ImageCD.CipeByte();
			cp.Name = ice.Name;
			cp.Data = ice.Data;
			cp.Size = ice.Size;
			cp.Point = ice.Point;
			return cp;
		}
		/// <summary>
		/// Each child from InDatas goes back through IceConvert, so a bank holding banks yields
		/// nested CipeBank objects. Children keep the order in which InDatas returns them.
		/// </summary>
		public static ImageCD.CipeBank IceToCipeBank(IceDatas.IceBank ice)
		{
			var cp = new ImageCD.CipeBank();
			cp.Name = ice.Name;
			cp.Datas = new List<ImageCD.CipeData>();
			var ics = ice.InDatas();
			foreach (var i in ics)
			{
				cp.Datas.Add(IceConvert(i));
			}
			return cp;
		}
		/// <summary>
		/// The result carries only the name and leaves Data, Size and Point at their defaults.
		/// </summary>
		public static ImageCD.CipeByte EmptyConvert(IceDatas.IceImage ice)
		{
			var cp = new ImageCD.CipeByte();
			cp.Name = ice.Name;
			return cp;
		}
		private static void memo(ImageCD.CipeByte cp,IceDatas.IceByte ice)
		{
			var o = ice.PsdOpac;
			var c = ice.PsdClip;
			var s = ice.PsdSopn;
			var m = ice.PsdCovr;
			var v = ice.PsdUnvs;
		}
	}

	//-----VISUAL-----

	abstract class RootRecterC : UserControl
	{
		/// <summary>
		/// The virtual MyDefaultSize is read from the base constructor, so a subclass override runs
		/// before the subclass constructor body and must not depend on fields set there. An empty
		/// size keeps the UserControl default.
		/// </summary>
		internal RootRecterC()
		{
			//上書き対応し、デフォサイズを優先する
			if(!MyDefaultSize.IsEmpty)
				Size = MyDefaultSize;
			Paint += new PaintEventHandler(RRC_Paint);
		}
		/// <summary>
		/// Every paint passes through here: the rectangle from GetDrawRect goes to ThisPaint, which
		/// subclasses override.
		/// </summary>
		private void RRC_Paint(object sender, PaintEventArgs e)
		{
			var g = e.Graphics;
			var rect = DalnoBex.Extend_Ciontrol.GetDrawRect(this);
			ThisPaint(g, rect);
		}
		/// <summary>
		/// The default look is only the border.
		/// </summary>
		protected virtual void ThisPaint(Graphics g, Rectangle rect)
		{
			g.DrawRectangle(DalnoBex.DrawTool.Pen, rect);
		}
		protected virtual Size MyDefaultSize
		{
			get { return Size.Empty; }
		}
	}
	abstract class TextRectC_Prime: RootRecterC
	{
		/// <summary>
		/// Through the base constructor, 45 by 26 becomes the starting size of every text control.
		/// </summary>
		protected override Size MyDefaultSize
		{
			get { return new Size(45, 26); }
		}
		protected virtual string MyText
		{
			get { return null; }
		}
		/// <summary>
		/// The text is drawn first and the base border last, so the border sits on top of the text.
		/// </summary>
		protected override void ThisPaint(Graphics g, Rectangle Rect)
		{
			if (MyText != null)
			{
				using(var f = DalnoBex.DrawTemp.GetFormat())
					g.DrawString(MyText, DalnoBex.DrawTool.Font9, DalnoBex.DrawTool.BlackBrush, Rect, f);
			}
			base.ThisPaint(g, Rect);
		}
	}
	class TextRectC : TextRectC_Prime
	{
		private string _myText;
		protected override string MyText
		{
			get { return _myText; }
		}
		/// <summary>
		/// With no name given, the control shows "unknown".
		/// </summary>
		internal TextRectC():this("unknown")
		{ }
		internal TextRectC(string name)
		{
			_myText = name;
			// Double buffering reduces flicker when the control repaints.
			DoubleBuffered = true;
		}
	}
	class PushRectC : TextRectC
	{
		/// <summary>
		/// Set while a mouse button is held down on the control. Each change calls Invalidate so
		/// that ThisPaint redraws the fill.
		/// </summary>
		private bool Pushed;
		internal PushRectC(string text) : base(text)
		{
			MouseDown += new MouseEventHandler(PushRectC_MouseDown);
			MouseUp += new MouseEventHandler(PushRectC_MouseUp);
		}
		private void PushRectC_MouseDown(object sender, MouseEventArgs e)
		{
			Pushed = true;
			Invalidate();
		}
		private void PushRectC_MouseUp(object sender, MouseEventArgs e)
		{
			Pushed = false;
			Invalidate();
		}
		/// <summary>
		/// Replaces the inherited painting instead of calling base. It draws the fill when pushed,
		/// then the text without the StringFormat that TextRectC_Prime uses, then the border.
		/// </summary>
		protected override void ThisPaint(Graphics g, Rectangle Rect)
		{
			if (Pushed)
			{
				var bl = DalnoBex.DrawToolS.FMarkR;
				g.FillRectangle(bl, Rect);
			}
			if (MyText != null)
			{
				var bt = DalnoBex.DrawTool.BlackBrush;
				g.DrawString(MyText, DalnoBex.DrawTool.Font9, bt, Rect);
			}
			var p = DalnoBex.DrawTool.Pen;
			g.DrawRectangle(p, Rect);
		}
	}
	class SwitchRectC : TextRectC
	{
		/// <summary>
		/// Starts true, but the constructor always overwrites it with the given value.
		/// </summary>
		internal bool On = true;
		internal SwitchRectC(string text,bool on) : base(text)
		{
			On = on;
		}
		/// <summary>
		/// When off, the text uses the pale brush and the border uses the gray pen. Base ThisPaint
		/// is not called, so the border is drawn only here.
		/// </summary>
		protected override void ThisPaint(Graphics g, Rectangle Rect)
		{
			if (MyText != null)
			{
				var bt = On ? DalnoBex.DrawTool.BlackBrush : DalnoBex.DrawToolS.PaleBrush;
				using (var f =DalnoBex.DrawTemp.GetFormat())
					g.DrawString(MyText, DalnoBex.DrawTool.Font9, bt, Rect, f);
			}
			var p = On ? DalnoBex.DrawTool.Pen : DalnoBex.DrawTool.PreGrayPen;
			g.DrawRectangle(p, Rect);
		}
		/// <summary>
		/// Flips the state, queues a repaint and returns the new state: true becomes false, and
		/// false is returned.
		/// </summary>
		internal bool PushChange()
		{
			On = !On;
			this.Invalidate();
			return On;
		}
	}
	class SrTextLabel:UserControl
	{
		private Font font;
		private StringFormat format;
		/// <summary>
		/// maxProcess also serves as the busy flag. Zero means no progress bar is shown (see
		/// IsProcessing).
		/// </summary>
		private int maxProcess;
		private int currentProsess;
		internal SrTextLabel()
		{
			format = new StringFormat();
			format.LineAlignment = StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisPath;
			format.FormatFlags = StringFormatFlags.NoWrap;
			font = new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, 128);
			DoubleBuffered = true;
			Text = "this is MyTextLabel";
			Height = 20;
			this.Paint += new PaintEventHandler(SrTextLabel_Paint);
		}
		private void SrTextLabel_Paint(object sender, PaintEventArgs e)
		{
			var g = e.Graphics;
			var rect = DalnoBex.Extend_Ciontrol.GetDrawRect(this);
			ProcessPaint(g, rect);
			// The text rectangle is moved down by 2 and shortened by 2, so its bottom edge stays
			// where it was.
			var rect2 = new Rectangle(rect.X, rect.Y + 2, rect.Width, rect.Height - 2);
			g.DrawString(Text, font, DalnoBex.DrawTool.BlackBrush, rect2, format);
			g.DrawLine(DalnoBex.DrawTool.Pen
				, DalnoBex.Extend_Rectangle.CornerPoint(rect, true, true)
				, DalnoBex.Extend_Rectangle.CornerPoint(rect, false, true)
				);
		}
		/// <summary>
		/// Float division keeps the fraction. With max 4 and current 1, a 200-pixel rectangle gets
		/// a 50-pixel red bar starting at its left edge.
		/// </summary>
		private void ProcessPaint(Graphics g,Rectangle rect)
		{
			if (!IsProcessing)
				return;
			var ratio = (float)currentProsess / (float)maxProcess;
			var w= (int)(rect.Width * ratio);
			rect.Width = w;
			using (var b = DalnoBex.DrawTemp.GetBrush(Color.Red,38))
				g.FillRectangle(b, rect);
		}
		private bool IsProcessing { get { return maxProcess != 0; } }
		/// <summary>
		/// Does nothing unless ProcessStart ran with a nonzero max. Reaching max calls ProcessEnd,
		/// which clears the bar, and further calls are ignored because maxProcess is zero again.
		/// </summary>
		internal void ProcessNext()
		{
			if (!IsProcessing)
				return;
			currentProsess++;
			if (currentProsess == maxProcess)
				ProcessEnd();
		}
		/// <summary>
		/// A max of zero leaves the label idle, because IsProcessing tests maxProcess != 0.
		/// </summary>
		internal void ProcessStart(int max)
		{
			maxProcess = max;
			currentProsess = 0;
		}
		internal void ProcessEnd()
		{
			maxProcess = 0;
		}
	}
	class ProcessUnit
	{
		SrTextLabel lb;
		/// <summary>
		/// A label must be attached here before Start, Next or End have any effect. With no label,
		/// each of them returns at once.
		/// </summary>
		internal void PrepareLabel(SrTextLabel l)
		{
			lb = l;
		}
		internal void Start(int max)
		{
			if (lb == null)
				return;
			lb.ProcessStart(max);
		}
		internal void Next()
		{
			if (lb == null)
				return;
			lb.ProcessNext();
			// Refresh repaints at once, so the bar advances even while a long loop holds the UI
			// thread.
			lb.Refresh();
		}
		internal void End()
		{
			if (lb == null)
				return;
			lb.ProcessEnd();
			lb.Refresh();
		}
	}
	abstract class HeadCore
	{
		internal abstract void SetBank(IceDatas.IceBank ib);
		internal abstract IceDatas.IceBank GetBank();
	}
	//-----盤上に表示するもの-----
	abstract class RootRecterV
	{
		/// <summary>
		/// An empty rectangle means the item is not placed, and the overloads that use Rect skip
		/// drawing.
		/// </summary>
		internal Rectangle Rect = Rectangle.Empty;
		internal void ContDraw(Graphics g)
		{
			if (Rect.IsEmpty)
				return;
			// The default DcOption has every flag clear.
			ContDraw(g, default(DcOption));
		}
		internal void ContDraw(Graphics g, DcOption dc)
		{
			if (Rect.IsEmpty)
				return;
			ContDraw(g, dc, Rect);
		}
		/// <summary>
		/// The body is drawn first and the border second, so the border is drawn over the body.
		/// </summary>
		internal void ContDraw(Graphics g, DcOption dc, Rectangle rect)
		{
			if (rect.IsEmpty)
				return;
			ContDraw_Core(g,dc,rect);
			ContDraw_Bord(g, dc, rect);
		}
		internal virtual void ContDraw_Core(Graphics g,DcOption dc, Rectangle rect)
		{ }
		internal virtual void ContDraw_Bord(Graphics g, DcOption dc, Rectangle rect)
		{
			g.DrawRectangle(DalnoBex.DrawTool.Pen, rect);
		}                  
	}
	abstract class RootHeader : RootRecterV
	{
		/// <summary>
		/// Compares references. A header with no core never matches, not even a null argument.
		/// </summary>
		internal bool MatchCore(HeadCore hc)
		{
			var hdc = ThisCore;
			if (hdc == null)
				return false;
			if (hc == hdc)
				return true;
			return false;
		}
		internal abstract HeadCore ThisCore { get; set; }
		internal abstract string ThisText { get; }
		internal override void ContDraw_Core(Graphics g, DcOption dc, Rectangle rect)
		{
			if (dc.IsSelected)
				g.FillRectangle(DalnoBex.DrawTool.LightGrayBrush, rect);
			if (dc.IsNameDraw)
			{
				// Uses alpha 100 instead of 255 when the item is shown pale while moving.
				byte a = dc.IsMovePale ? (byte)100 : (byte)255;
				NameDraw(g, rect,a);
			}
		}
		internal override void ContDraw_Bord(Graphics g, DcOption dc, Rectangle rect)
		{
			var a = dc.IsMovePale ? 100 : 255;
			// A pen is created and disposed on each draw because its color depends on the flags:
			// blue or black, pale or opaque.
			var c = dc.IsBlueBord ? Color.FromArgb(40, 40, 255) : Color.Black;
			using (var p = new Pen(Color.FromArgb(a, c)))
				g.DrawRectangle(p, rect);
		}
		private void NameDraw(Graphics g, Rectangle rect, byte alpha)
		{
			using (var b = new SolidBrush(Color.FromArgb(alpha, Color.Black)))
				g.DrawString(ThisText, DalnoBex.DrawTool.Font9, b, rect);
		}
	}
	abstract class RootLiner
	{
		internal RootHeader Head;
		internal List<RootRecterV> Cubes = new List<RootRecterV>();
		/// <summary>
		/// The abstract HeadCreate runs from the base constructor, before the subclass constructor
		/// body. AllPaint dereferences Head without a null check, so Head must be set by then.
		/// </summary>
		internal RootLiner()
		{
			HeadCreate();
		}
		protected abstract void HeadCreate();
		internal abstract CubeRecter CubeCreate();
		internal void AllPaint(Graphics g)
		{
			AllPaint(g, default(DcOption));
		}
		internal void AllPaint(Graphics g, DcOption dc)
		{
			AllPaint(g, dc, dc);
		}
		/// <summary>
		/// The header and the cubes can get different flags. The shorter overloads pass one option
		/// to both.
		/// </summary>
		internal void AllPaint(Graphics g, DcOption dcHead, DcOption cbHead)
		{
			Head.ContDraw(g, dcHead);
			foreach (var cb in Cubes)
				cb.ContDraw(g, cbHead);
		}
		/// <summary>
		/// Both directions go through Head.ThisCore. If the header or its core is missing, get
		/// returns null and set does nothing.
		/// </summary>
		internal IceDatas.IceBank SetBank
		{
			get
			{
				if (Head == null)
					return null;
				if (Head.ThisCore == null)
					return null;
				return Head.ThisCore.GetBank();
			}
			set
			{
				if (Head == null)
					return;
				if (Head.ThisCore == null)
					return;
				Head.ThisCore.SetBank(value);
			}
		}
		/// <summary>
		/// Compares against the core's bank by reference. A null argument never matches, so a liner
		/// with no bank does not match null.
		/// </summary>
		internal bool MatchBank(IceDatas.IceBank bank)
		{
			if (bank == null)
				return false;
			if (SetBank == bank)
				return true;
			return false;
		}
	}
	class BankHeadCore : HeadCore
	{
		IceDatas.IceBank myBank;
		internal override void SetBank(IceDatas.IceBank ib)
		{
			myBank = ib;
		}
		internal override IceDatas.IceBank GetBank()
		{
			return myBank;
		}
	}
	/// <summary>
	/// Flags packed into one int: the low nibble says what to draw and the next nibble sets the
	/// border style. For example, new DcOption(0x21) turns on NameDraw plus MovingPale.
	/// </summary>
	struct DcOption
	{
		//1*の位,描画の項目
		private enum Dcptn
		{
			NameDraw =	0b_0001,
			Selected =	0b_0010,
			NumDraw =	0b_0100,
			//10の位,枠の色
			BlueBorder = 0b_0001_0000,
			MovingPale =	0b_0010_0000
		}
		private Dcptn flag;
		/// <summary>
		/// Casts the number without checking it. Bits outside the enum are kept, but no property
		/// reads them.
		/// </summary>
		internal DcOption(int num)
		{
			flag = (Dcptn)num;
		}
		internal bool IsNameDraw
		{
			get { return GetValue(Dcptn.NameDraw); }
			set { SetValue(value, Dcptn.NameDraw); }
		}
		internal bool IsSelected
		{
			get { return GetValue(Dcptn.Selected); }
			set { SetValue(value, Dcptn.Selected); }
		}
		internal bool IsNumDraw
		{
			get { return GetValue(Dcptn.NumDraw); }
			set { SetValue(value, Dcptn.NumDraw); }
		}
		internal bool IsBlueBord
		{
			get { return GetValue(Dcptn.BlueBorder); }
			set { SetValue(value, Dcptn.BlueBorder); }
		}
		internal bool IsMovePale
		{
			get { return GetValue(Dcptn.MovingPale); }
			set { SetValue(value, Dcptn.MovingPale); }
		}
		/// <summary>
		/// The flag counts as set when the masked value is nonzero.
		/// </summary>
		private bool GetValue(Dcptn ptn)
		{
			return (flag & ptn) > 0;
		}
		/// <summary>
		/// DcOption is a struct, so a setter changes only the copy it is called on. Setting a flag
		/// on a value read from a property or passed by value leaves the source unchanged.
		/// </summary>
		private void SetValue(bool b, Dcptn ptn)
		{
			if (b)
			{
				flag |= ptn;
			}
			else
			{
				flag &= ~ptn;
			}
		}
	}
}

/*
 * Holds a list of lines with the top line inserted at index 0, and takes its length from that top
 * line. TopSet swaps the top line in and RawAdd inserts other lines; both subscribe to the line's
 * size changes so that this bar raises its own. FullRaws hands out a copy, GetAllRaws returns the
 * contents of the lines without this bar itself, and Open always reads true.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DropTray.Raws.OldLines
{
	class OpenLine : OldRaw
	{
		OldLine top;
		public override int Len
		{
			get
			{
				return top.Len;
			}
			set
			{
			}
		}
		public RawBar TopLine
		{
			get { return top; }
		}
		public void TopSet(OldLine ln)
		{
			if (top != null && datas.Contains(top)) datas.Remove(top);
			top = ln;
			datas.Insert(0, top);
			ln.oParent = this;
			top.LenHeightChanged += (s, e) => LenHeightChange(this);
			LenHeightChange(this);
		}
		public List<RawBar> datas = new List<RawBar>();
		protected bool open = true;
		public OpenLine()
		{
			TopOnLine tl = new TopOnLine(new OldLine());
			TopSet(tl);
		}
		public OpenLine(OldLine ln)
		{
			TopSet(ln);
		}
		public override List<RawBar> FullRaws
		{
			get
			{
				List<RawBar> ls = new List<RawBar>();
				foreach (RawBar rw in datas) ls.Add(rw);
				return ls;
			}
		}
		public List<RawBar> ViewLines { get { return ViewRaws; } }
		public List<RawBar> FullLines { get { return FullRaws; } }
		public override bool Open
		{
			get
			{
				return true;
			}
			set
			{
				LenHeightChange(this);
			}
		}
		public override List<RawBar> ViewRaws
		{
			get { return FullRaws; }
		}
		public void RawAdd(RawBar rw)
		{
			RawAdd(rw, FullRaws.Count);
		}
		public virtual void RawAdd(RawBar rw, int r)
		{
			datas.Insert(r, rw);
			rw.LenHeightChanged += (s, e) => LenHeightChange(this);
			LenHeightChange(this);
		}
		public override void ContentDraw(Graphics g, Rectangle map, Size sp)
		{
			foreach (RawBar bar in ViewRaws)
			{
				bar.ContentDraw(g, map, sp);
			}
		}
		public override List<RawBar> GetAllRaws()
		{
			List<RawBar> result = new List<RawBar>();
			foreach (RawBar rw in FullRaws)
			{
				result.AddRange(rw.GetAllRaws());
			}
			return result;
		}
	}
}

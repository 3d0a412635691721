/*
 * Starts dragging a header only after the left button has moved more than 8 pixels from where it
 * was pressed. MouseDownStart records that point and attaches move and up handlers to the header.
 * Starting the drag or releasing the button removes those handlers again, so they do not pile up
 * across presses.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cooperate.SC
{
	internal class DragStarter
	{
		private ScPage Sc;
		private Point memoPoint;
		internal DragStarter(ScPage sc)
		{
			Sc = sc;
		}
		internal void MouseDownStart(SetHead head, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;
			var p = e.Location;
			memoPoint = p;
			head.MouseMove += new MouseEventHandler(Sc_MouseMove);
			head.MouseUp += new MouseEventHandler(Sc_MouseUp);
		}
		private void Sc_MouseMove(object sender, MouseEventArgs e)
		{
			var hd = sender as SetHead;
			if (hd == null)
				return;

			// Movement beyond 8 pixels on either axis is enough, so 9 to the right and 0 down
			// starts the drag.
			var x = Math.Abs(memoPoint.X - e.X);
			var y = Math.Abs(memoPoint.Y - e.Y);
			if (8 < x || 8 < y)
			{
				DragStart(hd);

				hd.MouseMove -= new MouseEventHandler(Sc_MouseMove);
				hd.MouseUp -= new MouseEventHandler(Sc_MouseUp);
			}
		}
		private void Sc_MouseUp(object sender, MouseEventArgs e)
		{
			var hd = sender as SetHead;
			if (hd == null)
				return;
			
			hd.MouseMove -= new MouseEventHandler(Sc_MouseMove);
			hd.MouseUp -= new MouseEventHandler(Sc_MouseUp);
		} 

		private void DragStart(SetHead hd)
		{
			Sc.State("開始");
			// The header itself goes into the data object under the format name "IceBlock" and is
			// offered only as a copy.
			var obj = new DataObject("IceBlock", hd);
			Sc.DoDragDrop(obj, DragDropEffects.Copy);

		}
		/// <summary>
		/// Throws when a core exists but holds no bank. Without a core, the double click is
		/// ignored.
		/// </summary>
		internal void DoubleClick(SetHead head)
		{
			if (head.ThisCore == null)
				return;
			if (head.ThisCore.GetBank() == null)
				throw new Exception();

			Sc.State("バンク取得");
		}
	}
}

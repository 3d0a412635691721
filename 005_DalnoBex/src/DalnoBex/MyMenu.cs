/*
 * Builds context-menu items whose Click runs a given Action, and adds an extension method that
 * appends such an item to a ContextMenuStrip.
 */
using System;
using System.Windows.Forms;

namespace DalnoBex
{
	public static class MyMenu
	{
		public static ContextMenuStrip EmptyCms() => new ContextMenuStrip();

		public static ToolStripMenuItem GetItem(string name, Action act)
		{
			ToolStripMenuItem output = new ToolStripMenuItem(name);
			
			output.Click += (s, e) =>
			{
				act();
			};

			return output;
		}

		public static void AddItem(this ContextMenuStrip cms, string name, Action act)
		{
			cms.Items.Add(GetItem(name, act));
		}
	}
}

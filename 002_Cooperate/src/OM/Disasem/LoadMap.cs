/*
 * User control that paints a growing list of text lines, one per row, as a progress log. Start
 * clears the list and adds an opening line. Check appends a line and calls Refresh, which repaints
 * at once, so lines appear even while the caller keeps the UI thread busy.
 */
using DalnoBex;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Cooperate.OM.Disasem
{
    class LoadMap:UserControl
    {
        public LoadMap()
        {
            this.Paint += LoadMap_Paint;
        }
        private List<string> sts = new List<string>();
        private void LoadMap_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rect = DalnoBex.Extend_Ciontrol.GetDrawRect(this);
            string s = string.Join(Environment.NewLine, sts);
            g.DrawString(s, DrawTool.Font9, DrawTool.BlackBrush, rect);
        }
        public void Start()
        {
            sts.Clear();
            this.Check("開始");
        }
        public void Check(string s)
        {
            sts.Add(s);
            this.Refresh();
        }
    }
}

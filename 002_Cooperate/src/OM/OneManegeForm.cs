using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Cooperate.OM
{
    /// <summary>
    /// OmLocal's panels behind a left column of menu buttons.
    /// </summary>
    public class OneManegeForm : Form
    {
        OmLocal lcl = new OmLocal();
        OmUnit unit = new OmUnit();

        public OneManegeForm()
        {
            Text = "OneManege";
            ClientSize = new Size(760, 520);

            unit.omLocal = lcl;
            unit.Turn.DataSet(lcl, unit);
            unit.Left.DataSet(lcl, unit);
            unit.Rel.DataSet(lcl, unit);
            lcl.C2.DataSet(unit);

            // The key order is the menu order and the PanelIndex order.
            lcl.Dic = new Dictionary<string, Control>
            {
                { "Start", lcl.C0 },
                { "Select", lcl.C1 },
                { "Source", lcl.C2 },
                { "Disassemble", lcl.C6 },
                { "Bks", lcl.C7 },
            };

            // The panels stretch with the window (their parts are anchored; BksControl lays out its
            // mask on a resize).
            foreach (Control c in lcl.Dic.Values) c.Dock = DockStyle.Fill;
            lcl.MainOn.Dock = DockStyle.Fill;
            lcl.MainOn.AutoScroll = true;
            lcl.MainPanel.Dock = DockStyle.Fill;
            lcl.MainPanel.Controls.Add(lcl.MainOn);
            lcl.Left.Dock = DockStyle.Fill;
            lcl.LeftPanel.Width = lcl.LC.LeftWidth;
            lcl.LeftPanel.Dock = DockStyle.Left;
            lcl.LeftPanel.Controls.Add(lcl.Left);
            Controls.Add(lcl.MainPanel);
            Controls.Add(lcl.LeftPanel);

            lcl.Left.Paint += (s, e) => unit.Left.Draw(e.Graphics);
            lcl.Left.MouseClick += (s, e) => unit.Left.Click(e.Location);

            unit.Turn.TurnPanel();
            unit.Rel.AllReload();
        }
    }
}

using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Cooperate.OM
{
    /// <summary>
    /// Left menu column: one button per Dic entry, in key order.
    /// </summary>
    class OmLeftUnit : OmUnitParts
    {
        /// <summary>
        /// ボタン配置 (centred in the column, LeftPadH apart)
        /// </summary>
        internal void Layout()
        {
            var lc = lcl.LC;
            // Centres the buttons in the column; e.g. LeftWidth 200 and MenuWidth 160 give x = 20.
            int x = (lc.LeftWidth - lc.MenuWidth) / 2;
            // One rect per Dic entry, so Layout must run again after Dic changes. Button i's top
            // is LeftPadH + i * (MenuHeight + LeftPadH); with pad 10 and height 30 the tops are
            // 10, 50, 90.
            lcl.MenuRects = Enumerable.Range(0, lcl.Dic.Count)
                .Select(i => new Rectangle(x, lc.LeftPadH + i * (lc.MenuHeight + lc.LeftPadH), lc.MenuWidth, lc.MenuHeight))
                .ToArray();
        }

        internal void Draw(Graphics g)
        {
            // keys[i] labels MenuRects[i], so the key order and the rect count must agree.
            var keys = lcl.Dic.Keys.ToList();
            for (int i = 0; i < lcl.MenuRects.Length; i++)
            {
                Rectangle r = lcl.MenuRects[i];
                ControlPaint.DrawButton(g, r, i == lcl.PanelIndex ? ButtonState.Pushed : ButtonState.Normal);
                TextRenderer.DrawText(g, keys[i], lcl.Left.Font, r, SystemColors.ControlText);
            }
        }

        internal void Click(Point p)
        {
            for (int i = 0; i < lcl.MenuRects.Length; i++)
            {
                if (lcl.MenuRects[i].Contains(p))
                {
                    // The first rect holding the point wins, and a click outside every button
                    // changes nothing.
                    lcl.PanelIndex = i;
                    unit.Turn.TurnPanel();
                    return;
                }
            }
        }
    }
}

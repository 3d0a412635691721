/*
 * Places small rectangles inside region and group rectangles that are already laid out. Send
 * regions get a head at their top-left. When HighActive is set and the region is large enough,
 * they also get boxes at the bottom right. Groups get a head at their top-right.
 */
using System;
using System.Linq;
using System.Drawing;

namespace Cooperate.SR
{
    class SendLayoutPnit
    {
        internal void Send(RegionDataS sd, Rectangle region)
        {
            if (sd == null) { throw new Exception(); }

            sd.HeadRect = SendHead(region);
            Check_And_SetUnder(sd, region);
        }

        private Rectangle SendHead(Rectangle region)
        {
            int x = region.X + 5;
            int y = region.Y + 5;
            // The head is inset 5 pixels and is at most 48x22: in a 40x30 region it is 30 wide and
            // 20 high.
            int w = Math.Min(48, region.Width - 10);
            int h = Math.Min(22, region.Height - 10);
            return new Rectangle(x, y, w, h);
        }

        private void Check_And_SetUnder(RegionDataS sd, Rectangle region)
        {
            bool useU = sd.HighActive;

            // Regions narrower than 20 or shorter than 40 pixels get no lower boxes, and all four
            // box rectangles are cleared.
            if (region.Width < 20 || region.Height < 40)
            {
                useU = false;
            }

            if (sd.HeadRect.IsEmpty)
            {
                useU = false;
            }

            if (useU)
            {
                SetUnder(sd, region);
            }
            else
            {
                sd.SdRect = Rectangle.Empty;
                sd.RtRect = Rectangle.Empty;
                sd.RunRect = Rectangle.Empty;
                sd.CofRect = Rectangle.Empty;
            }
        }

        private void SetUnder(RegionDataS sd, Rectangle region)
        {
            int mg = 5;
            // Box width is at most 50, or half the region minus 4 when that is smaller: a 90-wide
            // region gives 41. Boxes are spaced 5 pixels apart, one left of the corner box and one
            // above it.
            int bxW = Math.Min(50, (region.Width / 2) - 4);
            int bxH = 20;
            int right = region.Right - bxW - mg;
            int bot = region.Bottom - mg - bxH;
            int go2 = right - bxW - mg;
            int up1 = bot - bxH - mg;
            int top = region.Top;
            sd.SdRect = new Rectangle(go2, bot, bxW, bxH);
            sd.RtRect = new Rectangle(right, bot, bxW, bxH);
            sd.RunRect = new Rectangle(right, up1, bxW, bxH);
        }
    }
    // Group
    class GroupLayoutPnit
    {
        internal void InnerSet(GroupData gp, Rectangle region)
        {
            gp.HeadRect = GetHead(region);
        }

        private Rectangle GetHead(Rectangle region)
        {
            int w = Math.Min(48, region.Width - 10);
            int h = Math.Min(22, region.Height - 10);
            int x = region.Right - 5 - w;
            int y = region.Y + 5;
            return new Rectangle(x, y, w, h);
        }
    }
}

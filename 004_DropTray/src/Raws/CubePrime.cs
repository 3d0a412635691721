/*
 * Common base of the cube kinds. It draws the cube body with a selection highlight and adds the
 * state-change menu when a click falls inside the cube's frames. When collecting data, it replaces
 * the passed image with the parent bank, run through a per-cube Recipe using the palette info
 * merged along the parent chain.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


using ImageConvert.PalletRuns;

using IceDatas;

namespace DropTray.Raws
{
    //3種あるキューブのの平行大元
    //DualCubeやJoint系を含めて、継承で使われる大元であり、たとえばパレットチェンジなどで使われる
    abstract class CubePrime : RawBar
    {
        public override void ContMenusAdd(ContextMenuStrip cms, Point p, MenuOption mode)
        {
            // Clicks before frame 0 or at or after Len add no menu; with Len 4, p.X from 0 to 3
            // adds it.
            if(p.X<0||this.Len <= p.X)
            {
                return;
            }

            MenuAdd_State(cms);
        }

        public void MenuAdd_State(ContextMenuStrip cms)
        {
            var state = new ToolStripMenuItem("変換");
            MenuRM.StatesChange(state.DropDownItems, this);
            cms.Items.Add(state);
        }

        public override void ContenterSet(PointF draw, Size hole, Size sp, PointF zoom, int frame)
        {
            base.ContenterSet(draw, hole, sp, zoom, frame);
        }

        public override void ContentDraw(Graphics g, Rectangle map, Size sp)
        {
            // Alpha 255 draws the cube fully opaque.
            ContentDraw(g, map, sp, 255);
        }

        public void ContentDraw(Graphics g, Rectangle map, Size sp, byte alpha)
        {
            if (map.IntersectsWith(ContRect))
            {
                CCDraw.CubeDraw(g, ContRect, this, Color.Black, alpha);

                if (Selected)
                {
                    CCDraw.SelectedFill(g, ContRect);
                }
            }
        }

        /// <summary>
        /// Each cube owns one Recipe instance, kept across DataCollect calls.
        /// </summary>
        private readonly DropTray.Images.Recipe Recipe = new DropTray.Images.Recipe();

        public override void DataCollect(int i, int row, List<IceData> Bank, IceImage dummy, CollectMode mode)
        {
            // The incoming image parameter is not used; the bank comes from a JointPrime parent
            // and is null when there is none.
            var nowBank = GetParentBank(null);
            var nowPallar = GetParent_PalletInfo();

            // During output, palette composition is forced on whatever the global setting is.
            var vPC = IceParam.NotPallarelCompo || mode.IsOutPut;
            
            nowBank = Recipe.DataThrough(nowBank, nowPallar, vPC);

            base.DataCollect(i, row, Bank, nowBank, mode);
        }
    }
}

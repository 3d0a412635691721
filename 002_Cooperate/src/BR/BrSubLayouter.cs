/*
 * Positions the parts around the grid: the top line head and the controls across the top, the
 * headers stacked down the left panel, and a preview view with size and delete controls in the
 * under panel. TopSider divides the width into blocks. LayoutTop takes the head rectangle from the
 * first block and hands the rest to SetTopControl. SetTopControl right-aligns the controls but
 * never starts them left of the first block's length.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Cooperate.MyRoot;

namespace Cooperate.BR
{
    internal class BrSubLayouter
    {
        private BrData Data;
        private BrDataLocal DataL;

        #region コンストラクタ
        internal BrSubLayouter(BrData data, BrDataLocal local)
        {
            Data = data;
            DataL = local;
            // Creation order fixes the block indexes SetTopControl reads: block 0 is this hold
            // block, blocks 1 to 3 are the lengths 40, CbPramai width and CbHead width, and the
            // last block holds the three gaps.
            TopSider.CreateHoldBlock(100, new int[] { 10, 90 });
            TopSider.CreateHoldLen(40);
            TopSider.CreateHoldLen(Data.CbPramai.Width);
            TopSider.CreateHoldLen(Data.CbHead.Width);
            TopSider.CreateAirBlocks(new int[] { 20, 15, 45 });
            LeftSider.SetParam(0, 35, 20, 20);
            LeftRower.SetCenterFloat(0.7f);
        }
        #endregion

        private PointsBlockHolder TopSider = new PointsBlockHolder();
        private PointsGenerator LeftSider = new PointsGenerator();
        private PointsBlock LeftRower = new PointsBlock();

        #region Layout
        internal void LayoutTop()
        {
            int w = DataL.Right.Width;
            List<PointsAnswer> blocks = TopSider.GetAnswers(w);

            int x, width;
            int y = 0;
            int h = DataL.TopHeight;

            // Position and width of part 1 of the first block become the top line head.
            blocks[0].Get(1, out x, out width);
            Data.TopLine.Head.Rect = new Rectangle(x, y, width, h);

            int TopRight = blocks[0].Len;//nexの許す幅

            // Controls are 5 less than the top height.
            h -= 5;//Top line margin top
            SetTopControl(blocks, w, h, TopRight);
        }

        private void SetTopControl(List<PointsAnswer> Blocks,
                                    int W, int h,
                                    int TopRight/*nexの許す幅*/
                                    )
        {
            PointsAnswer airHold = Blocks[Blocks.Count - 1];
            int[] hold = new int[]
            {
                airHold.GetW(0),
                airHold.GetW(1),
                airHold.GetW(2)
            };

            PointsAnswer[] sps = new PointsAnswer[]
            { Blocks[1], Blocks[2] ,Blocks[3]};

            int len = 0;
            // len is the sum of the three gaps and the three control widths.
            foreach (int n in hold) { len += n; }//全部
            foreach (var ps in sps) { len += ps.Len; }//全部

            int left = W - len;
            // Example: W 600 and len 260 give left 340; if TopRight is 400, left becomes 400, then
            // 420 after the first gap.
            if (left < TopRight) { left = TopRight; }//nexの許す幅を空ける
            left += hold[0];//sp

            int w;

            w = sps[0].Len;
            Rectangle r1 = new Rectangle(left, 0, w, h);
            Data.RbTes1.Rect = r1;

            left += sps[0].Len + hold[1];
            Rectangle r2 = new Rectangle(left, 0, sps[1].Len, h);
            // Only Left of the two combo controls is set; their Top and size stay as they are.
            Data.CbPramai.Left = left;

            left += sps[1].Len + hold[2];
            Rectangle r3 = new Rectangle(left, 0, sps[2].Len, h);
            Data.CbHead.Left = left;


        }

        internal void LayoutLeft()
        {
            List<RootHeader> hds = Data.HeadsL;

            int many = hds.Count;
            // With no headers nothing is laid out.
            if (many == 0) { return; }
            int w = DataL.Left.Width;
            int h = DataL.Left.Height;//Left Control size
            LensData lns = LeftSider.GetOperateData(h, many);

            if (lns.IsError) { return; }
            int[] block = LeftRower.GetPoints(w);
            // The first two points of the row block give the left edge and the width.
            int x = block[0];
            int width = block[1] - block[0];

            for (int i = 0; i < hds.Count; i++)
            {
                RootHeader rh = hds[i];
                // Header i goes in row i, with the generator's row height.
                int y = lns.Ps[i];
                int hHold = lns.Len;
                rh.Rect = new Rectangle(x, y, width, hHold);
            }
        }

        internal void LayoutUnder()
        {
            int w = DataL.Under.Width;
            int h = DataL.Under.Height;

            #region view
            BrSubView v = DataL.MyView;
            // The view fills the panel height, is 1.25 times as wide as it is tall and sits at the
            // right edge; height 80 gives width 100.
            v.Height = h; v.Width = (int)(h * 1.25f);
            v.Left = w - v.Width;
            #endregion

            int left = 0;
            #region size
            Control con = Data.CbSize;
            con.Left = left;
            // Controls are bottom-aligned, with a 10 pixel gap after the size control.
            con.Top = h - con.Height;
            left += con.Width + 10;
            #endregion

            #region ごみ箱
            con = Data.CbDelete;
            con.Left = left;
            con.Top = h - con.Height;
            #endregion
        }
        #endregion
    }
}

/*
 * A cube that takes its frame count from its parent and keeps its own output settings and palette
 * info. RawBar reads those stored values when it merges data along the parent chain for export and
 * data collection. A nonzero Number is drawn over the cube.
 */
using System.Drawing;
using System.Windows.Forms;

using ImageConvert.PalletRuns;
using IceDatas;
using DropTray.Raws.Joint;
using DropTray.Raws.Joint.Table;
using DropTray.Datas;
using DropTray.Rawser;

namespace DropTray.Raws
{
    //3種あるキューブのうち
    //アウトプット、パレット情報つきのキューブ
    class ChildCube : CubePrime
    {
        protected OutPutData outData;
        protected PalletInfo palletInfo;

        public override string HeadName => "BGCube";

        public override bool IsParentLenUse => true;

        public ChildCube() : base() { }

        public override void ContentDraw(Graphics g, Rectangle map, Size sp)
        {
            base.ContentDraw(g, map, sp);
            
            // Number 0 means no number is shown.
            if (map.IntersectsWith(ContRect))
            {
                if(Number!=0)
                {
                    CCDraw.NumberDraw(g, ContRect, Number, Color.Black);
                }
            }
        }

        public override OutPutData OutData
        {
            get => outData;
            set => outData = value;
        }

        public override PalletInfo ThisPalletInfo
        {
            get => palletInfo;
            set
            {
                // PalletActive becomes false only when both the old and the new info are empty.
                // Replacing a non-empty info with an empty one keeps it true, so
                // GetParent_PalletInfo still applies this cube's info.
                if (palletInfo.IsEmpty && value.IsEmpty)
                {
                    PalletActive = false;
                }
                else
                {
                    PalletActive = true;
                }

                palletInfo = value;
            }
        }
    }
}

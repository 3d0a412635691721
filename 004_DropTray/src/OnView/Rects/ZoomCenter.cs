/*
 * Shows the view centre in the status bar and keeps a chosen centre point fixed on screen while
 * the zoom changes. ZoomoveReady must run first: it records the centre point in unscaled layer
 * coordinates and sets ZoomoveActive. ZoomoveChange then uses that stored point each time the zoom
 * changes. Both read the current operation's ViewCenter and AddPos data from IceForm.Free.
 */
using static DalnoBex.Extend_Cms;
using static DalnoBex.Extend_Once;
using System.Drawing;
using System.Security.AccessControl;
using System.Windows.Forms;

namespace DropTray.OnView.Rects
{
    internal static class ZoomCenter
    {
        internal static void CenterStateShow()
        {
            // A stored Point is shown with Y reversed; anything else shows a not-set message.
            var obj = IceForm.Free.GetOperateData(RawsData.ViewCenter);
            if(obj is Point)
            {
                Point cen = (Point)obj;
                IceForm.State.Text = cen.YReverse().ToString();
            }
            else
            {
                IceForm.State.Text = "Center 未設定";
            }
        }

        internal static bool ZoomoveActive;
        private static Point mCenter;


        /// <summary>
        /// Converts the screen centre into coordinates of the combined position (current plus
        /// AddPos) at zoom 1: (centre - offset) / zoom. Nothing changes unless a centre point and
        /// an operation both exist.
        /// </summary>
        internal static void ZoomoveReady()
        {
            var free = IceForm.Free;
            var center = free.GetOperateData(RawsData.ViewCenter);

            if (!(center is Point) || free.GetOperate(Para.Operate)==null) return;


            Point cen = (Point)center;
            var addData = (IceDatas.Pos)free.GetOperateData(RawsData.AddPos);
            var pos = free.CurrentPos;
            var changed=pos.Plus(addData);

            float X = cen.X;
            float Y = cen.Y;
            float X0 = changed.PointX;
            float Y0 = changed.PointY;
            float viewZoom = changed.PrimeZoom;

            float CenX = (X-X0) / viewZoom;
            float CenY = (Y-Y0) / viewZoom;

            mCenter = new Point((int)CenX, (int)CenY);
            ZoomoveActive = true;
        }

        /// <summary>
        /// Returns false and leaves pos unchanged unless Raw mode, ZoomoveActive, an operation and
        /// a centre point are all present. The new zoom is the old zoom minus difZ. The offset is
        /// then solved so the stored point stays under the centre. For example, centre X 100, addX
        /// 0, addZoom 1, mCenter.X 20 and target zoom 2 give 60, and 60 + 20*2 = 100.
        /// </summary>
        internal static bool ZoomoveChange(ref IceDatas.Pos pos,float difZ)
        {
            var free = IceForm.Free;
            if (!ViewState.IsRawMode) return false;
            if (!ZoomoveActive) return false;
            if (free.GetOperate(Para.Operate) == null) return false;

            var center = free.GetOperateData(RawsData.ViewCenter);
            if (!(center is Point)) return false;
            
            Point cen=(Point)center;
            var addData = (IceDatas.Pos)free.GetOperateData(RawsData.AddPos);
            float addX = addData.PointX;
            float addY = addData.PointY;
            float addZoom = addData.PrimeZoom;
            float targetZoom = pos.PrimeZoom - difZ;
            float X = cen.X;
            float Y = cen.Y;
            float mirX = mCenter.X;
            float mirY = mCenter.Y;

            float fin=(X-addX)/addZoom - mirX * targetZoom;
            float fin1=(Y-addY)/addZoom - mirY*targetZoom;

            pos.PointX = fin;
            pos.PointY = fin1;
            pos.PrimeZoom = targetZoom;
            return true;
        }
    }

}

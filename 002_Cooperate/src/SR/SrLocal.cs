/*
 * Holds the view-side state shared by the managers: the selection, click and menu state, the
 * pointer, the toolbar button objects, and the WinForms controls that make up the window.
 * Selecter, SelectRegion and SelectPoint only pass through to Slct, so writing to either name
 * changes the same SelecterData.
 */
using Cooperate.MyRoot;
using DalnoBex;
using GeneralR;
using System.Drawing;
using forms=System.Windows.Forms;

namespace Cooperate.SR
{
    internal class SrLocal
    {
        internal int DefaultFrame = 5;

        internal Rectangle Selecter
        {
            get { return Slct.Selecter; }
            set { Slct.Selecter = value; }
        }
        internal RegionData SelectRegion
        {
            get { return Slct.RegionS; }
            set { Slct.RegionS = value; }
        }
        internal Point SelectPoint
        {
            get { return Slct.PointS; }
            set { Slct.PointS = value; }
        }
        internal ViewPointData VP;

        internal SelecterData Slct = new SelecterData();
        internal Point DropPoint = Point.Empty;

        /// <summary>
        /// Stores the address of the last right press; Point.Empty means none is pending, and the
        /// menu callback set up on mouse-up resets it to Point.Empty.
        /// </summary>
        internal Point CheckPoint = Point.Empty;
        /// <summary>
        /// Set by CommonClickUnit.Down_Check, and only when the right press falls on a head part;
        /// it is true when the press lands in the lower third of that cell.
        /// </summary>
        internal bool CheckPtUnder;
        internal bool CheckPtLeft;

        /// <summary>
        /// Cleared back to ClickMode.None on mouse-up, either by the cancel branch or by the menu
        /// callback.
        /// </summary>
        internal ClickMode Mode = ClickMode.None;
        internal MenuReadyData Meady = new MenuReadyData();

        internal SrPointer Pointer = new SrPointer();

        internal PushRectSR        BtCSend      =new PushRectSR("Send");
        internal PushRectSR        BtCGroup     =new PushRectSR("Group");
        internal SwitchRectSR      BtTurn =new SwitchRectSR("Turn",false);
        internal SwitchRectSR      BtRect       =new SwitchRectSR("Rect",false);
        internal SwitchRectSR      BtView       =new SwitchRectSR("View",false);
        internal SwitchPrevSR      BtPrev       =new SwitchPrevSR();
        internal SwitchArrowSR     BtRight      =new SwitchArrowSR();
        internal PushRectSR        BtOutput    =new PushRectSR("Output");
        internal PushRectSR        BtSave    =new PushRectSR("Save");
        internal SwitchRectC      BtTest       =new SwitchRectC("test", true);
        internal PushRectSR        BtDummy =new PushRectSR("Dummy");
        internal PushRectSR        BtMenu      =new PushRectSR("Menu");
        internal RootSubViewPanel SubView=new SrSubView();
        internal SizeTexter Sizer=new SizeTexter();
        internal SrTextLabel StateLL = new SrTextLabel();

        /// <summary>
        /// SrMainClickManeger attaches its mouse handlers to Main, and SrCore makes Main repaint
        /// itself on every resize.
        /// </summary>
        internal forms.UserControl Main=new MyEmptyControl();
        internal forms.UserControl Under=new MyEmptyControl();
        internal forms.Panel MainOn=new forms.Panel();
        internal forms.Panel MainNrm=new forms.Panel();
        internal forms.Panel MainRvs=new forms.Panel();
        internal forms.Panel MainPanel=new forms.Panel();
        internal forms.Panel UnderPanel=new forms.Panel();
        internal forms.Panel RightPanel = new forms.Panel();


    }
}

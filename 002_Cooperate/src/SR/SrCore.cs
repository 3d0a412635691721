/*
 * Builds the send-return editor's object graph and its first view. Prepare first creates every
 * manager, each given the same SrData (the model), SrLocal (view state and controls) and SrUnit
 * (the registry of managers), and then lays out the controls on the given parent. Managers are
 * constructed in the order listed, so one that reads another from SrUnit in its constructor only
 * sees managers created before it. For example, SrMainClickManeger copies SrUnit.Rel when it is
 * built, which is why Rel is created first. Layout then reloads sizes and the floor view, and
 * loads a sample file when no drop start is detected.
 */
using System;
using DalnoBex;
using Cooperate.MyRoot;
using System.Windows.Forms;

using draw = System.Drawing;

namespace Cooperate.SR
{
    internal class SrCore
    {


        SrData SrData = new SrData();
        SrLocal SrLocal = new SrLocal();
        internal SrUnit SrUnit = new SrUnit();

        internal void Prepare(Control prnt)
        {
            // Data must come first, because LayOut_Initialize uses Lay, Rel, FL, GnL and SV, and
            // all of these are assigned in Data_Initialize.
            Data_Initialize();
            LayOut_Initialize(prnt);

        }

        void Data_Initialize()
        {
            
            SrUnit.Rel = new SrReloadUnit(SrData, SrLocal, SrUnit);
            SrUnit.Dat = new SrDataManegeUnit(SrData, SrLocal, SrUnit);

            SrUnit.Prm = new SrParamManeger(SrData, SrLocal, SrUnit);
            SrUnit.GnL = new SrGeneralManeger(SrData,SrLocal,SrUnit);
            SrUnit.Lay=new SrLayoutManeger(SrData, SrLocal, SrUnit);

            SrUnit.Pnt = new SrPaintManeger(SrData, SrLocal, SrUnit);
            SrUnit.CK = new SrMainClickManeger(SrData, SrLocal, SrUnit);
            SrUnit.Drager = new SrDragAcceptUnit(SrData, SrLocal, SrUnit);

            SrUnit.FL = new SrFloorManeger(SrData, SrLocal, SrUnit);
            SrUnit.CB = new SrCubeManeger(SrData, SrLocal, SrUnit);
            SrUnit.SD = new SendReturnManeger(SrData, SrLocal, SrUnit);
            SrUnit.GP = new GroupManeger(SrData, SrLocal, SrUnit);
            SrUnit.SV = new SrSaveLoadManeger(SrData, SrLocal, SrUnit);
            SrUnit.MN=new SrMenuManeger(SrData, SrLocal, SrUnit);
            SrUnit.MNB = new BtMenuManeger(SrData, SrLocal, SrUnit);
            SrUnit.FT = new SrFiltManeger(SrData, SrLocal, SrUnit);
            SrUnit.Key = new SrKeyUnit(SrData, SrLocal, SrUnit);
            SrUnit.Frm = new SrFrameManeger(SrData, SrLocal, SrUnit);
            SrUnit.Tester = new SrTestUnit(SrData, SrLocal, SrUnit);
            SrUnit.TN = new SrPanelTurnUnit(SrData, SrLocal, SrUnit);
        }

        void LayOut_Initialize(Control prnt)
        {
            //レイアウトマネージャの本体設定
            SrLocal.SubView.SetData(SrUnit);

            SrUnit.Lay.PrepareLayout(prnt);
            SrLocal.Main.SizeChanged += new EventHandler((s,e) => 
            {
                ((Control)s).Invalidate();
            });
            
            SrUnit.Rel.Sub.SizeReload();
            SrUnit.FL.Base.ReloadView();

            // When CheckDropStart returns false, the path from CoopTest.SampleSrPath is loaded
            // through the same Load_FromDrop route that a dropped file takes.
            if (!SrUnit.GnL.Start.CheckDropStart())
            {
                string LoadPath = CoopTest.SampleSrPath();
                SrUnit.SV.Load_FromDrop(LoadPath);
            }
        }

        void ColorTest()
        {
            var mp = SrLocal.MainPanel;
            var ms = SrLocal.Main;
            ms.BackColor = System.Drawing.SystemColors.Control;
            ms.BackColor = System.Drawing.Color.FromArgb(190, System.Drawing.SystemColors.Control);
            mp.BackColor = System.Drawing.Color.Orange;
        }

    }


}

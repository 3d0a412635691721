/*
 * Connects the buttons and the sizer held in SrLocal to the actions of other units, so a press
 * only forwards to the unit that does the work. All wiring happens once in the constructor,
 * through lambdas that are never detached.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DalnoBex;
using GeneralR;


namespace Cooperate.SR
{
    //ボタンが押された時の処理
    class SrBtClickUnit
    {
        SrData data;
        SrLocal lcl;
        SrUnit unit;

        SrReloadUnit rel;

        internal SrBtClickUnit(SrData dt, SrLocal local, SrUnit un)
        {
            data = dt;
            lcl = local;
            unit = un;
            // unit.Rel is read here, so it must already exist when this object is built.
            rel = unit.Rel;

            EventSet1();
            EventSet2();
        }


        private void EventSet2()
        {
            lcl.BtSave.LeftMouse += (s, e) =>
            {
                unit.SV.Save_FromButton();
            };
            // On save and output, the left button acts at once and the right button opens a menu
            // of choices.
            lcl.BtSave.RightMouse += (s, e) =>
            {
                unit.MNB.Cmn.SaveMenu();
            };

            lcl.BtOutput.LeftMouse += (s, e) =>
            {
                unit.SD.Out.SendOut();
            };
            lcl.BtOutput.RightMouse += (s, e) =>
            {
                unit.MNB.Cmn.OutPutMenu();
            };

            lcl.BtTurn.LeftMouse += (s, e) =>
            {
                unit.TN.TestPanelTurn();
            };
            lcl.BtRect.LeftMouse += (s, e) =>
            {
                unit.CK.RG.SwitchOn();
            };
        }

        private void EventSet1()
        {
            lcl.BtCSend.LeftMouse += (s, e) =>
            {
                unit.SD.List.CreateNewSend();
            };
            lcl.BtCGroup.LeftMouse += (s, e) =>
            {
                unit.GP.List.CreateNewGroup();
            };
            lcl.BtView.LeftMouse += (s, e) =>
            {
                unit.GnL.Cmn.AnotherViewSwitch();
            };
            // LRMouse fires the main menu for either mouse button.
            lcl.BtMenu.LRMouse += (s, e) =>
            {
                unit.MNB.Main.MainMenu();
            };
            lcl.BtPrev.LeftMouse += (s, e) =>
            {
                unit.Frm.Prev.PreviewSwich();
            };

            lcl.BtRight.LeftMouse += (s, e) =>
            {
                unit.Lay.Right.PushRightButton();
            };

            // A double-click on the sizer text changes the size, rather than a button press.
            lcl.Sizer.DoubleClick += (s, e) =>
            {
                unit.GnL.Cmn.SizeChange();
            };


            lcl.BtDummy.LRMouse += (s, e) =>
            {
                rel.State("ダミー押された");
            };
        }

        private void BtTest_Click(object sender, EventArgs e)
        {
        }

    }
}

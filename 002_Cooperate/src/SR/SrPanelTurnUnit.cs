/*
 * Switches the main panel between a normal view and a reversed view by replacing its only child
 * with lcl.MainNrm or lcl.MainRvs. Each switch records the choice in unit.Prm.PanelTurn and
 * updates the turn button. The reversed panel can first be loaded with a control. SendTurn does
 * this with the send configuration control from TurnFactory, whose callback returns to the normal
 * view.
 */
using System;
using System.Windows.Forms;

namespace Cooperate.SR
{
    internal class SrPanelTurnUnit
    {
        SrData data ;
        SrLocal lcl ;
        SrUnit unit ;
        SrReloadUnit rel ;
        internal SrPanelTurnUnit(SrData dt, SrLocal local, SrUnit uni)
        {
            data=dt;
            lcl=local;
            unit=uni;
            rel=unit.Rel;
            Fact.DataSet(data, lcl, unit);
        }

        /// <summary>
        /// 既存の物を呼び込む
        /// </summary>
        internal void TurnReverse()
        {
            // Null keeps whatever control MainRvs already holds.
            TurnReverse(null);
        }
        /// <summary>
        /// コントロールを入れ込んで表示
        /// </summary>
        /// <param name="set"></param>
        internal void TurnReverse(Control set)
        {
            Panel p = lcl.MainRvs;
            if (set != null)
            {
                p.Controls.Clear();
                p.Controls.Add(set);
            }
            Panel pnl = lcl.MainPanel;
            pnl.Controls.Clear();
            pnl.Controls.Add(p);
            pnl.Invalidate();
            unit.Prm.PanelTurn = true;
            unit.Rel.Sub.ChangeBtTurn();
        }
        internal void TurnNormal()
        {
            Panel n = lcl.MainNrm;
            Panel pnl = lcl.MainPanel;
            pnl.Controls.Clear();
            pnl.Controls.Add(n);
            pnl.Invalidate();
            unit.Prm.PanelTurn = false;
            unit.Rel.Sub.ChangeBtTurn();
        }
        internal void OutSendTurn()
        {
        }
        internal void SendTurn(SendOptionData target)
        {
            SendConfigCtrl sd = Fact.GetSend();
            // TargetReserve throws on a null target, so in that case the panel is not turned.
            sd.TargetReserve(target);
            TurnReverse(sd);
        }
        internal void TestPanelTurn()
        {
            if (lcl.BtTurn.PushChange())
            {
                TurnReverse();return;
            }
            TurnNormal();
        }
        /// <summary>
        /// ファクトリは担当クラス一つにつき一つ作る
        /// </summary>
        private TurnFactory Fact = new TurnFactory();
    }
    internal class TurnFactory:SrUnderUnit
    {
        private SendConfigCtrl send = null;
        /// <summary>
        /// The send control is created once and reused, but it is refreshed on every request so it
        /// shows the current option list; GetTest instead makes a new control on each call.
        /// </summary>
        internal SendConfigCtrl GetSend()
        {
            if(send == null) 
            {
                send = new SendConfigCtrl(data, lcl, unit);
                SetCallBack(send);
            }
            send.MyRefresh();
            return send;
        }
        internal TurnControlPrime GetTest()
        {
            TurnControlPrime res = new TurnControlPrime();
            SetCallBack(res);
            return res;
        }
        private void SetCallBack(TurnControlPrime ctrl)
        {
            // Every control made by the factory gets a callback that switches back to the normal
            // view through unit.TN.
            Action bk = () => { unit.TN.TurnNormal(); return; };
            ctrl.SetCallBack(bk);
        }

    }

    
}

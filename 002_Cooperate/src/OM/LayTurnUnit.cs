/*
 * Swaps the control shown in the main panel for the one chosen by PanelIndex. The index picks the
 * nth key of lcl.Dic in its enumeration order, and both methods act only when IndexContains
 * accepts that index. For any other index, TurnPanel does nothing, while GetCurrentPanel throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Cooperate.OM
{
    /// <summary>
    /// ユーザーコントールの切り替え
    /// </summary>
    class LayTurnUnit : OmUnitParts
    { 
        /// <summary>
        /// f中心左タブコントロール挿げ替え
        /// </summary>
        internal void TurnPanel()
        {
            //枠内挿げ替え
            int pindex = lcl.PanelIndex;
            List<string> lis = lcl.Dic.Keys.ToList();//作成リスト
            if (DalnoBex.Extend_Once.IndexContains(lis, pindex))
            {
                //キー名
                string key = lis[pindex];
                //挿げ替え
                Control p = lcl.Dic[key];
                TurnPanel_Core(p);
            }
        }
        private void TurnPanel_Core(Control c)
        {
            //ターン
            Panel main = lcl.MainOn;
            // Clearing first leaves exactly one control in the panel; Clear removes the old
            // control without disposing it.
            main.Controls.Clear();
            main.Controls.Add(c);
            //再描画
            lcl.Left.Invalidate();
            c.Invalidate();
        }
        internal Control GetCurrentPanel()
        {
            int pindex = lcl.PanelIndex;
            List<string> lis = lcl.Dic.Keys.ToList();//作成リスト
            if (DalnoBex.Extend_Once.IndexContains(lis, pindex))
            {
                string key = lis[pindex];
                return lcl.Dic[key];
            }
            throw new Exception();
        }
    }

}

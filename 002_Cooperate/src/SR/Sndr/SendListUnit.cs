/*
 * Manages the send list. CreateNewSend copies the current selection into a new RegionDataS marked
 * HighActive and appends it to data.SendList, then resets the selection and reloads the region
 * view. An empty selection only posts a status message. The DeleteSend overloads remove an entry
 * from data.Sends or data.SendList and post an error status when it is not found.
 */
using System;
using System.Collections.Generic;

namespace Cooperate.SR.Sndr
{
    /// <summary>
    /// select情報のSendリストを操作をする
    /// </summary>
    class SendListUnit : SrUnderUnit
    {

        /// <summary>
        /// ※ここではリスト追加だけをする
        /// </summary>
        internal void CreateNewSend()
        {
            var region = lcl.SelectRegion;
            if (region.IsEmpty)
            {
                unit.Rel.State("選択領域がありません");
                return;
            }

            Create_Step2(region);
            // Reset runs only after Create_Step2 has read the region into the new entry.
            lcl.SelectRegion.Reset();
            unit.Rel.MainReload_Region();
        }

        private void Create_Step2(RegionData rg)
        {
            var result = new RegionDataS();
            result.DataCopy(rg);
            result.HighActive = true;

            data.SendList.Add(result);
        }

        private void Create_Core(RegionData rg)
        {
            var result = new SendNewData();
            result.Region.DataCopy(rg);
            result.HighActive = true;

            data.Sends.Add(result);
        }

        internal void DeleteSend(SendNewData rgs)
        {
            var list = data.Sends;
            if (list.Contains(rgs))
            {
                list.Remove(rgs);
            }
            else
            {
                unit.Rel.State("エラー:Send削除");
            }
        }

        internal void DeleteSend(RegionData rg)
        {
            // Only RegionDataS objects can be in SendList; any other RegionData, or one not found
            // in the list, falls through to the error status.
            var convert = rg as RegionDataS;
            if (convert != null)
            {
                var list = data.SendList;
                if (list.Contains(convert))
                {
                    list.Remove(convert);
                    return;
                }
            }
            unit.Rel.State("エラー:Send削除");
        }
    }
}

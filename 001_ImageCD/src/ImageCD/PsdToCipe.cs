/*
 * Rebuilds a CipeBankPS tree from a flat PSD layer list, and Psd_O_Cipe runs the Prepare,
 * Operation, GetResult sequence in one call. GetCipeDataList and GetSet share one index passed by
 * ref. An IsUnder layer opens a nested bank, an IsTop layer closes it and supplies its name and
 * flags, and every other layer becomes a CipeByte. Progress is counted over the layers that are
 * not IsSet.
 */
using ImageCD;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DalnoBex;
using PsdConvert;

namespace ImageCD {
    public static class Psd_O_Cipe {
        public static CipeBankPS Convert(PsdData psd) {
            var p = new PsdToCipeRoad();
            p.Prepare(psd);
            p.Operation();
            return p.GetResult();
        }
        
    }

    public class PsdToCipeRoad {
        PsdData psd;
        CipeBankPS result;
        
        public void Prepare(PsdData p) {
            psd = p;
        }
        public void Operation() {

            if (psd == null) { throw new Exception(); }

            int count = 0;
            var layers = psd.Layers;
            // This is a deferred query; Count() enumerates it once to get the progress total.
            var list = layers.Where(ly => !ly.IsSet);

            //ProgressBar
            Lab.Start(list.Count());
            //conv

            var datas = GetCipeDataList(layers, ref count);
            var bank = new CipeBankPS();
            bank.Datas = datas;
            // ProjectSize takes the PSD's Size, which is later used as the canvas when writing
            // back.
            bank.ProjectSize = psd.Size;
            result = bank;

            Lab.End();
        }

        private List<CipeData> GetCipeDataList(List<LayerData> layers, ref int index) {
            var list = new List<CipeData>();
            while (true) {

                #region ループ抜け
                if (!layers.IndexContains(index)) {
                    break;
                }
                var ly = layers[index];
                // An IsTop layer ends the current level without being consumed; the caller's
                // index++ then steps past it.
                if (ly.IsTop) {
                    break;
                }
                #endregion

                //set
                if (ly.IsUnder) {
                    CipeBank set = GetSet(layers, ref index);
                    list.Add(set);
                }
                else {
                    list.Add(ChangeOneLayer(ly));
                }

                index++;
            }

            return list;
        }
        private CipeBank GetSet(List<LayerData> layers, ref int index) {
            // Skips the IsUnder marker before reading the children.
            index += 1;
            var set = GetCipeDataList(layers, ref index);
            var bank = new CipeBank { Datas = set, };

            // After the recursion, index points at the closing IsTop layer, whose name, flags and
            // open state become the bank's. Without such a layer, the bank keeps its default
            // values.
            if (layers.IndexContains(index)) {
                var ly = layers[index];
                bank.Name = ly.Name;
                bank.Flag.SetParams(ly.Opacity, ly.Visible, ly.Clipping, ly.SetOpen);
            }

            return bank;
        }
        private CipeByte ChangeOneLayer(LayerData ly) {
            Lab.Next();
            var bt = new CipeByte() { Name = ly.Name, };
            bt.Flag.SetParams(ly.Opacity, ly.Visible,ly.Clipping);
            
            bt.Data = ly.FullData;
            bt.Size = ly.Size;
            bt.Point = ly.CenterPoint;
            return bt;
        }


        public CipeBankPS GetResult() {
            return result;
        }

        private ProcessDevider Lab = new ProcessDevider();
        public void SetProcess(Control c,ProcessData d) {
            Lab.Set(c, d);
        }
    }
}

/*
 * Turns a CipeBank tree into PSD layer records, either in one static call or through CipeToPsdRoad
 * with progress reporting. The tree is written as a flat list in which each bank becomes an
 * IsUnder marker, then its children in order, then an IsTop layer carrying the bank's name, flags
 * and open state; PsdToCipeRoad reads the same bracketing back. Leaf positions are converted from
 * centre-based points to top-left offsets on the project canvas. CipeToPsdRoad must be called with
 * Prepare, then Operation, then GetResult.
 */
using ImageCD;
using System;
using System.Collections.Generic;
using System.Drawing;
using GeneralR;
using DalnoBex;
using PsdConvert;

//PSDに出力する

namespace ImageCD {

    public static class Cipe_O_Psd {
        public static void FileWrite(CipeBankPS bank,string path) {
            // Uses the bank's own ProjectSize as the canvas size.
            FileWrite(bank, bank.ProjectSize, path);
        }
        public static void FileWrite(CipeBank bank,Size size,string path) {
            PsdFileCreate.FileWrite(Convert(bank, size), path);
        }


        public static PsdData Convert(CipeBank bank, Size size) {
            var psd = new PsdData(new PsdHeader(size));

            foreach (var item in bank.Datas) {
                SetAssign(psd, item);
            }
            return psd;
        }
        private static void SetAssign(PsdData psd, CipeData cp) {
            // Tests for a bank before a byte layer, since CipeBank is also a CipeByte; any other
            // CipeData throws.
            if (cp as CipeBank is CipeBank set) {
                SetLayer_Set(psd, set);
                return;
            }
            if (cp as CipeByte is CipeByte one) {
                SetLayer_One(psd, one);
                return;
            }

            throw new Exception();
        }
        private static void SetLayer_One(PsdData psd, CipeByte cp) {
            var ly = new LayerData();

            LySet_Info(ly, cp);
            LySet_Data(ly, cp, psd.Size);
            
            psd.Layers.Add(ly);
        }
        private static void SetLayer_Set(PsdData psd, CipeBank cp) {
            // The under marker comes before the children and the top layer follows them, so the
            // children sit between the two in Layers.
            var start = Get_Under();
            psd.Layers.Add(start);

            foreach (var item in cp.Datas) {
                SetAssign(psd, item);
            }
            var last = Get_Top(cp);
            psd.Layers.Add(last);
        }

        private static void LySet_Info(LayerData ly, CipeData data) {
            ly.Name = data.Name;
            // Name, opacity, clipping and the GetCovr and GetUnvs flags are copied from the
            // layer's CipeFlag.
            ly.Opacity = data.Flag.GetOpac();
            ly.Clipping = data.Flag.GetClip();
            bool v = data.Flag.GetCovr();
            bool u = data.Flag.GetUnvs();
            ly.SetFlag(v, u);
        }
        private static void LySet_Data(LayerData ly, CipeByte data, Size canvas) {
            //--入力データ
            ly.X = (canvas.Width / 2) - (data.Size.Width / 2) + data.Point.X;
            // Example: a canvas 100 wide and a layer 20 wide centred at X 5 give X = 50 - 10 + 5 =
            // 45.
            ly.Y = (canvas.Height / 2) - (data.Size.Height / 2) + data.Point.Y;
            ly.W = data.Size.Width;
            ly.H = data.Size.Height;
            ly.SetChannels(data.Data);
        }

        private static LayerData Get_Under() {
            var ly = new LayerData {
                IsUnder = true,
            };
            // The marker is given both flags as false; no name or pixel data is set on it.
            ly.SetFlag(false, false);
            return ly;
        }
        private static LayerData Get_Top(CipeBank data) {
            // The top layer holds the bank's open state as well as its name and flags.
            var ly = new LayerData {
                IsTop = true,
                SetOpen = data.Flag.GetSetOpen(),
            };
            LySet_Info(ly, data);
            return ly;
        }
    }

    public class CipeToPsdRoad {
        /// <summary>
        /// prime is the source set by Prepare; myResult stays null until Operation completes.
        /// </summary>
        CipeBankPS prime;
        PsdData myResult;
        //process
        internal ProcessDevider PP = new ProcessDevider();

        public void Prepare(CipeBankPS p) {
            prime = p;
        }
        public void Operation() {

            if (prime == null) { throw new Exception(); }
            // Progress starts with the number of leaf layers, which matches the one PP.Next call
            // each leaf gets in ChangeLayer.
            PP.Start(GetCount());
            var list = GetLayers(prime);
            ThisSet(list);

            PP.End();
        }

        private void ThisSet(List<LayerData> list) {

            // Unlike the static converter, this always uses the source's ProjectSize as the
            // canvas.
            var psd = new PsdData(new PsdHeader(prime.ProjectSize));
            psd.Layers.AddRange(list);

            myResult = psd;
        }

        private List<LayerData> GetLayers(CipeBank bank) {
            //フォルダ＆フラグ情報引継ぎ用
            //レイヤー情報

            var list = new List<LayerData>();

            foreach (var item in bank.Datas) {

                //セットの場合
                if (item as CipeBank is CipeBank set) {
                    // A bank is expanded into its marker, its children and its top layer, and the
                    // loop moves on.
                    list.AddRange(ChangeFolder(set));
                    continue;
                }

                //単体の場合
                if (item as CipeByte is CipeByte one) {
                    list.Add(ChangeLayer(one));
                    continue;
                }

                // An entry that is neither a bank nor a byte layer aborts the conversion.
                throw new Exception();
            }

            return list;
        }
        private LayerData ChangeLayer(CipeByte data) {
            PP.Next();
            var ly = new LayerData();
            LySet_Info(ly, data);
            LySet_Data(ly, data, prime.ProjectSize);
            return ly;
        }
        private List<LayerData> ChangeFolder(CipeBank bank) {
            var list = new List<LayerData>();
            var u = Get_Under();
            // The top layer is built before recursing but added after the children, which keeps
            // the under, children, top order.
            var t = Get_Top(bank);
            list.Add(u);
            list.AddRange(GetLayers(bank));
            list.Add(t);
            return list;
        }
        private static void LySet_Info(LayerData ly, CipeData data) {
            ly.Name = data.Name;
            ly.Opacity = data.Flag.GetOpac();
            ly.Clipping = data.Flag.GetClip();
            bool v = data.Flag.GetCovr();
            bool u = data.Flag.GetUnvs();
            ly.SetFlag(v, u);
        }
        private static void LySet_Data(LayerData ly, CipeByte data, Size canvas) {
            //--入力データ
            ly.X = (canvas.Width / 2) - (data.Size.Width / 2) + data.Point.X;
            ly.Y = (canvas.Height / 2) - (data.Size.Height / 2) + data.Point.Y;
            ly.W = data.Size.Width;
            ly.H = data.Size.Height;
            ly.SetChannels(data.Data);
        }

        private static LayerData Get_Under() {
            var ly = new LayerData {
                IsUnder = true,
            };
            ly.SetFlag(false, false);
            return ly;
        }
        private static LayerData Get_Top(CipeBank data) {
            var ly = new LayerData {
                IsTop = true,
                SetOpen = data.Flag.GetSetOpen(),
            };
            LySet_Info(ly, data);
            return ly;
        }


        private int GetCount() {
            // Counts by walking the whole tree a second time, so it throws on the same inputs
            // GetLayers would.
            return ToByteList(prime).Count;
        }
        /// <summary>
        /// Like GetLayers it checks CipeBank first, so a nested bank counts its layers.
        /// </summary>
        private List<CipeByte> ToByteList(CipeBank bank) {
            var list = new List<CipeByte>();

            foreach (var item in bank.Datas) {
                if (item as CipeBank is CipeBank set) {
                    list.AddRange(ToByteList(set));
                    continue;
                }
                if (item as CipeByte is CipeByte one) {
                    list.Add(one);
                    continue;
                }
                throw new Exception();
            }
            return list;
        }



        /// <summary>
        /// Returns null if Operation has not run or has thrown.
        /// </summary>
        public PsdData GetResult() {
            return myResult;
        }
    }
}

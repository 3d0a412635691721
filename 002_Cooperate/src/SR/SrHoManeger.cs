/*
 * Gathers the operations that act on the main map. SrGeneralManeger creates four sub-units and
 * gives each the same data, local state and unit through DataSet. The sub-units cover view
 * switching, resizing and default-frame dialogs, rebuilding the map through a LoadOverRider, and
 * handling dropped files by extension. A dropped .psd runs a pipeline: load the file, convert its
 * layers into a bank, omit excluded layers, build cubes and a floor with FloorCubeCreater2, then
 * rebuild the map with MainResetUnit.
 */
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System;

using DalnoBex;

namespace Cooperate.SR
{
    // HOUSEの大方処理に向かわせるための機能群
    class SrGeneralManeger
    {
        SrData data;
        SrLocal lcl;
        SrUnit unit;
        internal SrCommonUnit Cmn = new SrCommonUnit();
        internal MainResetUnit Reset = new MainResetUnit();
        internal DropStartUnit Start = new DropStartUnit();
        internal DropAcceptUnit Inn = new DropAcceptUnit();
        internal SrGeneralManeger (SrData dt,SrLocal local, SrUnit uni)
        {

            data = dt;
            lcl = local;
            unit = uni;

            // Each unit receives the same three objects, so all of them read and change the same
            // map state.
            Cmn.DataSet (data, lcl,unit);
            Reset.DataSet(data, lcl, unit);
            Start.DataSet(data, lcl, unit);
            Inn.DataSet(data, lcl, unit);
        }
    }
    // 大まかに
    // メインに渡す処理が含まれる
    class SrCommonUnit : SrUnderUnit
    {
        // 一時的にescape除外のviewにする
        internal void AnotherViewSwitch()
        {
            SwitchRectSR isw =lcl.BtView;
            // The result of toggling the button view is stored in AnotherPic before the main view
            // is redrawn.
            unit.Prm.AnotherPic = isw.PushChange();
            unit.Rel.ReMain();
        }


        // サイズ変更
        internal void SizeChange()
        {
            SizeChagner sc = new SizeChagner(data.MySize);
            MockForm mo = new MockForm(sc);
            if (mo.ShowDialog() == DialogResult.OK)
            {
                Size s = sc.GetSize();
                // If Extend_None.IsNothing reports the entered size, the size and view stay as
                // they were.
                if (Extend_None.IsNothing(s)) { return; }
                data.MySize = s;
                unit.Rel.Sub.SizeReload();
                unit.Rel.ReView();
            }
        }


        // デフォルの表示フレーム変更
        internal void DefaulotFrameChange()
        {
            NameInputterNumVer ni = new NameInputterNumVer();
            MockForm mo = new MockForm(ni);
            if (mo.ShowDialog() == DialogResult.OK)
            {
                int i = ni.GetNum();
                // Values below 1 are ignored, so this path only ever stores 1 or more.
                if (i<1) { return; }
                lcl.DefaultFrame = i;
                unit.Rel.State($"設定値:{i}");
            }
        }

    }


    // マップ行為はeditor側含め唯一ここだけで行わせる
    // メインを完全にリセットする
    // メインには作るだけ作ってあわせる
    class MainResetUnit:SrUnderUnit
    {
        // 素材からマップを作る
        internal bool FromBank(List<SrCube> cs , byte[] flr, Size size)
        {
            // Wraps raw cubes, floor and size in a LoadOverRider so that building from a bank and
            // loading a save both go through FromLoad.
            Svldr.LoadOverRider over = new Svldr.LoadOverRider();
            over.SetCubes(cs);
            over.SetFloor(flr);
            over.SetProjectSize(size);
            return FromLoad(over);
        }

        // セーブオーバーライダーからマップを作る
        internal bool FromLoad (Svldr.LoadOverRider over)
        {
            // On error, false is returned before OverRideOperation, so data and lcl are not
            // touched.
            if (over.IsError()) { return false; }
            over.OverRideOperation(data, lcl);
            return true;
        }
    }

    // 開始時にドロップした場合の行為
    class DropStartUnit:SrUnderUnit
    {
        internal bool CheckDropStart ()
        {
            // Acts only when CpStartHolder.IsSrStart is set and MyDropStart.TryGetOneFile returns
            // a path; otherwise the result is false.
            if (CpStartHolder.IsSrStart)
            {
                string path = MyDropStart.TryGetOneFile();
                if (path != null)
                {
                    return DropFileRun(path);
                }
            }
            return false;
        }
        internal bool DropFileRun (string path)
        {
            // The extension is lowercased first, so ".PSD" also matches. Any extension other than
            // .tsd or .psd returns false.
            string ext = System.IO.Path.GetExtension(path).ToLowerInvariant();
            if (ext == ".tsd")
            {
                unit.SV.Load_FromDrop(path);
                return true;
            }
            else if(ext == ".psd")
            {
                unit.GnL.Inn.NewMapOnPsd(path);
                return true;
            }
            else { return false; }
        }
    }
    // 操作が走ったときにドロップを受け付ける場合の行為
    class DropAcceptUnit:SrUnderUnit
    {
        internal void NewMapOnPsd (string path)
        {
            if (!File.Exists(path)) { return; }
            NewMapCreationStreet sv = new NewMapCreationStreet();
            sv.DataSet(data, lcl, unit);
            sv.Prepare(path);
            sv.Operation();
        }
    }

    // psdファイルを読み取ってビットマップに変換してQP式マップを作る工程の集まり
    // 今回はビットマップを作る行為は含めない
    class NewMapCreationStreet :SrUnderUnit
    {
        string path;
        internal void Prepare (string p)
        {
            path = p;
        }
        internal void Operation ()
        {
            // Prepare must be called first with a .psd path; a null path or another extension
            // throws, while a missing file only posts a status message.
            if (path == null) { throw new Exception(); }
            if (System.IO.Path.GetExtension(path).ToLowerInvariant() != ".psd") { throw new Exception(); }
            if (!File.Exists(path)) { unit.Rel.State("ファイルが見つかりません"); return; }
            Operation2();
        }

        private void Operation2 ()
        {
            unit.Rel.State("psdファイル読込━━");
            PsdConvert.PsdData psd = PsdConvert.PsdTryLoader.Start(path);
            // Each stage posts a status message and stops with an error message if its result is
            // null.
            if (psd == null) { unit.Rel.State("エラー:psd読み込み"); return; }

            unit.Rel.State("レイヤーデータ変換━━");
            ImageCD.PsdToCipeRoad road = new ImageCD.PsdToCipeRoad();
            road.Prepare(psd);
            road.Operation();

            ImageCD.CipeBankPS bank = road.GetResult();
            if (bank == null) { unit.Rel.State("エラー:レイヤー変換"); return; }

            // クリッピング除外の段階だな
            unit.Rel.State("除外レイヤー削除━━");
            // Exclusion and clipping are applied to the bank before it is handed to the map
            // builder.
            ImageCD.CipeVanish.OmitAndClip(bank);
            Operation_Last(bank);
        }

        private void Operation_Last (ImageCD.CipeBankPS bank)
        {
            unit.Rel.State("マップ作成━━");
            FloorCubeCreater2 creater = new FloorCubeCreater2(bank, unit);
            creater.Operation();
            byte[] fl;List<SrCube> cs ;
            creater.GetData(out fl, out cs);
            // LoadPsdFile is recorded and the full refresh runs only when the rebuild succeeds.
            if (unit.GnL.Reset.FromBank(cs, fl, bank.ProjectSize))
            {
                data.LoadPsdFile = path;
                unit.Rel.MainReload_AllRefresh();
                unit.Rel.State("完了　読み込みファイル:" + path);
                return;
            }
            else
            {
                unit.Rel.State("エラー:マップ作成");
                return;
            }
        }
    }

    /// <summary>
    /// Turns a layer bank into map cubes and a floor array. Top-level items go along X at row 0,
    /// and the contents of nested banks go down Y in that item's column.
    /// </summary>
    class FloorCubeCreater2
    {
        ImageCD.CipeBank PrimeBank;
        SrUnit unit;
        byte[] Floor;
        List<SrCube> Cubes = new List<SrCube>();

        internal FloorCubeCreater2(ImageCD.CipeBank m , SrUnit uni)
        {
            PrimeBank = m;
            unit = uni;
        }
        internal void GetData(out byte[] f ,out List<SrCube> cs)
        {
            // Floor stays null until Operation runs, so calling GetData before Operation throws.
            if (Floor == null || Cubes == null) { throw new Exception(); }
            f = Floor;
            cs = Cubes;
        }

        internal void Operation()
        {
            // The order matters: the top row and per-column depth lists come first, then the
            // merged Floor, and nested placement last because it looks up rows in Floor.
            Cubes = new List<SrCube>();
           
            // 横座標ごとのフロアデータを保有しておく
            Dictionary<ImageCD.CipeBank, int> dic = new Dictionary<ImageCD.CipeBank, int>();
            // dic maps each top-level bank to its column so its contents can be placed in that
            // column later.
            List<List<int>> temps = ArroundTop_AndGetFloors(dic);

            // 横座標ごとの全体フロアを整合性を取りながら作る
            // 同じ横座標で比較してencaseを一番上にする
            Floor = FloorIntegration(temps);

            foreach (ImageCD.CipeBank key in dic.Keys)
            {
                Arround_Under2(key, dic[key], Floor);
            }
        }

        private List<List<int>> ArroundTop_AndGetFloors(Dictionary<ImageCD.CipeBank, int> dic)
        {
            ImageCD.CipeData[] datas = PrimeBank.Datas.ToArray();

            List<List<int>> list = new List<List<int>>();
            // Item i becomes a cube at (i, 0). A bank is flagged IsBank, stores an EmptyConvert
            // copy in place of itself, and has its depth list collected.
            for (int i = 0; i < datas.Length; i++)
            {
                ImageCD.CipeData data = datas[i];
                SrCube cb = new SrCube();
                cb.X = i;
                cb.Y = 0;
                
                if (data is ImageCD.CipeBank)
                {
                    cb.IsBank = true;
                    dic[(ImageCD.CipeBank)data] = i;
                    List<int> l = GetOneFloor((ImageCD.CipeBank)data, 1);
                    list.Add(l);
                    cb.MyData = ImageCD.CipeConvert.EmptyConvert(data);
                }
                else { cb.MyData = data; }
                Cubes.Add(cb);
            }
            return list;
        }

        private List<int> GetOneFloor(ImageCD.CipeBank bank, int f)
        {
            // Children are walked in reverse. Each child emits its depth f, and a nested bank then
            // emits its own contents at f+1. Example: children [a, sub[b, c]] give [1, 2, 2, 1].
            IEnumerable<ImageCD.CipeData> col = bank.Datas.ToArray().Reverse();
            List<int> list = new List<int>();
            foreach (ImageCD.CipeData tmp in col)
            {
                list.Add(f);
                // bankが含まれていれば
                if (tmp is ImageCD.CipeBank)
                {
                    List<int> l = GetOneFloor((ImageCD.CipeBank)tmp, f + 1);
                    list.AddRange(l);
                }
            }
            return list;
        }



        /// <summary>
        /// Children are walked in reverse, the same order GetOneFloor used. Each child is placed at
        /// the first row after start where the Floor value equals its depth crnt, and a nested bank
        /// recurses from its own row so its contents land below it.
        /// </summary>
        private void Arround_Under2(ImageCD.CipeBank bank, int x, byte[] total, int crnt = 1, int start = 0)
        {
            Func<int, int, int> getStart = (int srch, int s) =>
            {
                for (int i = s + 1; i < total.Length; i++)
                {
                    if (total[i] == srch) { return i; }
                }
                // 存在しないならまけだ
                throw new Exception();
            };


            IEnumerable<ImageCD.CipeData> col = bank.Datas.ToArray().Reverse();
            foreach (ImageCD.CipeData tmp in col)
            {
                // ここで探してくる？　それはダメだ・・・だってトータルで判定するんだから
                start = getStart(crnt, start);
                SrCube cb = new SrCube();
                cb.X = x;
                cb.Y = start;
                Cubes.Add(cb);

                // bankが含まれていれば
                if (tmp is ImageCD.CipeBank)
                {
                    cb.IsBank = true;
                    cb.MyData = ImageCD.CipeConvert.EmptyConvert(tmp);
                    Arround_Under2((ImageCD.CipeBank)tmp, x, total, crnt + 1, start);
                }
                else { cb.MyData = tmp; }
            }
            return;
        }

        /// <summary>
        /// Merges the per-column depth lists into one depth per row. At each index n the largest
        /// value m across all lists is found, and any list holding less than m gets a 0 inserted
        /// there, pushing its later entries down, so equal depths line up across columns. The loop
        /// ends at the first index where every list gives 0, including past its end. Example:
        /// [1,2,1] and [1,1] become [1,2,1] and [1,0,1], giving [0,1,2,1].
        /// </summary>
        private byte[] FloorIntegration(List<List<int>> listlist)
        {
            Func<List<int>, int, int> getNum =
                (List<int> list, int i) => i < list.Count ? list[i] : 0;

            // カラムナンバー指定事に最後のやつから後ろだめを入れる
            List<int> ls = new List<int>() { 0 };
            if (listlist.Count != 0)
            {
                // カラムナンバー指定
                Func<int, int> getCol = (int i) =>
                    listlist.Select(list => getNum(list, i)).Max();


                int max;
                for (int n = 0; ; n++)
                {
                    int m = getCol(n);
                    if (m == 0) { break; }
                    foreach (List<int> list in listlist)
                    {
                        if (getNum(list, n) < m) { list.Insert(n, 0); }
                    }
                }
                max = listlist.Select(list => list.Count).Max();
                for (int k = 0; k < max; k++)
                {
                    ls.Add(getCol(k));
                }
            }
            return ls.Select(n => (byte)n).ToArray();
        }
       
    }
}

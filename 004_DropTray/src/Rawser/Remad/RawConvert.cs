/*
 * Converts RawBars between line, table and cube types by building a new bar and copying values
 * across. It also replaces the displayed root when old line formats are upgraded. RawCopy copies
 * the container fields and CubeCopy copies cell state, and the builders use RawCopy on the new
 * container and CubeCopy on each new child. The Change methods install the converted bar as
 * IceForm.Free.Raw and then call IceForm.ReFree.
 */
using DropTray.Raws.Joint.Table;
using DropTray.Raws.Joint;
using DropTray.Raws.OldLines;
using DropTray.Raws;
using System.Collections.Generic;
using DropTray.OnView;

namespace DropTray.Rawser.Remad
{
    internal static class RawConvert
    {
        //ダブルラインからライン
        public static DualLine Dual_FromLine(NewLine ln)
        {
            // The DualLine starts with an empty list, and then gets one DualCube per joined child
            // of the source, in the same order.
            var newLine = new DualLine(new List<RawBar>());
            //条件の再設定、配列のみ　オブジェクトは生成しない

            RawCopy(newLine, ln);

            foreach (var n in ln.GetRaws(RawsMode.Joint))
            {
                var nc = new DualCube();
                newLine.AddJoinn(nc);

                CubeCopy(nc, n);
            }

            return newLine;
        }
        //ダブルラインからボックス
        public static DualLine Dual_FromBoxL(BoxTable ln)
        {
            var newLine = new DualLine(new List<RawBar>());
            //条件の再設定、配列のみ　オブジェクトは生成しない

            RawCopy(newLine, ln);

            // The foreach casts each child to CubeBox, so a child of any other type throws
            // InvalidCastException.
            foreach (CubeBox n in ln.GetRaws(RawsMode.Joint))
            {
                var nc = new DualCube();
                newLine.AddJoinn(nc);

                CubeCopy(nc, n);
            }


            return newLine;
        }
        public static DualCube DualCube_FormCubeBox(CubeBox ln)
        {
            // Children keep their order. A nested JointRaw becomes a Line_ForDual holding MainCube
            // cells, and any other child becomes a Cube_ForDual.
            var newCube = new DualCube(0);

            RawCopy(newCube, ln);

            //内部でJoinへの記入
            foreach (var n in ln.GetRaws(RawsMode.Joint))
            {

                //キューブ内キューブ（予定　重量計算ではNG
                if (n is JointRaw jr)
                {
                    var lc = DualCube_FromSCube(jr);
                    newCube.AddJoinn(lc);
                    //ダブルキューブへの変更ができないため

                    //ちなみにdualCubeを用いたので新デザインが正規デザイン
                    //新デザインを標準だと決めたあとだけどね

                    continue;
                }

                var nc = new Cube_ForDual();
                CubeCopy(nc, n);

                newCube.AddJoinn(nc);

                //面倒だが記入→追加の方がエラー発生が少ない
            }

            return newCube;
        }
        private static Line_ForDual DualCube_FromSCube(JointRaw jr)
        {
            // Each child of the joint is rebuilt as a MainCube inside the new line, whatever its
            // original type.
            var newLine = new Line_ForDual(0);

            //引数群の記入
            RawCopy(newLine, jr);

            //配列への記入
            foreach (var n in jr.GetRaws(RawsMode.Joint))
            {
                var nc = new MainCube();
                CubeCopy(nc, n);
                newLine.AddJoinn(nc);
            }

            return newLine;
        }
        //パレットからライン
        public static NewLine Line_FromTable(JointRaw_Table ln)
        {
            var newLine = new NewLine(0);

            RawCopy(newLine, ln);

            // Each table child becomes a MainCube cell of the new line, with its position, state
            // and Len copied.
            foreach (var n in ln.GetRaws(RawsMode.Joint))
            {
                var newCube = new MainCube();
                newLine.AddJoinn(newCube);

                CubeCopy(newCube, n);
            }

            return newLine;
        }
        //生成BGライン
        public static WrapBGLine BGLine_FromCube(ChildCube cb)
        {
            // The new line holds its own fresh ChildCube. Apart from Invisible, only the container
            // fields come from cb, so cb's own state and Len are not carried into that cube.
            var newBG = new WrapBGLine(new ChildCube());//必ずキューブ１つ生成

            RawCopy(newBG, cb);

            //複製非対象のFieldがある / Actually ないが念の為
            newBG.Invisible = cb.Invisible;

            return newBG;
        }

        //ラインからコピーライン
        public static NewLine ToLine_Copy(NewLine ln)
        {
            var newLine = new NewLine(0);

            RawCopy(newLine, ln);

            // The copy rebuilds every child as a MainCube, so cell types other than MainCube are
            // not preserved.
            foreach (var n in ln.GetRaws(RawsMode.Joint))
            {
                var newCube = new MainCube();
                newLine.AddJoinn(newCube);

                CubeCopy(newCube, n);
            }

            return newLine;
        }
        public static MainCube Cube_Copy(CubePrime cb)
        {
            var newCube = new MainCube();

            CubeCopy(newCube, cb);

            return newCube;
        }


        //配列移動
        private static void RawCopy(RawBar create, RawBar prime)
        {
            // Only these four container fields are copied, and children are left to the caller.
            create.Pos = prime.Pos;
            create.ThisSource = prime.ThisSource;
            create.OutData = prime.OutData;
            create.ThisPalletInfo = prime.ThisPalletInfo;

            //配列は省略
        }

        //配列を除く移動
        private static void CubeCopy(RawBar create, RawBar prime)
        {
            create.Pos = prime.Pos;
            // StateCopy needs a RawPrime, so passing any other RawBar throws InvalidCastException
            // at this cast.
            create.StateCopy((RawPrime)prime);
            create.Len = prime.Len;
        }

        public static void ChangeOpenLine(OldLine ln)
        {
            var newOpen = new OpenLine(ln);
            //コンバート

            newOpen.LoadFile = ln.LoadFile;
            // LoadFile and ViewSet carry over. Free.Raw is set before ReFree, so the refresh works
            // on the converted root.
            newOpen.ViewSet = ln.ViewSet;

            IceForm.Free.Raw = newOpen;
            IceForm.ReFree(ViewReflect.Freeze);//ラインのレパレント
        }
        public static void ChangeNewLine(OldLine ln)
        {
            var n = new NewLine(ln);
            // The converted NewLine becomes the first child of a new MainTray, and that tray
            // replaces the displayed root.
            var newTray = new Raws.Joint.MainTray(n);
            //コンバート　トレイ化

            newTray.LoadFile = ln.LoadFile;
            newTray.ViewSet = ln.ViewSet;

            IceForm.Free.Raw = newTray;
            IceForm.ReFree(ViewReflect.Freeze);//ラインのレパレント
        }
        //オープンもトレイ化する
        public static void ChangeNewLine(OpenLine ln)
        {
            var rs = ln.datas;
            MainTray tray = null;
            var bs = new List<RawBar>();

            //ラインを輸血
            foreach (var n in rs)
            {
                // Exact type checks mean only bars whose type is exactly OldLine are converted;
                // TopOnLine, Ray and any other type are dropped.
                if (n.GetType() == typeof(TopOnLine)) { }
                else if (n.GetType() == typeof(OldLine))
                {
                    bs.Add(new NewLine((OldLine)n));
                }
                else if (n.GetType() == typeof(Ray))
                {
                    //もう使わないやつ
                }
            }

            //トレイ出力
            foreach (var n in bs)
            {
                // The first converted line goes into the MainTray constructor, and later lines are
                // appended in order with AddJoinn.
                if (tray == null)
                {
                    tray = new MainTray(n);
                }
                else
                {
                    tray.AddJoinn(n);
                }
            }

            // With no OldLine entries, an empty MainTray is created, so a tray always replaces the
            // root.
            if (tray == null)
            {
                tray = new MainTray();
            }
            // Pos, OutData, LoadFile and ViewSet move from the OpenLine onto the tray before it
            // becomes the displayed root.
            tray.Pos = ln.Pos;
            tray.OutData = ln.OutData;
            tray.LoadFile = ln.LoadFile;
            tray.ViewSet = ln.ViewSet;

            //画面更新
            IceForm.Free.Raw = tray;
            IceForm.ReFree(ViewReflect.Freeze);//ラインのレパレント
        }
    }
}

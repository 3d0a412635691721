/*
 * Writes PNG output for a raw bar and, where asked, for its children. OutPut_First checks the
 * bar's own output settings and passes it to OutPut_Child. OutPut_Child merges output data along
 * the parent chain, then either fans out per child (Each mode) or renders. A frame output goes
 * through Line_Movie, one image per frame, and a joint output goes through Line_Joint_Prepare and
 * Line_Joint, one image per reference child. Each image is collected into a ViewBank and saved as
 * a numbered file. OverCut can then delete leftover higher-numbered files, and NextNumFile is
 * shared with ImageInput for stepping through numbered names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using IceDatas;
using DalnoBex;
using DropTray.Raws;

namespace DropTray.Files.Out
{
    static class RangeOut
    {
        public static void OutPut_First(RawBar rw)
        {
            if (rw.OutData == null)
            {
                IceForm.State.Text = "出力データが設定されていません";
                return;
            }

            if (rw.OutData.OutMode == Datas.OutPutMode.Non)
            {
                IceForm.State.Text = "出力しない設定です";
                return;
            }

            OutPut_Child(rw);
        }

        static void OutPut_Each(RawBar raw)
        {
            if (raw.IsOutPutEachOK == false)
            {
                MessageBox.Show("無効なアイテムに「個別に出力」が設定されています");
                return;
            }

            // A bar whose list holds itself would reach Each mode again in OutPut_Child and
            // recurse without end. The base GetRaws returns just the bar, and the check below
            // stops that case.
            var ls = raw.GetRaws(Rawser.RawsMode.OutPutEach);

            if (ls.Contains(raw))
            {
                MessageBox.Show("EachParentエラー");
                return;
            }

            foreach (var v in ls)
            {
                OutPut_Child(v);
            }
        }

        static void OutPut_Child(RawBar rw)
        {
            // Passing rw as the child makes the lookup return null when rw has no OutData of its
            // own, so a bar that only inherits output settings from its parents writes nothing.
            var dt = rw.GetParentData(rw, RawsData.OutData) as Datas.OutPutData;

            if (dt == null)
            {
                return;
            }

            if (dt.OutMode == Datas.OutPutMode.Non)
            {
                return;
            }

            if (dt.OutMode == Datas.OutPutMode.Each)
            {
                OutPut_Each(rw);
                return;
            }

            // The second-stage data carries the file head and folder. AddPos and ImgSize are
            // filled here from the parent chain, falling back to Pos.Default and an empty size.
            var scData = dt.GetSecond();
            IceForm.State.Text = scData.OutHead;
            IceForm.State.Text += "出力";
            IceImage imgD = rw.GetParentData(RawsData.Bank) as IceImage;

            scData.AddPos = rw.GetParentData(RawsData.AddPos) is Pos pos ? pos : Pos.Default;
            scData.ImgSize = rw.GetParentData(RawsData.ViewOutSize) is Size size ? size : Size.Empty;

            // With an empty size, output stops before any folder or file is created.
            if (scData.ImgSize.IsNothing())
            {
                MessageBox.Show("サイズ取得エラー");
                return;
            }

            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(scData.OutFolder);

            if(dt.IsFrame)
            {
                Line_Movie(rw, scData.OutHead, scData.OutFolder, scData.ImgSize, scData.AddPos, imgD);
            }
            else
            {
                Line_Joint_Prepare(rw, scData, imgD);
            }

            IceForm.State.Text += "プロセス終了";
        }

        static void Line_Movie(RawBar ln, string head, string FolderName, Size map, Pos AddPos, IceImage Data)
        {
            string path = null;

            for (int i = 0; i < ln.Len; i++)
            {
                int j = i;

                IceForm.State.Text += "■";
                IceForm.State.Refresh();


                //　ナンバリング処理
                string numst = i.ToString();
                // Frame numbers get at least two digits: 0 becomes "00", 7 becomes "07", 12 stays
                // "12" and 100 stays "100". With head "walk", frame 3 is saved as walk03.png in
                // FolderName.
                if(numst.Length==1)
                {
                    numst = "0" + numst;
                }
                
                path = head + numst;
                path = Path.Combine(FolderName, path + ".png");

                //　画像データセット
                var imgB = new ViewBank();
                // CollectMode(true) with OutPut_Frame collects the bar at frame j, and the
                // position offset is appended after the collected data.
                var cm = new CollectMode(true);
                cm.OutPut_Frame = true;
                ln.DataCollect(j, 0, imgB.Datas, Data, cm);
                imgB.Datas.Add(new PosData(AddPos));

                using (var bmp = imgB.OutPutImage(map))
                {
                    bmp.Save(path);
                }
            }

            // path holds the last file written, so OverCut removes only files numbered after it.
            // After walk05.png it deletes walk06.png, walk07.png and so on while they run on
            // without a gap.
            if (Forms.OutputForm.OverCut)
            {
                OverCut(path);
            }
        }

        static void Line_Joint(Raws.Joint.JointRaw main, Raws.Joint.JointRaw refLine, Datas.OutPutSecond second, IceImage Data)
        {
            // The frame starts at 0 when main is its own reference line, otherwise at the
            // reference line's PreFrame, and it grows by each child's Len. Each image therefore
            // shows main at the frame where the matching child starts; PreFrame 4 with children of
            // Len 2 and 3 gives frames 4 and 6.
            int RefFrame = main == refLine ? 0 : refLine.PreFrame;
            var refRaws = refLine.GetRaws(Rawser.RawsMode.Joint);

            int count = 0;
            int allCount = 0;
            string path = null;

            foreach (var v in refRaws)
            {
                allCount++;

                IceForm.State.Text += "■";
                IceForm.State.Refresh();

                //　ナンバリング処理
                if(refLine.IsNotNumberringOutput)
                {
                    // Without numbering, every child saves to the same head.png, so each save
                    // replaces the previous one and only the last child's image stays.
                    path = second.OutHead;
                }
                else
                {
                    // allCount is already 1 here, unlike Line_Movie's 0, so the first joint image
                    // is head01.png.
                    string numst = allCount.ToString();
                    if (numst.Length == 1)
                    {
                        numst = "0" + numst;
                    }

                    path = second.OutHead + numst;
                }

                path = Path.Combine(second.OutFolder, path + ".png");

                //　データ抽出
                var imgB = new ViewBank();
                var cm = new CollectMode(true);
                cm.OutPut_Center = true;
                // SetUnder and SetViewTop bracket the collected main data, and the position offset
                // is added last.
                imgB.Datas.Add(new SetUnder());
                main.DataCollect(RefFrame, 0, imgB.Datas, Data, cm);
                imgB.Datas.Add(new SetViewTop());
                imgB.Datas.Add(new PosData(second.AddPos));

                //　圧縮と保存
                CompAndSave(imgB, path, second);

                count++;
                RefFrame += v.Len;
            }

            if(Forms.OutputForm.OverCut)
            {
                OverCut(path);
            }
        }

        /// <summary>
        /// Renders at the output size and, when Ralvilor is set, saves the filtered copy in place of
        /// the raw render.
        /// </summary>
        static void CompAndSave(ViewBank bank, string path, Datas.OutPutSecond second)
        {
            using (var bmp = bank.OutPutImage(second.ImgSize))
            {
                if (second.Ralvilor)
                {
                    // The filtered copy is its own bitmap with its own using block, so both it and
                    // the raw render are disposed after saving.
                    using (var bmpC = ImageCD.ImageDrawSecond.ItoFilteringImg(bmp))
                    {
                        bmpC.Save(path);
                    }
                }
                else
                {
                    bmp.Save(path);
                }
            }
        }

        static void Line_Joint_Prepare(RawBar rw, Datas.OutPutSecond second, IceImage Data)
        {
            if (rw is Raws.Joint.JointRaw raw)
            {
                var main = raw;
                var refer = raw;

                // A row is not used as its own reference; the first Line reached through its first
                // children is used instead.
                if (main is Raws.Joint.JointRaw_Row r)
                {
                    // When that search finds no Line, the export stops with an error mark.
                    refer = _GetRefLine(r);
                    if (refer == null)
                    {
                        IceForm.State.Text += "[joint変換エラー]";
                        return;
                    }
                }

                Line_Joint(main, refer, second, Data);
            }
            else
            {
                IceForm.State.Text += "[joint変換エラー]";
            }
        }

        /// <summary>
        /// Follows the first child down through nested rows, so a row whose first child is a row
        /// starting with a line returns that line. An empty row, or a first child that is neither
        /// row nor line, gives null.
        /// </summary>
        static Raws.Joint.JointRaw_Line _GetRefLine(Raws.Joint.JointRaw_Row row)
        {
            var raw0 = row.GetRaws(Rawser.RawsMode.Joint);

            if(0<raw0.Count)
            {
                var a = raw0[0];
                if(a is Raws.Joint.JointRaw_Row r)
                {
                    a = _GetRefLine(r);
                }

                return a as Raws.Joint.JointRaw_Line;
            }

            return null;
        }

        static void OverCut(string path)
        {
            // The loop stops at the first number with no file, so files beyond a gap are kept.
            var next = NextNumFile(path);

            while(next != null)
            {
                File.Delete(next);
                IceForm.State.Text += @"×";

                next = NextNumFile(next);
            }
        }

        /// <summary>
        /// Tries each trailing part of the file name as a number, longest first, and adds one,
        /// left-padding with zeros to keep the digit width. It returns the first resulting name
        /// that exists, and null when st is null or none exists. For "img09.png", "img09", "mg09"
        /// and "g09" fail to parse and "09" gives 10, so the result is "img10.png"; "a009.png"
        /// gives "a010.png" and "a9.png" gives "a10.png".
        /// </summary>
        public static string NextNumFile(string st)
        {
            if (st == null)
            {
                return null;
            }

            var directory = Path.GetDirectoryName(st);
            var filename = Path.GetFileNameWithoutExtension(st);
            var extension = Path.GetExtension(st);

            for (int i = 0; i < filename.Length; i++)
            {
                try
                {
                    //　数字部分の取得
                    var numStrs = new char[filename.Length - i];
                    filename.CopyTo(i, numStrs, 0, filename.Length - i);
                    string numStr = new string(numStrs);
                    // A parse failure or overflow throws here and the empty catch swallows it, so
                    // the next shorter suffix is tried.
                    int num = int.Parse(numStr);

                    //　次数字
                    var num2 = num + 1;
                    // The new digit width is the larger of the old digit count and the new
                    // number's length, so "x99" becomes "x100" rather than being cut to two
                    // digits.
                    string st2 = num2.ToString();

                    //　次数字ファイルの決定
                    var num2strs = new char[Math.Max(numStrs.Length, st2.Length)];

                    for (int j = 0; j < num2strs.Length; j++)
                    {
                        "0".CopyTo(0, num2strs, j, 1);
                    }

                    //　0かプラスか
                    st2.CopyTo(0, num2strs, num2strs.Length - st2.Length, st2.Length);

                    //　名前部分の取得
                    var nameStrs = new char[i];
                    filename.CopyTo(0, nameStrs, 0, i);
                    var nameStr = new string(nameStrs);

                    var info = Path.Combine(directory, nameStr + (new string(num2strs))　+ extension);

                    if (File.Exists(info))
                    {
                        return info;
                    }
                }
                catch
                {
                }
            }

            return null;
        }
    }
}

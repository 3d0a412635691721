/*
 * Loads image data for a set of read blocks from one dropped file and reports progress and errors
 * in the form's status text. Read_Assign checks the path and picks a reader by extension. A PSD is
 * parsed once, and BankLoader spreads its layers over all blocks. A PNG, BMP or JPEG file is read
 * as the start of a numbered sequence, one file per block, and RangeOut.NextNumFile steps to the
 * next number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using ImageConvert.BankLoad;

using IceDatas;

namespace DropTray.Files.Input
{
    static class ImageInput
    {
        //path : .xxx , tipes = blocks 
        public static List<IceImage> Read_Assign(string path, ReadBlock block)
        {
            if (path == null) return null;

            if (!File.Exists(path))
            {
                IceForm.State.Text = "ファイルが存在しません";
                return null;
            }

            // Lowercasing lets ".PNG" and ".png" take the same branch.
            string extension = Path.GetExtension(path).ToLowerInvariant();

            if (extension == ".psd")
            {
                return FromPsdRead2(path, block);
            }
            else if (extension == ".png" || extension == ".bmp" || extension == ".jpg" || extension == ".jpeg")
            {
                var assign = block.InDatas.ToArray();
                return FromImage(path, assign);
            }

            IceForm.State.Text = "対応してない拡張子です";
            return null;
        }

        //メインの、psd用の読み込み
        public static List<IceImage> FromPsdRead2(string path, ReadBlock allBlock)
        {
            IceForm.State.Text = "読み込んでいます";
            IceForm.State.Refresh();

            var rw = new PsdConvert.PsdData(path);
            var data = BankLoader.Assign(rw.Layers, allBlock, IceForm.State);
            IceForm.State.Text += "完了";

            var ans = new List<IceImage>();

            // The result has exactly one entry per InDatas entry: with 3 blocks and 2 assigned
            // datas the third slot is null, and datas beyond the block count are dropped.
            for (int i = 0; i < allBlock.InDatas.Count; i++)
            {
                if (i < data.Datas.Count)
                {
                    // The "as" cast yields null for an assigned data that is not an IceImage.
                    ans.Add(data.Datas[i] as IceImage);
                }
                else
                {
                    ans.Add(null);
                }
            }

            return ans;
        }

        public static List<IceImage> FromImage(string path, ReadBlock[] Blocks)
        {
            int count = Blocks.Length;
            var Datas = new List<IceImage>();

            for (int i = 0; i < count; i++)
            {
                if (!File.Exists(path))
                {
                    break;
                }

                // A block without IsHaveRead adds nothing but still moves the path on, so the
                // returned list can be shorter than Blocks and its indices need not line up with
                // them.
                if (Blocks[i].IsHaveRead)
                {
                    var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                    try
                    {
                        IceImage v = new ImageConvert.ByteImages.ImageMap((Bitmap)Image.FromStream(fs)).GetZeroCutData();
                        Datas.Add(v);
                    }
                    finally
                    {
                        fs.Close();
                    }
                }

                //次のファイル名の取得
                path = Out.RangeOut.NextNumFile(path);
                // NextNumFile gives null when no next-numbered file exists, for example after
                // img09.png with no img10.png, and that ends reading even if blocks remain.
                if (path == null) break;
            }
            return Datas;
        }
    }
}

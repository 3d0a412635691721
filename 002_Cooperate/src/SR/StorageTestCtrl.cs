/*
 * A viewer for .it files. Dropping one file with that extension reads a header of a 32-bit
 * version, four 16-bit values for point and size, and a 32-bit payload length. It then reads the
 * payload, decodes it with StreamChange_Ver1.ReadAll at the header size, and converts the result
 * to a bitmap. DataReload shows the header values in labels, the raw payload in the text box and
 * the image in the picture box. ThisShow wraps a new instance in a MockForm and shows it without
 * blocking.
 */
using ImageCD;
using DalnoBex;

using System;
using System.IO;

using forms=System.Windows.Forms;
using draw = System.Drawing;
using Cooperate.MyRoot;

namespace Cooperate.SR
{
    internal class StorageTestCtrl: forms.UserControl
    {
        int Ver;
        int Len;
        short Px;
        short Py;
        short Sw;
        short Sh;
        byte[] Bytes;
        draw.Bitmap Img;
        forms.Label lbV;
        forms.Label lbP1;
        forms.Label lbS1;
        forms.Label lbLen;
        forms.TextBox tb;
        forms.PictureBox pb;

        internal StorageTestCtrl()
        {
            Size = new draw.Size(300, 300);
            Text = "itファイルテスト";
            LabelCreate();
            LabelArround();
            AllowDrop = true;
            DragEnter += new forms.DragEventHandler(StorageTestCtrl_DragEnter);
            DragDrop += new forms.DragEventHandler(StorageTestCtrl_DragDrop);
        }

        void LabelCreate()
        {
            lbV = new forms.Label();
            lbLen = new forms.Label();
            lbP1 = new forms.Label();
            lbS1 = new forms.Label();
            tb = new forms.TextBox();
            pb = new forms.PictureBox();
        }
        void LabelArround()
        {
            // The parameters are (control, top, left), so act(lbP1, 30, 20) places the label 30
            // down and 20 across.
            Action<forms.Control,int, int> act = (c, y, x) =>
            {
                c.Parent = this;
                c.Top = y;
                c.Left = x;
                c.Text = "---";
            };
            act(lbV, 0, 0);
            act(lbP1, 30, 20);
            act(lbS1, 50, 20);
            act(lbLen, 80, 0);
            act(tb, 100, 0);

            tb.Multiline = true;
            tb.Size = new draw.Size(300, 200);
            tb.Anchor = forms.AnchorStyles.Top | forms.AnchorStyles.Bottom | forms.AnchorStyles.Left | forms.AnchorStyles.Right;
            act(pb, 5, 130);
            pb.Size = new draw.Size(150, 90);
            pb.BorderStyle = forms.BorderStyle.FixedSingle;
            pb.SizeMode = forms.PictureBoxSizeMode.Zoom;

            // Runs once at construction, so the labels show zero values before any file is loaded.
            // Because Bytes and Img are still null, the text box keeps "---" and no image is set.
            DataReload();

        }

        void StorageTestCtrl_DragEnter(object sender, forms.DragEventArgs e)
        {
            if (DragAnalyze.IsFileDrop(e))
            {
                e.Effect = forms.DragDropEffects.Copy;
            }
            else
            {
                e.Effect = forms.DragDropEffects.None;
            }
        }
        void StorageTestCtrl_DragDrop(object sender, forms.DragEventArgs e)
        {
            if (DragAnalyze.IsFileDrop(e))
            {
                var p = DragAnalyze.GetOneDropFile(e);
                if (p != null)
                {
                    // The extension comparison is case-sensitive, so a file ending in .IT is
                    // ignored.
                    if (Path.GetExtension(p) == ".it")
                    {
                        if (File.Exists(p))
                        {
                            DataRead(p);
                            DataReload();
                        }
                    }
                }
            }
        }

        void DataRead(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader br = new BinaryReader(fs))
                {
                    Ver= br.ReadInt32();
                    Px = br.ReadInt16();
                    Py = br.ReadInt16();
                    Sw = br.ReadInt16();
                    Sh = br.ReadInt16();
                    Len = br.ReadInt32();
                    // BinaryReader.ReadBytes returns fewer than Len bytes when the stream ends
                    // first.
                    Bytes = br.ReadBytes(Len);
                }
            }
            // Width and height from the header set both the decode size and the bitmap size.
            var sz = new draw.Size(Sw, Sh);
            using (MemoryStream ms = new MemoryStream(Bytes))
            {
                using (BinaryReader br = new BinaryReader(ms))
                {
                    var rds = StreamChange_Ver1.ReadAll(br, sz);
                    Img = BitmapConvert.ToBitmap(rds, sz);
                }
            }
        }

        void DataReload()
        {
            lbV.Text = string.Format("バージョン:{0}", Ver);
            lbP1.Text = string.Format("Point:{0},{1}", Px, Py);
            lbS1.Text = string.Format("Size :{0},{1}", Sw, Sh);
            lbLen.Text = string.Format("長さ:{0}", Len);
            if (Bytes != null)
            {
                // string.Join over a byte array writes decimal values, so {1, 255} becomes
                // "1,255".
                tb.Text = string.Join(",", Bytes);
            }
            if(Img != null)
            {
                pb.Image = Img;
            }

        }

        static internal void ThisShow()
        {
            var mc = new MockForm(new StorageTestCtrl());
            mc.AllowDrop = true;
            // Dragging something over the form brings it to the front.
            mc.DragEnter += new forms.DragEventHandler((s, e) =>
            {
                mc.Activate();
            });
            mc.Show();
            mc.Activate();
        }
    }
}

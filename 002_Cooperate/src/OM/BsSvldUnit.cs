/*
 * Saves and loads the SelectData list of a BsAllData stock as line-based text. Each entry is a
 * "<BankSourceData>" block of key/value line pairs (Name, SourceP for Path, RouteT for the
 * comma-joined Tree), closed by "</BankSourceData>". FileSave and SampleLoad both use the file
 * "test.bsd" in the application folder. The root CipeBank is not written, so loaded entries carry
 * only Name, Path and Tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;

using ImageCD;

namespace Cooperate.OM
{
    class BsSvldUnit
    {
        #region 保存読込
        internal void FileSave(BsAllData bs)
        {
            string path = Path.Combine(DalnoBex.SysPath.AppliFolder,"test.bsd");
            WriteDatas(bs, path);
        }


        #region テスト
        void MStreamVer(BsAllData bs)
        {
            List<string> list = new List<string>();

            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes("abc"));

            StreamWriter sw = new StreamWriter(ms,Encoding.UTF8);
            sw.WriteLine("test");

            foreach (var item in bs.Stock.List)
            {
                WriteOneData(sw, item);
            }

            StreamReader sr = new StreamReader(ms, Encoding.UTF8);

            for (string s = sr.ReadLine(); s != null; s = sr.ReadLine()) 
            {
                list.Add(s);
            }
            var y = list.ToArray();

            throw new Exception();
        }
        #endregion

        void WriteDatas(BsAllData bs, string path)
        {
            // FileMode.Create truncates any existing file, so each save fully replaces it. An
            // empty stock yields an empty file.
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            using (StreamWriter sw = new StreamWriter(fs))
            {
                foreach (var item in bs.Stock.List)
                {
                    WriteOneData(sw, item);
                }
            }
        }

        /// <summary>
        /// A null Name or Path, or an empty Tree, is left out. The reader then keeps that field at
        /// its default (null or an empty tree).
        /// </summary>
        void WriteOneData(StreamWriter sw, SelectData data)
        {
            sw.WriteLine("<BankSourceData>");

            if (data.Name != null)
            {
                sw.WriteLine("Name");
                sw.WriteLine(data.Name);
            }
            if (data.Path != null)
            {
                sw.WriteLine("SourceP");
                sw.WriteLine(data.Path);
            }
            if (!data.Tree.IsEmpty)
            {
                sw.WriteLine("RouteT");
                sw.WriteLine(data.Tree.GetSaveString());
            }

            sw.WriteLine("</BankSourceData>");
        }

        internal void SampleLoad(BsAllData bs)
        {
            string path = Path.Combine(DalnoBex.SysPath.AppliFolder, "test.bsd");
            FileLoad(bs,path);
        }

        /// <summary>
        /// A missing file, or one with no blocks, leaves the current stock untouched. At least one
        /// entry replaces the whole list.
        /// </summary>
        internal void FileLoad(BsAllData bs, string path)
        {
            List<SelectData> List = new List<SelectData>();
            ReadDatas(path, List);
            if(0< List.Count)
            {
                bs.Stock.AllConvert(List);
            }
        }

        void ReadDatas(string path, List<SelectData> List)
        {
            if (!File.Exists(path))
            { return; }

            using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader sr = new StreamReader(fs))
            {
                // Reading stops at the first line found between blocks that is not an opening tag,
                // so trailing text ends the load without an error.
                for (string s = sr.ReadLine(); s!=null; s = sr.ReadLine())
                {
                    if(s != "<BankSourceData>")
                    { break; }

                    SelectData sd = new SelectData();
                    ReadOneData(sr, sd);
                    List.Add(sd);
                }
            }
        }

        /// <summary>
        /// Consumes lines up to the closing tag. The line right after each known key is taken as
        /// its value, and unknown lines are skipped. If the file ends before the closing tag,
        /// whatever was read is kept.
        /// </summary>
        void ReadOneData(StreamReader sr, SelectData data)
        {
            for (string s = sr.ReadLine(); s != null; s = sr.ReadLine())
            {
                if (s == "</BankSourceData>")
                { return; }

                if (s == "Name")
                {
                    data.Name = sr.ReadLine();
                }
                if (s == "SourceP")
                {
                    data.Path = sr.ReadLine();
                }
                if (s == "RouteT")
                {
                    data.Tree.Copy(DalnoBex.MyNumText.SplitNumeric(sr.ReadLine()));
                }
            }
        }
        #endregion
    }
}

/*
 * Holds one output setting (mode, folder, head name and flags) and moves it between a settings
 * form, a line-based text format and a parent setting. It also reduces the setting to
 * OutPutSecond, which carries the folder and the final head name. The reader constructor and
 * OutPut_Save share one marker vocabulary closed by "OutPutEnd---", so a marker added to one side
 * must be added to the other. OverRide chains head names: taking over from another setting without
 * isCopy stores that setting's combined head in ParentHead, which FinalHeadName then puts in front
 * of MyHead.
 */
using System.Drawing;
using System.IO;
using DropTray.Files;
using DropTray.Forms;
using IceDatas;

namespace DropTray.Datas
{
    class OutPutData
    {
        public OutPutData(OutPutMode mode)
            => OutMode = mode;

        public OutPutData(OutputForm form)
        {
            OutMode = form.OutMode;
            OutFolder = form.FolderName;
            MyHead = form.FileHead;
            // IsFrame comes from a static member of OutputForm, not from the form instance passed
            // in.
            IsFrame = OutputForm.IsFrame;
            ParentHeadUse = form.ParentHeadUse;
            IsUnderPlus = form.IsUnderPlus;
            OutSpecial = form.ThisSpecial;
        }
        public OutPutData(StreamReader sr, string path)
        {
            // Reads marker lines until "OutPutEnd---" or the end of the stream and skips unknown
            // lines, so any field without its marker keeps its default, including OutMode when
            // neither mode marker appears.
            for (string st = sr.ReadLine(); st != null; st = sr.ReadLine())
            {
                if (st == "EachOutPut")
                    OutMode = OutPutMode.Each;
                if (st == "NonOutPut")
                    OutMode = OutPutMode.Non;
                if (st == "OutFolder")
                    OutFolder = SaveLoad.PathRead(sr, path);
                if (st == "HeadName")
                    MyHead = sr.ReadLine();
                if (st == "IsFrame")
                    IsFrame = true;
                if (st == "ParentHeadUse")
                    ParentHeadUse = true;
                if (st == "UnderPlus")
                    IsUnderPlus = true;
                if (st == "Ito_Special")
                    OutSpecial = OutSpecialPtn.Ralvilor;
                if (st == "OutPutEnd---")
                    break;
            }
        }
        public static void OutPut_Save(StreamWriter sw, OutPutData data, string path)
        {
            sw.WriteLine("OutPut---");
            // A Non setting is written as its mode marker and the end marker only, so its folder,
            // head and flags are not kept across a save and load.
            if (data.OutMode == OutPutMode.Non)
            {
                sw.WriteLine("NonOutPut");
                sw.WriteLine("OutPutEnd---");
                return;
            }
            else if (data.OutMode == OutPutMode.Each)
                sw.WriteLine("EachOutPut");
            // ParentHead is never written, so after a load it stays null until OverRide fills it.
            if (data.OutFolder != null)
            {
                sw.WriteLine("OutFolder");
                SaveLoad.PathWrite(sw, path, data.OutFolder);
            }
            if (data.MyHead != null)
            {
                sw.WriteLine("HeadName");
                sw.WriteLine(data.MyHead);
            }
            if (data.IsFrame)
                sw.WriteLine("IsFrame");
            if (data.ParentHeadUse)
                sw.WriteLine("ParentHeadUse");
            if (data.IsUnderPlus)
                sw.WriteLine("UnderPlus");
            if (data.OutSpecial == OutSpecialPtn.Ralvilor)
                sw.WriteLine("Ito_Special");
            sw.WriteLine("OutPutEnd---");
        }
        public OutPutMode OutMode;
        public string OutFolder;
        public bool IsFrame;
        public string MyHead;
        public string ParentHead;
        public bool ParentHeadUse;
        public bool IsUnderPlus;
        public OutSpecialPtn OutSpecial;
        public void OverRide(OutPutData dog, bool isCopy)
        {
            MyHead = dog.MyHead;
            OutFolder = dog.OutFolder;
            IsFrame = dog.IsFrame;
            ParentHeadUse = dog.ParentHeadUse;
            IsUnderPlus = dog.IsUnderPlus;
            OutSpecial = dog.OutSpecial;
            // With isCopy the mode is taken as well and ParentHead is left alone; without it the
            // own mode stays and ParentHead becomes the source's combined head.
            if (isCopy)
                OutMode = dog.OutMode;
            else ParentHead = dog.FinalHeadName;
        }
        public string FinalHeadName
        {
            get => FinalHead(ParentHead, MyHead, ParentHeadUse, IsUnderPlus);
        }
        static public string FinalHead(string parent, string my, bool parentuse, bool underber)
        {
            // The parent counts only when parentuse is set and it is non-empty, and the underscore
            // is added only when both parts are non-empty. Example: ("A","B",true,true) gives
            // "A_B", ("A","B",true,false) gives "AB", ("A",null,true,true) gives "A", and
            // parentuse false gives "B".
            string st = "";
            if (parentuse && parent != null && parent.Length > 0)
            {
                st += parent;
                if (my != null && my.Length > 0)
                {
                    if (underber)
                        st += "_";
                }
            }
            st += my;
            return st;
        }
        public OutPutSecond GetSecond()
        {
            return new OutPutSecond(this);
        }
    }
    class OutPutSecond
    {
        public string OutFolder { get; set; }
        public string OutHead { get; set; }
        public Size ImgSize { get; set; }
        public Pos AddPos { get; set; }
        public bool Ralvilor { set; get; }
        /// <summary>
        /// ImgSize and AddPos are left at their defaults here for the caller to fill.
        /// </summary>
        public OutPutSecond(OutPutData data)
        {
            OutFolder = data.OutFolder;
            OutHead = data.FinalHeadName;
            Ralvilor = (data.OutSpecial == OutSpecialPtn.Ralvilor);
        }
    }
}

/*
 * Base for timeline bars: it supplies defaults for layout, drawing and menus that subclasses
 * override. It resolves inherited values by walking the Parent chain: frame count, open state,
 * output settings, load file, palette info and image bank. DataCollect appends a bar's image and
 * position to a shared bank list used for rendering and export. Raw_Save writes a bar as key lines
 * framed by head and end markers, and Raw_Load reads the same keys back until the end marker.
 * Virtual hooks on both sides let subclasses add their own entries.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

using DropTray.Rawser;
using DropTray.Files;
using DropTray.Datas;
using DropTray.Freeze;
using DropTray.Images;
using IceDatas;
using DropTray.Rawser.Analyze;
using ImageConvert.PalletRuns;
using DropTray.Raws.Joint;
using DropTray.Raws.Joint.Table;
using DalnoBex;
using DropTray.Files.Out;

namespace DropTray.Raws
{
    abstract class RawBar : RawPrime
    {
        public override int Len
        {
            get
            {
                // When IsParentLenUse is false a subclass has to override Len, because the base
                // getter throws.
                if (IsParentLenUse)
                {
                    return GetParent_Len();
                }

                throw new System.Exception();
            }
            set
            {
                if (IsParentLenUse)
                {
                    // Writing Len on a bar that inherits its length passes the value to the
                    // parent, so the change lands there.
                    this.Parent.Len = value;
                }
            }
        }

        public override bool Open
        {
            // Only bars that inherit the open state can report open; the rest read false unless
            // they override Open.
            get => IsParentOpenUse && GetParent_Open();
            set
            {
                if (IsParentOpenUse)
                {
                    Parent.Open = value;
                }
            }
        }

        //行の高さ
        protected virtual int CubeH { get => 30; set { } }

        public int OldThisHeight(int space)
        {
            return ThisHeight;
        }

        public int ThisHeight
        {
            get
            {
                if (this is JointRaw raw)
                {
                    // Joint bars take their height from their rows; every other bar uses CubeH, 30
                    // by default.
                    return RawRowAnalyze.GetHeight(this);
                }

                return CubeH;
            }
        }

        public byte RowCount => (byte)RawRowAnalyze.RowCount(this, false);

        //行数
        protected int CompoRow => 0;

        //終端込み
        public virtual string TopName => "";
        public virtual string HeadName => "";

        /// <summary>
        /// Slot 0 backs ContRect.
        /// </summary>
        protected Rectangle[] de = new Rectangle[2];

        public Rectangle ContRect
        {
            get => de[0];
            set => de[0] = value;
        }

        public virtual Rectangle HeadRect
        {
            get
            {
                // Reading HeadRect on a bar that does not override it marks the status as invalid
                // and gives an empty rectangle.
                IceForm.State.Text = "無効";
                return Rectangle.Empty;
            }

            set
            { }
        }

        public virtual List<int> CMarkers => new List<int>();

        public void ContenterSet(PointF draw, int w, Size sp, PointF zoom, int frame)
        {
            //表示場所確定
            ContenterSet(draw, new Size(w, CubeH), sp, zoom, frame);
        }

        /// <summary>
        /// The rectangle depends on origin, size, width step, zoom, frame and Len, so Len must be
        /// readable when this runs.
        /// </summary>
        public virtual void ContenterSet(PointF draw, Size hole, Size sp, PointF zoom, int frame)
        {
            //表示場所確定
            ContRect = SetRect.GetContRectData(draw.X, draw.Y, hole.Width, hole.Height, sp.Width, zoom, frame, Len);
        }

        //表示
        public virtual void ContentDraw(Graphics g, Rectangle map, Size sp)
        { }

        public virtual RawBar GetOperateRaw()
        {
            return GetOperateRaw(IceForm.Free.OperatePoint);
        }

        public virtual RawBar GetOperateRaw(MapPoint p)
        {
            // Points over no map or over the Compo map select no bar.
            if (p.Map == MapName.None || p.Map == MapName.Compo)
            {
                return null;
            }

            return this;
        }

        //処理
        public virtual void KeyDown(Point p, KeyEventArgs e)
        {}

        public virtual void GetMenus(ContextMenuStrip cms, MapPoint map)
        { }

        public virtual void ContMenusAdd(ContextMenuStrip cms, Point p, MenuOption mode)
        { }

        public virtual void HeadMenusAdd(ContextMenuStrip cms, int row, MenuOption mode)
        { }


        public virtual void CompoMenusAdd(ContextMenuStrip cms, int f)
        { }

        public virtual void TopMenusAdd(ContextMenuStrip cms)
        { }

        public void MainWatchChange(string path, bool all)
        {
            RawBankRenew.RenewStart(this, path, all);
        }

        public virtual void DataCollect(int i, int row, List<IceData> Bank, IceImage Data, CollectMode mode)
        {
            if (DataCollect_Bool(i, row, Bank, Data, mode))
            {
                // A position entry follows the image only when the bar has a non-default position.
                if (pos.IsNotD)
                {
                    Bank.Add(new PosData(this.pos));
                }
            }
            else
            {
                // A failed collect still adds a ZeroSizeData entry to the bank.
                Bank.Add(new ZeroSizeData());
            }
        }

        /// <summary>
        /// Returns false and adds nothing for a hidden bar or a null image. Otherwise the image is
        /// added only for row 0 or when AllGet is set; row 2 without AllGet adds nothing and
        /// returns false.
        /// </summary>
        protected bool DataCollect_Bool(int i, int row, List<IceData> Bank, IceImage Data, CollectMode mode)
        {
            if (Visible == false)
            {
                return false;
            }

            if (Data == null)
            {
                return false;
            }

            if (mode.AllGet || row == 0)
            {
                Bank.Add(Data);
                return true;
            }

            return false;
        }

        //無言処理
        //出力や表示の都合のよさそうなものだけ上に　それ以外は下に

        public virtual void MiddleClick(Point mouse)
        { }

        public virtual List<RawBar> ViewRaws => new List<RawBar>() { this };
        public virtual List<RawBar> FullRaws => new List<RawBar>() { this };

        public List<RawBar> GetRaws(RawsMode mode)
        {
            return GetRaws(mode, false, null);
        }

        /// <summary>
        /// The base bar is a leaf, so every mode returns a list holding just this bar.
        /// </summary>
        public virtual List<RawBar> GetRaws(RawsMode mode, bool Reverse, int? r)
        {
            return new List<RawBar>() { this };
        }

        public virtual List<RawBar> GetAllRaws()
        {
            return new List<RawBar>() { this };
        }

        public virtual List<RawBar> GetCrossRaws(int row, RawSearchInfo info)
        {
            return new List<RawBar>() { this };
        }

        public virtual RawSearchInfo RSInfo(bool vfull)
        {
            return new RawSearchInfo(true, vfull, IsTableLine);
        }

        //親子間で使用されるもの
        //親のメソッドに、イベントを根本から渡すシステム
        public object GetParentData(RawsData flag)
        {
            return GetParentData(null, flag);
        }

        public object GetParentData(RawBar child, RawsData rd)
        {
            switch (rd)
            {
                case RawsData.Bank:
                    return GetParentBank(child);

                case RawsData.AddPos:
                    return GetPData.AddPos(this, true);

                case RawsData.Load:
                    return GetParentLoad();

                case RawsData.OutData:
                    return GetParent_OutputData(child);

                case RawsData.NearView:
                    return GetPData.NearView(this, false);

                case RawsData.ViewCenter:
                    return GetPData.ViewCenter(this);

                case RawsData.ViewSerect:
                    return GetPData.ViewSerect(this);

                case RawsData.ViewOutSize:
                    return GetPData.ViewOutSize(this);

                default:
                    return null;
            }
        }

        protected virtual IceImage GetParentBank(RawBar child)
        {
            // Only a JointPrime parent supplies a bank and is told which child asks; elsewhere the
            // result is null, and DataCollect then records a zero-size entry.
            if (Parent is JointPrime parent)
            {
                return parent.GetParentBank(this);
            }
            return null;
        }

        //　親がいる場合は親から
        protected OutPutData GetParent_OutputData(RawBar child)
        {
            //　子がいて、　どちらもない
            if (this == child && OutData == null)
            {
                // Null comes back only when a bar is asked about itself and has no OutData of its
                // own.
                return null;
            }

            // Starts from Normal mode, applies the parent chain's merged data, then this bar's own
            // data, so the settings nearest the bar are applied last.
            var dt = new OutPutData(OutPutMode.Normal);

            if (Parent != null)
            {
                // Parents are asked with a null child, so they always return merged data, never
                // null.
                var v = Parent.GetParent_OutputData(null);
                dt.OverRide(v, false);
            }

            if (OutData != null)
            {
                dt.OverRide(OutData, true);
            }

            return dt;
        }

        protected string GetParentLoad()
        {
            // Gives the nearest LoadFile up the chain, or null when no ancestor has one.
            if (LoadFile != null)
            {
                return LoadFile;
            }

            if (Parent != null)
            {
                return Parent.GetParentLoad();
            }

            return null;
        }

        protected int GetParent_Len()
        {
            // Walks up while bars inherit length. The first bar that does not inherit gives its
            // own Len, and a chain that ends without such a bar gives 7.
            if (!IsParentLenUse)
            {
                return Len;
            }
            
            if (Parent != null)
            {
                return Parent.GetParent_Len();
            }

            return 7;
        }


        protected bool GetParent_Open()
        {
            if (!IsParentOpenUse)
            {
                return Open;
            }

            if (Parent != null)
            {
                return Parent.GetParent_Open();
            }

            // Reaching the top without a bar that owns its open state throws.
            throw new System.Exception();
        }

        protected PalletInfo GetParent_PalletInfo()
        {
            // The root's palette is the starting point, and each lower bar with PalletActive
            // overrides the inherited info with its own.
            if(Parent==null)
            {
                return ThisPalletInfo;
            }
            else
            {
                var thisPI = Parent.GetParent_PalletInfo();
                if(PalletActive)
                {
                    thisPI.Override(ThisPalletInfo);
                }

                return thisPI;
            }
        }

        //保存
        public void Raw_Save(StreamWriter sw, string path, bool ThisName = true)
        {
            string buttonName = SaveLoad.SaveText(GetType(), SaveType.Word);

            if (ThisName)
            {
                IceForm.State.Text += SaveLoad.SaveOption(buttonName, SaveType.State);
            }
            else
            {
                IceForm.State.Text += "■";
            }

            sw.WriteLine(SaveLoad.SaveOption(buttonName, SaveType.Head));

            // MainCube's default length 2 is not written, while DualCube always writes its length.
            if (this is MainCube && this.Len != 2)
            {
                sw.WriteLine("Len");
                sw.WriteLine(Len.ToString());
            }
            else if(this is DualCube)
            {
                sw.WriteLine("Len");
                sw.WriteLine(Len.ToString());
            }

            // Open or Close is written only for bars that can open.
            if (Openable)
            {
                if (Open)
                {
                    sw.WriteLine("Open");
                }
                else
                {
                    sw.WriteLine("Close");
                }
            }

            if (StateFlag != 0)
            {
                sw.WriteLine("State");
                sw.WriteLine(StateFlag.ToString());
            }

            if (Number != 0)
            {
                sw.WriteLine("Number");
                sw.WriteLine(Number.ToString());
            }

            if(Active)
            {
                sw.WriteLine("Active");
            }

            // Subclass entries come before the position, source, output and palette sections, and
            // the end marker closes the block.
            Raw_Save_Joint(sw, path);
            Raw_Save_Each(sw, path);

            SaveLoad.Position_Write(sw, pos);

            if (ThisSource != null)
            {
                SourceData.Source_Write2(sw, ThisSource, path);
            }

            if (OutData != null)
            {
                OutPutData.OutPut_Save(sw, OutData, path);
            }

            if(PalletActive)
            {
                SaveLoad.Pallet_Save(sw, ThisPalletInfo);
            }

            sw.WriteLine(SaveLoad.SaveOption(buttonName, SaveType.End));
        }

        protected virtual void Raw_Save_Joint(StreamWriter sw, string path)
        { }

        protected virtual void Raw_Save_Each(StreamWriter sw, string path)
        { }

        //読み込み
        public void Raw_Load(StreamReader sr, string path, bool state, bool rawState)
        {
            string buttonName = SaveLoad.SaveText(GetType(), SaveType.Word);
            // This is the same end marker Raw_Save writes last, and it ends the loop below.
            var end = SaveLoad.SaveOption(buttonName, SaveType.End);

            //stateがTrueとは、
            //大本が、ラインやテーブルの場合
            //キューブでコールされた場合はstateはFalse
            //また、組んでいくとき(Creator)のproxyモードなら無条件でTrue
            if (state)
            {
                IceForm.State.Text += SaveLoad.SaveOption(buttonName, SaveType.State);
                IceForm.State.Refresh();
            }
            else
            {
                IceForm.State.Text += "■";
                IceForm.State.Refresh();
            }

            // Each line is tested against every key, and a value line is read inside its key's
            // branch. Reading stops at the end marker or at the end of the stream.
            for (string st = sr.ReadLine(); st != null; st = sr.ReadLine())
            {
                if (st == "Len")
                {
                    st = sr.ReadLine();
                    // A value that fails to parse leaves the current length unchanged; on bars
                    // that inherit length, the value goes to the parent.
                    try
                    {
                        //基本は変更できないが、
                        //列の数が7であることが必須で、
                        //もしそれが違う場合に3などで動く
                        this.Len = int.Parse(st);
                    }
                    catch
                    {
                    }
                }

                if (st == "State")
                {
                    st = sr.ReadLine();
                    try
                    {
                        // byte.Parse rejects anything above 255 or non-numeric, so the old flag
                        // stays.
                        this.StateFlag = byte.Parse(st);
                    }
                    catch
                    {
                    }
                }

                if (st == "Number")
                {
                    st = sr.ReadLine();
                    try
                    {
                        this.Number = byte.Parse(st);
                    }
                    catch
                    {
                    }
                }

                if (st == "Open")
                {
                    Open = true;
                }

                if (st == "Close")
                {
                    Open = false;
                }

                if (st == "Active")
                {
                    Active = true;
                }

                // The hooks see every line, including ones already handled above.
                Raw_Load_Joint(st, sr, path, rawState);
                Raw_Load_Each(st, sr);


                //　ポジション
                if (st == "Position---")
                {
                    pos = SaveLoad.Position_Read(sr);
                }

                //　ソース
                if (st == "Source---")
                {
                    ThisSource = SourceData.Source_Read2(sr, path);
                }

                //　出力
                if (st == "OutPut---")
                {
                    // The OutPutData constructor reads the output section's lines from the same
                    // reader.
                    OutData = new OutPutData(sr, path);
                }

                if (st == "PaletteSetting---")
                {
                    ThisPalletInfo = SaveLoad.Pallet_Load(sr);
                }

                if (st == end)
                {
                    //行列から抜け
                    break;
                }
            }
        }

        protected virtual void Raw_Load_Joint(string st, StreamReader sr, string path, bool State)
        { }

        protected virtual void Raw_Load_Each(string st, StreamReader sr)
        { }
    }
}

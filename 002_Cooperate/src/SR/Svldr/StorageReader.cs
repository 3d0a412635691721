/*
 * Loads a cube's stored binary data from the file "<id>.it" in the image folder. A file starts
 * with an int32 version. From version 101 a header follows: a bank byte, a name, an opacity byte
 * and a flag byte. A bank holds a count byte and that many children, read by the same routine. A
 * single piece holds four int16 values for position and size, an int32 length and that many bytes,
 * decoded by StreamChange_Ver1.ReadAll. Any exception sets GetError instead of escaping.
 */
using System;
using Cooperate.MyRoot;
using System.Drawing;
using ImageCD;
using System.Windows.Forms;
using System.IO;

namespace Cooperate.SR.Svldr
{
    class StorageReader
    {
        /// <summary>
        /// Set true by any failed read; nothing in this class resets it.
        /// </summary>
        internal bool GetError;

        string saveDir;

        /// <summary>
        /// Id "12" maps to "12.it".
        /// </summary>
        Func<string, string> PlusTail = c => c + ".it";

        internal StorageReader(string dir)
        {
            saveDir = dir;
        }

        internal void ReadStorage_And_Set(SrCube cb, string id)
        {
            if (id == null) return;
            // The ID is stored even when the file is missing, so the cube keeps it.
            cb.MyID = id;
            string path = GetPath(id);
            // With no file, MyData is left as it was.
            if (!File.Exists(path)) return;
            try
            {
                CipeData dt = DataReading(path);
                cb.MyData = dt;
            }
            catch
            {
                // A failed read leaves MyData unchanged and only raises GetError.
                GetError = true;
            }
        }

        string GetPath(string id)
        {
            string name = PlusTail(id);
            string path = Path.Combine(saveDir, name);
            return path;
        }

        CipeData DataReading(string path)
        {
            CipeData data;
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader br = new BinaryReader(fs))
                {
                    ReadingData rd = new ReadingData();
                    rd.Ver = br.ReadInt32();
                    data = ReadStart(br, rd);
                }
            }
            return data;
        }

        CipeData ReadStart(BinaryReader br, ReadingData RD)
        {
            //バージョンチェック
            if (VerCheck.Check101(RD.Ver))
            {
                // Older files have no header, so IsBank stays false and name, opacity and flag
                // keep their defaults.
                ReadAppend(br, RD);
            }
            if (RD.IsBank)
            {
                // The count is one byte, so a bank holds at most 255 children.
                byte count = br.ReadByte();
                return BankReadStart(br, RD, count);
            }
            else
            {
                RD.Px = br.ReadInt16();
                RD.Py = br.ReadInt16();
                RD.Sw = br.ReadInt16();
                RD.Sh = br.ReadInt16();
                // An int32 length prefix tells ReadBytes how many encoded bytes follow.
                int len = br.ReadInt32();
                RD.Bytes = br.ReadBytes(len);
                return CreateOneCipe(RD);
            }
        }

        void ReadAppend(BinaryReader br, ReadingData RD)
        {
            if (br.ReadByte() == 1) RD.IsBank = true;
            RD.Name = br.ReadString();
            RD.Opac = br.ReadByte();
            RD.Flag = br.ReadByte();
        }

        CipeByte CreateOneCipe(ReadingData RD)
        {
            CipeByte cat = new CipeByte();
            RD.HeadSet(cat);
            cat.Point = RD.GetPoint();
            cat.Size = RD.GetSize();
            // Zero width or height, or no bytes, counts as empty; Data is then not set.
            if (!RD.IsEmpty())
            {
                cat.Data = RebirthData(RD.Bytes, cat.Size);
            }
            return cat;
        }

        CipeBank BankReadStart(BinaryReader br, ReadingData myRD, byte count)
        {
            CipeBank cat = new CipeBank();
            myRD.HeadSet(cat);
            for (int i = 0; i < count; i++)
            {
                ReadingData RD = new ReadingData();
                // Children inherit the parent's version, since the file holds only one version
                // number, at its start.
                RD.Ver = myRD.Ver;
                CipeData data = ReadStart(br, RD);
                cat.Datas.Add(data);
            }
            return cat;
        }

        byte[] RebirthData(byte[] bts, Size size)
        {
            byte[] data;
            using (MemoryStream ms = new MemoryStream(bts))
            {
                using (BinaryReader br = new BinaryReader(ms))
                {
                    data = StreamChange_Ver1.ReadAll(br, size);
                }
            }
            return data;
        }
    }

    /// <summary>
    /// Holds one piece's fields while it is read, before HeadSet and the Create methods copy them
    /// into a CipeData.
    /// </summary>
    class ReadingData
    {
        internal int Ver;
        internal byte[] Bytes;
        internal short Px, Py, Sw, Sh;
        internal bool IsBank;
        internal string Name;
        internal byte Opac, Flag;

        internal bool IsEmpty()
        {
            if (Sw < 1 || Sh < 1) return true;
            if (Bytes == null) return true;
            if (Bytes.Length == 0) return true;
            return false;
        }
        internal Point GetPoint()
        {
            return new Point(Px, Py);
        }
        internal Size GetSize()
        {
            return new Size(Sw, Sh);
        }

        internal void HeadSet(CipeData cat)
        {
            cat.Name = Name;
            cat.Flag.SetOpac(Opac);
            cat.Flag.SetLoadFlag(Flag);
            // The bank flag comes from the object's actual type, not from the header byte.
            cat.Flag.SetIsBank(cat is CipeBank);
        }
    }

    static class VerCheck
    {
        internal static bool Check101(int ver)
        {
            // A version of 100 gives false, and 101 or more gives true.
            if (ver < 101) return false;
            return true;
        }
        
    }

}

/*
 * Saves a cube's CipeData to its own file, named by the cube's id plus ".it", inside the storage
 * directory. The file holds the int 101 followed by one record written recursively. Each record is
 * a bank flag byte, the name, opacity and save flag, then either image position, size and encoded
 * bytes, or a child count and the children.
 */
using System;
using System.Drawing;
using System.IO;
using ImageCD;
using Cooperate.MyRoot;

namespace Cooperate.SR.Svldr
{
  class StorageWriter
  {
    internal bool GetError;

    /// <summary>ストレージのダイレクトリ</summary>
    private string saveDir;

    /// <summary>ファイルが短絡する語尾</summary>
    private Func<string, string> PlusTail
      = st => st + ".it";

    internal StorageWriter(string dir)
    {
      this.saveDir = dir;
    }



    /// <summary>
    /// CubePunisherから距離を置いて抜き出した。
    /// セーブすべきデータが対応しているかを返すので、可能性からフロアデータを含んだ
    /// </summary>
    internal string TryStorage(SrCube cb)
    {
      //Cubeが維持するシピデータを参照する
      CipeData data = cb.MyData;

      // Without data nothing is written and the cube's existing id, possibly null, is returned.
      if (null == data)
      {
        //seek only
        return cb.MyID;
      }

      //既存判定
      string id = cb.MyID;

      //初出判定
      if (null == id)
      {
        //新規idの生成
        id = DalnoBex.MyRandom.Get(8);

        //ブロックオブジェクトに新規Idのキャッシュを作る
        cb.MyID = id;
      }


      // == = == = == = == = == = == = == = == = == = == 
      // == = == = == = == = == = == = == = == = == = == 
      // == = == = == = == = == = == = == = == = == = == 

      Operation2(id, data);


      // == = == = == = == = == = == = == = == = == = == 
      // == = == = == = == = == = == = == = == = == = == 
      // == = == = == = == = == = == = == = == = == = == 

      //戻り値
      return id;
    }

    void Operation2(string id, CipeData data)
    {
      const int code = 101;

      //ファイルを作る
      var path = GetPath(id);

      // FileMode.Create overwrites an earlier save for the same id.
      using (var file = new FileStream(path, FileMode.Create, FileAccess.Write))
      using (var bw = new BinaryWriter(file))
      {
        //シグネチャーを表記する範囲
        bw.Write(code);

        //画像圧縮
        SaveOne(bw, data);
      }
    }

    void SaveOne(BinaryWriter bw, CipeData data)
    {
      if(data == null) { throw new Exception(); }

      if(data is CipeBank) 
      {
        SaveHead(bw, data, true);

        SaveBank(bw, data as CipeBank);
      }
      else if (data is CipeByte)
      {
        SaveHead(bw, data, false);

        SaveByte(bw, data as CipeByte);
      }
      else
      {
        throw new Exception();
      }

    }

    void SaveHead(BinaryWriter bw, CipeData data, bool isB)
    {
      byte isBank = (byte)(isB ? 1 : 0);
      bw.Write(isBank);

      //name
      string name = data.Name ?? "";
      // BinaryWriter prefixes the string with its length; a null name is stored as empty.
      bw.Write(name);

      //opac and saveFlag
      bw.Write(data.Flag.GetOpac());
      bw.Write(data.Flag.GetSaveFlag());
    }

    void SaveByte(BinaryWriter bw, CipeByte data)
    {
      Point p =  data.Point;
      Size s = data.Size;

      // Unchecked casts keep the low 16 bits, so coordinates outside the short range do not
      // round-trip.
      bw.Write((short)p.X);
      bw.Write((short)p.Y);
      bw.Write((short)s.Width);
      bw.Write((short)s.Height);

      if (data.IsEmpty())
      {
        // An empty image stores a length of 0 and no bytes.
        bw.Write(0);
      }
      else
      { 
        byte[] prime = ChangeData(data.Data, s);
            
        // The encoded length precedes the bytes so the block's extent is known.
        bw.Write(prime.Length);
        bw.Write(prime);
      }
    }

    private void SaveBank(BinaryWriter bw, CipeBank data)
    {
      var block = data.Datas;
      int count = block.Count;

      // The count must fit one byte. With more than 255 entries GetError is set and a count of 0
      // is written with no children, and the rest of the file is still written.
      if (255 < count)
      {
        GetError = true;

        bw.Write((byte)0);
      }
      else
      {
        bw.Write((byte)count);

        foreach (var v in block)
        {
          SaveOne(bw, v);
        }

      }

    }

    /// <summary>
    /// Encodes the raw image through StreamChange_Ver1 into memory and returns the bytes.
    /// </summary>
    byte[] ChangeData(byte[] prime, Size size)
    {
      using (var ms = new MemoryStream())
      using (var bw = new BinaryWriter(ms))
      {
        StreamChange_Ver1.WriteAll(bw, prime, size);

        return ms.ToArray();
      }
    }


    private string GetPath(string id)
    {
      string st = PlusTail(id);
      return Path.Combine(this.saveDir, st);
    }


  }
}

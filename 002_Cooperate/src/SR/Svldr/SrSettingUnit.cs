/*
 * Stores user settings as lines in the config file and applies them on load. The only line written
 * is "ViewA", present when unit.Prm.AnotherPic is set. MemoConfig caches the lines last loaded or
 * written, and Save compares against it to skip redundant writes.
 */
using System.Collections.Generic;
using System.IO;

namespace Cooperate.SR.Svldr
{
  /// <summary>
  /// テキスト・オブジェクト１・オブジェクト２
  /// </summary>
  class SrSettingUnit : SrUnderUnit
  {
    string[] MemoConfig;
    /// <summary>
    /// Writes the settings only when they differ from what was last loaded or written. When there is nothing
    /// to store, the file is deleted instead.
    /// </summary>
    internal void Save()
    {
      var sts = CreateStrings();

      if (sts.Length != 0)
      {
        if (!CompareStrings(sts))
        {
          FileCreate(sts);
          MemoConfig = sts;
        }
      }
      else
      {
        FileVanish();
        MemoConfig = null;
      }
    }

    //ファイルに書き出し
    private void FileCreate(string[] sts)
    {
      string path = SrSystemPath.GetConfigPath();
      // FileMode.Create replaces any existing file, so stale lines never remain.
      using (var fs_W = new FileStream(path, FileMode.Create, FileAccess.Write))
      using (var sw = new StreamWriter(fs_W))
      {
        foreach (string st in sts)
        {
          sw.WriteLine(st);
        }
      }
    }



    void FileVanish()
    {
      var path = SrSystemPath.GetConfigPath();
      
      if (File.Exists(path))
      {
        File.Delete(path);
      }
    }
    bool CompareStrings(string[] sts)
    {
      // A missing cache counts as no lines, so any non-empty set differs and is written.
      var reid = MemoConfig ?? new string[0];

      if (sts.Length == reid.Length)
      { 
        for(int i = 0; i < sts.Length; i++)
        {
          if (sts[i] != reid[i]) return false;
        }

        return true;
      }
      else
      {
        return false;
      }

    }

    /// <summary>
    /// 上書のロード
    /// </summary>
    internal void Load()
    {
      // With no file, TryFileRead returns null and the cache and settings stay unchanged.
      string[] sts = TryFileRead();

      if (sts != null)
      {
        MemoConfig = sts;

        OverRide(sts);
      }
    }
    string[] TryFileRead()
    {
      var path = SrSystemPath.GetConfigPath();

      if (File.Exists(path))
      {
        var stList = new List<string>();

        using (var fsR = new FileStream(path, FileMode.Open, FileAccess.Read))
        using (var sr = new StreamReader(fsR))
        {
          string line = sr.ReadLine();

          while (line != null)
          {
            stList.Add(line);
            line = sr.ReadLine();
          }
        }

        return stList.ToArray();
      }
      else
      {
        return null;
      }
    }



    /// <summary>
    /// Each enabled option adds one line; an empty result makes Save delete the file.
    /// </summary>
    string[] CreateStrings()
    {
      List<string> result = new List<string>();
  
      //アライン
      if (unit.Prm.AnotherPic)
      {
        result.Add("ViewA");
      }

      return result.ToArray();
    }


    void OverRide(string[] sts)
    {
      ArrayReader reader = new ArrayReader(sts);


      //アライン
      var first = reader.ReadLine();

      // Lines are applied in order and unknown ones are ignored; a missing "ViewA" does not reset
      // AnotherPic to false.
      while(first != null)
      {
        // Each "ViewA" sets AnotherPic and refreshes the view button through ChangeBtView.
        if (first == "ViewA")
        {
          unit.Prm.AnotherPic = true;
          unit.Rel.Sub.ChangeBtView();
        }

        first = reader.ReadLine();
      }
    }

    
  }

  /// <summary>
  /// Hands out array entries one at a time, returning null after the last; a null array is read as
  /// empty.
  /// </summary>
  class ArrayReader
  {
    string[] array;
    int index = 0;

    internal ArrayReader(string[] ar)
    {
      this.array = ar ?? new string[0];
    }

    internal string ReadLine()
    {
      if(DalnoBex.Extend_Once.IndexContains(array, index))
      {
        string result = array[index];
        index += 1;
        return result;
      }
      else
      {
        return null;
      }
    }
  }

}

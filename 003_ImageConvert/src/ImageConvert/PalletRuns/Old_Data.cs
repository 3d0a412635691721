/*
 * Fixed colour tables for the older pallet path: two colour lists, and two dictionaries that map
 * exact RGB colours to integer codes. Run_Core_Old uses BorderDictionary for border layers and
 * BorderDictionary_Chng for a border layer named chng.
 */
using System.Drawing;
using System.Collections.Generic;
using IceDatas;
using ImageConvert.ByteImages;
using ImageCD.PalletData;
using DalnoBex;

namespace ImageConvert.PalletRuns
{
    static class Old_Data
    {
        internal static List<Color> BorderCheckList()
        {
            List<Color> dt = new List<Color>();
            // FromArgb with three components gives alpha 255, so a colour must equal that opaque
            // value to match.
            dt.Add(Color.FromArgb(0, 255, 255));
            dt.Add(Color.FromArgb(0, 0, 255));
            dt.Add(Color.FromArgb(255, 0, 0));
            dt.Add(Color.FromArgb(255, 0, 255));
            return dt;
        }
        internal static List<Color> BorderCheckList_Plus()
        {
            List<Color> dt = new List<Color>();
            dt.Add(Color.FromArgb(0, 255, 0));
            dt.Add(Color.FromArgb(0, 200, 0));
            dt.Add(Color.FromArgb(200, 0, 0));
            dt.Add(Color.FromArgb(80, 255, 150));
            dt.Add(Color.FromArgb(255, 150, 80));
            dt.Add(Color.FromArgb(255, 255, 255));
            return dt;
        }
        internal static Dictionary<Color, int> BorderDictionary()
        {
            // Several colours share a code; for example, (0,0,255) and (50,100,255) both give 2.
            // Add throws on a repeated key, so each colour may appear only once.
            var dt = new Dictionary<Color, int>();
            dt.Add(Color.FromArgb(0, 255, 255), 1);
            dt.Add(Color.FromArgb(0, 0, 255), 2);
            dt.Add(Color.FromArgb(255, 0, 0), 3);
            dt.Add(Color.FromArgb(255, 0, 255), 4);
            dt.Add(Color.FromArgb(255, 255, 0), 5);
            dt.Add(Color.FromArgb(0, 0, 0), 6);
            dt.Add(Color.FromArgb(50, 100, 255), 2);
            dt.Add(Color.FromArgb(255, 50, 100), 3);
            dt.Add(Color.FromArgb(0, 200, 0), -1);
            dt.Add(Color.FromArgb(80, 255, 150), -1);
            dt.Add(Color.FromArgb(200, 0, 0), -2);
            dt.Add(Color.FromArgb(255, 150, 80), -2);
            return dt;
        }
        internal static Dictionary<Color, int> BorderDictionary_Chng()
        {
            // Only negative codes are used here; yellow and cyan both give -3.
            var dt = new Dictionary<Color, int>();
            dt.Add(Color.FromArgb(255, 0, 0), -2);
            dt.Add(Color.FromArgb(0, 255, 0), -1);
            dt.Add(Color.FromArgb(255, 255, 0), -3);
            dt.Add(Color.FromArgb(0, 255, 255), -3);
            return dt;
        }
    }
}

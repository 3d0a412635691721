/*
 * Builds folder and file paths. The application-relative ones cover the palette and _temp folders
 * and the setting and test save files; a fixed absolute folder holds the PSD sample paths.
 */
using System.IO;

namespace DalnoBex
{
    public static class SysPath
    {
        /// <summary>
        /// Every call recomputes the folder from the running executable's location.
        /// </summary>
        static public string AppliFolder
            => Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

        static public string PalletFolder
            => Path.Combine(AppliFolder, "palette");

        static public string IceTempFolder
            => Path.Combine(AppliFolder, "_temp");
    }

    public static class SysPath2
    {
        // プログラムを作る用
        static public string DashBoard => @"C:\Users\lantatia\_保存\_ダッシュボード";

        static public string SamplePsd => Path.Combine(DashBoard, "TestPsd.psd");

        static public string TestOutPsd => Path.Combine(DashBoard, "TestOut.psd");

        static public string SettingPath => Path.Combine(
            SysPath.AppliFolder,
            "setting.save"
            );

        static public string TestSavePath => Path.Combine(
            SysPath.AppliFolder,
            "test.save"
            );

    }

}

/*
 * Entry points that open single tool screens. Each screen is hosted in a MockStatic window, shown
 * as a standalone non-modal form, or routed through SourcePageForm's single window. ScSampleStart
 * also imports a fixed sample file on opening. The path methods return fixed file paths in one
 * local folder: PSD files to load and save, and a send sample.
 */
using Debug = System.Diagnostics.Debug;

using PsdConvert;
using IceDatas;
using Cooperate.SC;
using DalnoBex;
using System.Windows.Forms;

namespace Cooperate
{
    public static class CoopTest
    {
        public static void FsStart()
        {
            MockStatic.Show(new FS.FileStockControl());
        }

        public static void ScStart()
        {
            // Opens or brings forward the one SourcePageForm without importing a file.
            SourcePageForm.ThisShow();
        }

        public static void ScSampleStart()
        {
            SourcePageForm.ThisShow(SamplePath1());
        }

        public static void BrStart()
        {
            MockStatic.Show(new BR.BankRecomControl());
        }

        public static void SrStart()
        {
            var b = new SR.SendReturnForm();
            // Each call builds and shows another independent form.
            b.Show();
        }

        public static void OmStart()
        {
            var b = new OM.OneManegeForm();
            b.Show();
        }

        public static void SsrStart()
        {
            var b = new SSR.SecondSourceRecombinationForm();
            b.Show();
        }

        public static string SamplePath1() { return @"C:\ダッシュボード\TestPsd.psd"; }
        public static string SamplePath2() { return @"C:\ダッシュボード\test123.psd"; }
        public static string SampleSavePath1() { return @"C:\ダッシュボード\TestPsdSave.psd"; }
        public static string SampleSavePath2() { return @"C:\ダッシュボード\test123Save.psd"; }
        public static string SampleSrPath() { return @"C:\ダッシュボード\SendTest.tsd"; }

    }
}

/*
 * Builds the .psd paths for sending and returning a region, placed in the directory of the project
 * file in data.LoadPath. The send path uses the region's PathHead, or a name typed into a
 * NameInputter dialog when no head is stored or AbsDialog is set. The return path needs a stored
 * head and an existing file. Check_SendOK only requires a saved project. Check_ReturnOK also needs
 * a stored head and an existing file, and stays silent when the file is missing.
 */
using System.IO;
using System.Windows.Forms;
using DalnoBex;

namespace Cooperate.SR.Sndr
{
    class SendPathUnit : SrUnderUnit
    {
        internal string GetSendPath(RegionDataS rg, bool AbsDialog)
        {
            var loadPath = data.LoadPath;
            if( loadPath == null)
            {
                unit.Rel.State("先にプロジェクトの保存が必要です");
                return null;
            }

            // A saved project is required because the send file is written into the project's own
            // directory.
            var loadDir = Path.GetDirectoryName(loadPath);
            var f_exists = Directory.Exists(loadDir);
            if (!f_exists)
            {
                unit.Rel.State("保存先のディレクトリがありません");
                return null;
            }

            var TempHeadName = rg.PathHead;
            // The dialog opens when no head is stored or AbsDialog asks for a new name; on two
            // bools, | gives the same result as || here.
            if (TempHeadName == null | AbsDialog)
            {
                // A cancelled dialog yields null, and GetSendPath then returns null without a
                // status message.
                TempHeadName = GetHead_Dialog(loadDir);
            }

            if (TempHeadName != null)
            {
                // For example, a project file in folder D with head "layer" gives D\layer.psd.
                return CombinePath(loadDir, TempHeadName);
            }

            return null;
        }


        private string GetHead_Dialog(string dir)
        {
            var form = new NameInputter();
            var mock = new MockForm(form);
            var result = mock.ShowDialog();
            if (result == DialogResult.OK)
            {
                return form.GetName();
            }
            return null;
        }

        internal string GetReturnPath(RegionDataS rg)
        {
            var loadPath = data.LoadPath;
            if (loadPath == null)
            {
                unit.Rel.State("先にプロジェクトの保存が必要です");
                return null;
            }

            var TempHeadName = rg.PathHead;
            if (TempHeadName == null)
            {
                unit.Rel.State("パス情報が登録されていません");
                return null;
            }
            var loadDir = Path.GetDirectoryName(loadPath);
            var TempPath = CombinePath(loadDir, TempHeadName);
            // Passing true makes a missing file post a status message; Check_ReturnOK passes false
            // to stay quiet.
            if (CheckCorrectPath(TempPath, true))
            {
                return TempPath;
            }

            return null;
        }

        internal bool Check_SendOK(RegionDataS rg)
        {
            if (!CheckLoadPath()) return false;

            return true;
        }

        internal bool Check_ReturnOK(RegionDataS rg)
        {
            if (!CheckLoadPath()) return false;

            if (rg.PathHead == null) return false;

            // The directory is not checked on its own here; File.Exists on the full path covers
            // it.
            var TempPath = CombinePath(Path.GetDirectoryName(data.LoadPath), rg.PathHead);
            if (!CheckCorrectPath(TempPath, false)) return false;

            return true;
        }

        private bool CheckLoadPath()
        {
            if (data.LoadPath != null)
            {
                return true;
            }
            return false;
        }

        private bool CheckCorrectPath(string path, bool state)
        {
            if (!File.Exists(path))
            {
                if (state) unit.Rel.State("ファイルが見つかりません");
                return false;
            }

            return true;
        }

        private string CombinePath(string dir, string head)
        {
            // .psd is always appended, so a head that already ends in .psd would give a name like
            // "a.psd.psd".
            return Path.Combine(dir, head + ".psd");
        }
    }
}

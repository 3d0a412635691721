/*
 * Builds send and return .psd paths like the region-based unit, but reads the head name from a
 * SendInOption's HeadName rather than a region's PathHead. GetSendPath needs a saved project whose
 * directory exists. It asks for a name by dialog when none is stored or AbsDialog is set.
 * GetReturnPath needs a stored head and an existing file next to the project. CombinePath is
 * internal here.
 */
using System.IO;
using System.Windows.Forms;
using DalnoBex;

namespace Cooperate.SR.Sndr
{
    class SendPathUnit2 : SrUnderUnit
    {
        internal string GetSendPath(SendInOption rg, bool AbsDialog)
        {
            var loadPath = data.LoadPath;
            if( loadPath == null)
            {
                unit.Rel.State("先にプロジェクトの保存が必要です");
                return null;
            }

            var loadDir = Path.GetDirectoryName(loadPath);
            var f_exists = Directory.Exists(loadDir);
            if (!f_exists)
            {
                unit.Rel.State("保存先のディレクトリがありません");
                return null;
            }

            var TempHeadName = rg.HeadName;
            // When AbsDialog is true, a typed name replaces the stored head for this call only. It
            // reaches opt.HeadName only if the caller stores it, as SendStreet does once a path is
            // returned.
            if (TempHeadName == null | AbsDialog)
            {
                TempHeadName = GetHead_Dialog(loadDir);
            }

            if (TempHeadName != null)
            {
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

        internal string GetReturnPath(SendInOption rg)
        {
            var loadPath = data.LoadPath;
            if (loadPath == null)
            {
                unit.Rel.State("先にプロジェクトの保存が必要です");
                return null;
            }

            var TempHeadName = rg.HeadName;
            // Without a head, no file name can be formed, so the return stops with a status
            // message.
            if (TempHeadName == null)
            {
                unit.Rel.State("パス情報が登録されていません");
                return null;
            }
            var loadDir = Path.GetDirectoryName(loadPath);
            var TempPath = CombinePath(loadDir, TempHeadName);
            // true makes a missing file post a status message before null is returned.
            if (CheckCorrectPath(TempPath, true))
            {
                return TempPath;
            }

            return null;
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


        internal string CombinePath(string dir, string head)
        {
            return Path.Combine(dir, head + ".psd");
        }
    }
}

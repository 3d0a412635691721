/*
 * Keeps at most one live source-page window in a static field and gives static access to it.
 * Through that access callers can show the window, import a file, set the status text and read the
 * preview data. A disposed form counts as absent, so the next ThisShow builds a fresh one. The
 * other calls do nothing, or return nulls, when no live form exists.
 */
using System.Windows.Forms;

using PsdConvert;
using ImageConvert;
using IceDatas;
using DalnoBex;

using Cooperate.SC;

namespace Cooperate
{
    public class SourcePageForm : MockForm
    {
        private ScCombine cont;
        private static SourcePageForm thisForm;

        private SourcePageForm()
        {
            cont = new ScCombine();
            MockSet(cont);
        }




        private static SourcePageForm GetThisForm()
        {
            // The field is read once into a local, so the null and disposed checks and the return
            // all use the same instance.
            var f = thisForm;
            if (f == null) return null;
            if (f.IsDisposed) return null;
            return f;
        }

        public static void ThisShow()
        {
            ThisShow(null);
        }

        public static void ThisShow(string path)
        {
            var f = GetThisForm();
            if (f == null)
            {
                f = new SourcePageForm();
                thisForm = f;
            }
            // The import runs before the form is shown, so a new window opens with the file
            // already loaded.
            if (path != null) f.cont.PageImport(path);

            Extend_Ciontrol.ShowOrActive(f);
        }

        public static void FormActive()
        {
            var f = GetThisForm();
            if (f == null) return;
            Extend_Ciontrol.ShowOrActive(f);
        }


        public static void ThisTate(string st)
        {
            var f = GetThisForm();
            if(f==null)return;
            f.cont.State(st);
        }
        

        public static void GetViewData(out IceImage bsk1,out PsdHeader bsk2)
        {
            var f = GetThisForm();
            // With no live form the preview gets nulls and draws nothing.
            if (f == null) 
            { 
                bsk1 = null;
                bsk2 = null;
                return; 
            }
            f.cont.GetViewData(out bsk1, out bsk2);
        }
    }
}

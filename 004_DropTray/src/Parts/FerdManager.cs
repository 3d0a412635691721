/*
 * Stores an InConter and two PrimeFarder references; SetParam sets all three and SetFerder
 * replaces only FerdX. GetRatio calls GetIncont on Cont, so SetParam must run first.
 */
using System.Windows.Forms;
using DalnoBex;

namespace DropTray.Parts
{
    class FerdManager
    {
        PrimeFarder FerdX;
        PrimeFarder FerdY;
        InConter Cont;

        public FerdManager()
        {

        }

        public void SetParam(InConter cont, PrimeFarder p1,PrimeFarder p2)
        {
            this.Cont = cont;
            this.FerdX = p1;
            this.FerdY = p2;
        }

        public void SetFerder(PrimeFarder p1)
        {
            this.FerdX = p1;
        }

        private void GetRatio()
        {
            this.Cont.GetIncont();
        }

    }
}

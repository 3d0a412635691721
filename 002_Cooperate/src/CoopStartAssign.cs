/*
 * Chooses which main form the application runs, based on a start word read from
 * DalnoBex.MyDropStart. "SendReturn" selects the send-return form and "OneManege" the one-manage
 * form. A missing or unrecognised word falls back to the send-return form. Before a form runs, the
 * matching flag in CpStartHolder is set.
 */
using System.Windows.Forms;

namespace Cooperate
{
    public static class CoopStartAssign
    {
        enum GoWord
        {
            SR=1,
            OM=2,
            None=0
        }

        public static void Start()
        {
            GoWord word = WordCheck();
            // A null or unknown start word comes back as None and is turned into SR here, so the
            // send-return form is the default.
            if (word == GoWord.None) word=GoWord.SR;

            switch (word)
            {
                case GoWord.None:
                    NormalStart();
                    break;

                case GoWord.SR:
                    SendStart();
                    break;

                case GoWord.OM:
                    OMStart();
                    break;
            }
        }

        static void NormalStart()
        {
            Application.Run(new Form());
        }

        static void BRStart()
        {
            Application.Run(new DalnoBex.MockForm(new BR.BankRecomControl()));
        }

        static void SendStart()
        {
            // The flag is set before Application.Run, which blocks until the form closes, so it is
            // already true for the form's whole lifetime.
            CpStartHolder.IsSrStart = true;
            Application.Run(new SR.SendReturnForm());
        }

        static void OMStart()
        {
            CpStartHolder.IsOmStart = true;

            Application.Run(new OM.OneManegeForm());
        }


        static GoWord WordCheck()
        {
            string st = DalnoBex.MyDropStart.TryGetStartWord();
            // Null means no start word was supplied.
            if (st == null)return GoWord.None;
            switch (st)
            {
                case "SendReturn": return GoWord.SR;
                case "OneManege": return GoWord.OM;
            }
            return GoWord.None;
        }
    }
}

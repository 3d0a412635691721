/*
 * Stores the core, the shared data and the local layout data passed to its constructor, and has no
 * other members.
 */
using Cooperate.MyRoot;

namespace Cooperate.BR
{
    internal class BrLocalControler
    {
        private BrCore Core;
        private BrData Data;
        private BrDataLocal DataL;


        #region コンストラクタ
        internal BrLocalControler(BrCore core,
                                    BrData data, BrDataLocal local
                                    )
        {
            Core = core; Data = data; DataL = local;
        }
        #endregion
    }
}

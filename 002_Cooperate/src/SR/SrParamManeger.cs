/*
 * Answers queries about the session from the shared data and local state: the project folder, and
 * whether the click mode is a drag or a right-click-ready state. It also holds two flags:
 * SrReloadUnit and RelSubPnit read AnotherPic, and RelSubPnit reads PanelTurn.
 */
using DalnoBex;
using System.Windows.Forms;
using System.IO;

namespace Cooperate.SR
{
    internal class SrParamManeger
    {
        private SrData data;
        private SrLocal lcl;
        private SrUnit unit;

        internal SrParamManeger(SrData dt, SrLocal local, SrUnit uni)
        {
            this.data = dt;
            this.lcl = local;
            this.unit = uni;
        }

        /// <summary>
        /// Prefers the folder of data.LoadPath. Only when RefPsd is true does it fall back to the
        /// folder of data.LoadPsdFile. It returns null when neither is set, and
        /// Path.GetDirectoryName can also return null for a root path.
        /// </summary>
        internal string ProjectFolder(bool RefPsd)
        {
            var path = data.LoadPath;
            if (path != null)
            {
                return Path.GetDirectoryName(path);
            }
            if (RefPsd)
            {
                var re = data.LoadPsdFile;
                if (re != null)
                {
                    return Path.GetDirectoryName(re);
                }
            }

            return null;
        }

        internal bool IsCubeDragging
        {
            get
            {
                return lcl.Mode == ClickMode.CubeDraging;
            }
        }

        /// <summary>
        /// True in either of the two ready modes.
        /// </summary>
        internal bool IsRightReady
        {
            get
            {
                return lcl.Mode == ClickMode.MenuReady
                    || lcl.Mode == ClickMode.CubeDragReady;
            }
        }

        internal bool AnotherPic { get; set; }

        internal bool PanelTurn { get; set; }
    }
}

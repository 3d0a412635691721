/*
 * Shared state of one source-page window, created by ScCombine and read by the page, the cube
 * setter and the preview. It holds the status label, preview button, loaded path, header and root
 * bank, the rows, and the selected cube.
 */
using Cooperate.MyRoot;
using DalnoBex;
using IceDatas;
using PsdConvert;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Cooperate.SC
{
    internal class ScData
    {
        internal Label StateLabel = new Label();
        internal RootRecterC ViewButton = new TextRectC();
        internal string LoadPath;
        internal PsdHeader PsdHead;
        internal IceBank PrimeBank;
        internal TopCubeLineCC TopLine = new TopCubeLineCC();
        internal SetHead Top => TopLine.Head;
        internal List<CubeLineCC> Lines = new List<CubeLineCC>();
        internal List<SetCube> Cubes => TopLine.Cubes;
        internal List<CubeLineCC> LinesS = new List<CubeLineCC>();
        internal SetCube ActiveCube;
        internal int X;
        internal int Y;

        internal ScView MyView;
        /// <summary>
        /// True only while a preview exists and has not been disposed, so a closed preview is
        /// rebuilt on the next button click.
        /// </summary>
        internal bool SubViewActive
        {
            get
            {
                if (MyView == null) return false;
                if (MyView.IsDisposed) return false;
                return true;
            }
        }
    }
}

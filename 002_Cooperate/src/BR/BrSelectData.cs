/*
 * Holds the current selection of a line and one of its cubes, plus a separate line picked by a
 * header click; none of these values is checked when it is set.
 */
using Cooperate.MyRoot;

namespace Cooperate.BR
{
    class BrSelectData
    {
        CubeLiner Line;
        BrCubeRecter Cube;

        internal void SetSet(CubeLiner l,BrCubeRecter c)
        {
            Line = l;
            Cube = c;
        }

        internal void ResetSet()
        {
            Line = null;
            Cube = null;
        }

        internal CubeLiner GetLine()
        {
            return Line;
        }

        internal BrCubeRecter GetCube()
        {
            return Cube;
        }

        /// <summary>
        /// True only when both fields are set and the line is a CubeLinerBR. The BrTopLine test
        /// runs first, so such a line is rejected even if it would also pass the second test.
        /// </summary>
        internal bool IsContSelected()
        {
            if (Line == null)
            {
                return false;
            }
            if (Cube == null)
            {
                return false;
            }

            if (Line is BrTopLine)//トップ専用ラインは対象外
            {
                return false;
            }
            if (Line is CubeLinerBR)//分解してあるのでこのようにしか指定できなくなった。
            {
                return true;
            }
            return false;
        }

        //見出しクリック用の別ポインタ
        CubeLiner ClickLine;

        /// <summary>
        /// Kept apart from Line and Cube, so ResetSet does not clear it.
        /// </summary>
        internal void SetHeadSelected(CubeLiner l)
        {
            ClickLine = l;
        }

        internal CubeLiner GetHeadSelected()
        {
            return ClickLine;
        }
    }
}

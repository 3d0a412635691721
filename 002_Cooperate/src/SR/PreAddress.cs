/*
 * Converts between whole-map grid coordinates and the map's sub-areas: one header column on the
 * left (headC) and one header row on top (topC). Content coordinates subtract both offsets, head
 * rows use only Y and component columns use only X. Each ...To... method is the exact inverse of
 * its partner, so ContToAll(AllToCont(p)) returns p. GetPart decides which area a map point falls
 * in.
 */
using System.Drawing;

namespace Cooperate.SR
{
    internal static class PreAddress
    {
        private static readonly int headC = 1;
        internal static int HeadCount
        {
            get
            {
                return headC;
            }
        }

        private static readonly int topC = 1;
        internal static int TopCount
        {
            get
            {
                return topC;
            }
        }

        internal static Point AllToCont(Point p)
        {
            // Example: map point (3, 2) becomes content point (2, 1).
            return new Point(p.X - headC, p.Y - topC);
        }

        internal static Point ContToAll(Point p)
        {
            return new Point(p.X + headC, p.Y + topC);
        }

        internal static int AllToHead(Point p)
        {
            return AllToHead(p.Y);
        }

        internal static int AllToHead(int y)
        {
            return y - topC;
        }

        internal static int HeadToAll(int y)
        {
            return y + topC;
        }


        internal static int AllToCompo(Point p)
        {
            return AllToCompo(p.X);
        }

        internal static int AllToCompo(int x)
        {
            return x - headC;
        }

        internal static int CompoToAll(int x)
        {
            return x + headC;
        }

        /// <summary>
        /// For Y &gt;= 1, an X of 1 or more is Cont and an X of 0 is Head. For Y == 0, an X of 0 is
        /// the Empty corner and every other X, including a negative one, is Compo. A negative Y, or
        /// a negative X below the top row, gives Unknown. Example: (0, 4) is Head and (5, 0) is
        /// Compo.
        /// </summary>
        internal static MapPart GetPart(Point p)
        {
            if (p.Y > topC - 1)
            {
                if (p.X > headC - 1)
                {
                    return MapPart.Cont;
                }
                else if (p.X == 0)
                {
                    return MapPart.Head;
                }
            }
            else if (p.Y == 0)
            {
                if (p.X == 0)
                {
                    return MapPart.Empty;
                }
                else
                {
                    return MapPart.Compo;
                }
            }
            return MapPart.Unknown;
        }
    }
}

/*
 * Shifts cube, region and filter positions when grid lines are inserted or deleted. The ISX flag
 * picks the axis: true works on X and Width (columns), false on Y and Height (rows). Each Push
 * method makes room for one new line at r, and each Deflate method removes count lines starting at
 * r, pulling later items back. Cubes inside the deleted span are handed to
 * unit.CB.Trans.MainToPool instead of being moved.
 */
using System.Linq;
using System.Drawing;

namespace Cooperate.SR
{
    // 力いっぱい反復コードだ

    // 操作にそってデータを変化させる
    // Xフラグでことなる
    internal class CubePunisher
    {
        /// <summary>
        /// Chosen once in the constructor; every method reads it to decide which coordinate and
        /// which size it changes.
        /// </summary>
        bool ISX;
        SrUnit unit;
        internal CubePunisher (bool isX , SrUnit uni)
        {
            ISX = isX;
            unit = uni;
        }

        // r:挿入する行番号
        internal void PushCube(int r)
        {
            // Every cube at index r or later moves on by one, so index r is left free for the new
            // line. Example r=3: a cube at 3 goes to 4, a cube at 2 stays.
            foreach (SrCube sr in unit.Dat.GetFloorCubes()
                .Where(cb => r - 1 < (ISX ? cb.X : cb.Y)))
            {
                if (ISX) { sr.X++; }
                else { sr.Y++; }
            }
        }

        // r:削除する行番号　c:削除する行の合計数
        internal void DeflateCube(int r ,int count)
        {
            foreach (SrCube sr in unit.Dat.GetFloorCubes())
            {
                int t = ISX ? sr.X : sr.Y;
                // Cubes in r..r+count-1 are pooled and later ones move back by count. Example r=2,
                // count=3: cubes at 2, 3 and 4 are pooled, and a cube at 5 becomes 2.
                if (r - 1< t && t < r + count)
                {
                    // 削除
                    unit.CB.Trans.MainToPool(sr);
                }
                else if (r + count - 1 < t)
                {
                    // ずらす
                    if (ISX) { sr.X -= count; }
                    else { sr.Y -= count; }
                }
            }
        }

        // r:挿入する位置
        internal void PushRegions(int r)
        {
            foreach (RegionData rd in unit.Dat.GetAllRegion())
            {
                if (rd.IsEmpty) { continue; }
                Rectangle t = rd.GetPointRect();
                int left = ISX ? t.Left : t.Top;
                // GetPointRect gives an inclusive cell range, so Right+1 (or Bottom+1) is one past
                // the last cell and the span is left..right-1.
                int right = ISX ? t.Right +1 : t.Bottom+1 ;
                // A region starting after r shifts by one. If r falls inside the region, including
                // r == left, the region grows by one instead. Example cells 2..4: r=1 gives 3..5,
                // r=2 gives 2..5, r=5 leaves it unchanged.
                if (r < left)
                {
                    if (ISX) { t.X++; }
                    else { t.Y++; }
                    // SetData adds the one back to the size, so the point-form rectangle from
                    // GetPointRect round-trips.
                    rd.SetData(t);
                }
                else if (r < right)
                {
                    if (ISX) { t.Width++; }
                    else { t.Height++; }
                    rd.SetData(t);
                }
            }
        }

        internal void DeflateRegions(int r, int count)
        {
            foreach (RegionData rd in unit.Dat.GetAllRegion())
            {
                if (rd.IsEmpty) { continue; }
                Rectangle t = rd.GetPointRect();
                int left = ISX ? t.Left : t.Top;
                int right = ISX ? t.Right + 1 : t.Bottom + 1;

                // 指定行が左に来るなら移動
                int delOrniX = 0;
                int delOrniW = 0;
                if (r < left)
                {
                    // 指定行の個数が領域位置と同じ場合
                    delOrniX = System.Math.Min(count, left - r);
                }

                // どれほど指定行と被る可能性があるか
                // 指定領域と被る領域の個数がここに
                if (r < right && left < r + count )
                {
                    // 被りの範囲を指定して
                    // 指定範囲が右を潰しに来る領域の距離
                    delOrniW = System.Math.Min(r + count, right) - System.Math.Max(r, left);
                }

                // どれも当確ではないなら走るのはやめよう
                if (delOrniX!=0 || delOrniW !=0)
                {
                    if (ISX)
                    {
                        t.X -= delOrniX;
                        // The size is clamped at zero so it never goes negative.
                        t.Width = System.Math.Max (0 , t.Width - delOrniW);
                    }
                    else
                    {
                        t.Y-= delOrniX;
                        t.Height = System.Math.Max(0, t.Height - delOrniW);
                    }
                    rd.SetData(t);
                }
            }
        }

        internal void PushFilts(int r)
        {
            // Filters only exist along rows, so the column axis leaves them unchanged.
            if (ISX) { return; }

            foreach (FiltData fd in unit.Dat.GetAllFilt())
            {
                int left = fd.Row;
                // Row..Row+Count-1 is the filtered span; right is one past its end. Insertion
                // follows the same shift-or-grow rule as regions.
                int right = fd.Row + fd.Count;
                if (r < left)
                {
                    fd.Row++;
                }
                else if (r < right)
                {
                    fd.Count++;
                }
            }
        }

        internal void DeflateFilts(int r, int count)
        {
            if (ISX) { return; }
            
            foreach (FiltData fd in unit.Dat.GetAllFilt())
            {
                int left = fd.Row;
                int right = fd.Row + fd.Count;
                int delOrnItselfX = 0;
                int delOrnItselfW = 0;
                if (r < left)
                {
                    delOrnItselfX = System.Math.Min(count,left - r);
                }

                if (r < right && left < r + count)
                {
                    // The overlap can never exceed right-left, which is Count, so Count never goes
                    // below zero.
                    delOrnItselfW = System.Math.Min(r + count, right) - System.Math.Max(r, left);
                }

                if (delOrnItselfX != 0 || delOrnItselfW != 0)
                {
                    fd.Row -= delOrnItselfX;
                    fd.Count -= delOrnItselfW;
                }
            }
        }
    }
}

/*
 * Exercises LINQ queries, List methods and lambda forms on small fixed data; most results stay in
 * locals, while Test_First and Test_Intersect show theirs in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DropTray.Test
{
    static class CollectionTest
    {
        public static void Collection()
        {
            var list = new List<int> { 1, 2, 3, 4 };

            // Select is deferred, so the conversion runs when the foreach enumerates pipes and
            // again at ToList; str ends as "1234".
            IEnumerable<string> pipes = list.Select(x => x.ToString());

            IEnumerable<int> Where = list.Where(x => x > 1);

            IEnumerable<string> Select = list.Select(x => x.ToString());

            string str = "";
            foreach (var item in pipes)
            {
                str += item;
            }


            var f0 = pipes.ToList()[0];

            // With the list 1 to 4 these three all give 2; without a match First throws, while
            // FirstOrDefault and Find give 0.
            var first = list.First(n => n > 1);
            var fDefault = list.FirstOrDefault(n => n > 1);
            var Find = list.Find(n => n > 1);

            var last = list.Last();



        }
        public static void Lamda()
        {
            //引数のある無名デリゲートを使用
            {
                Action<int> lam = x => { };
                Func<int, bool> p = x => x > 1;
                Action<int> act = x => { };
                Predicate<int> pre = x => x > 1;
                Func<int, int, bool> f = (x, y) => x > y;
                Func<int, int, string> fd = delegate (int x, int y)
                {
                    var m = x - y;
                    return m.ToString();
                };
                Func<int, int, int, string> f3 = (int x, int y, int z) =>
                {
                    // Sorting ascending and taking the last gives the maximum: (3, 7, 5) yields 7.
                    var max = new List<int>() { x, y, z }.OrderBy(n => n).Last();
                    return "一番大きな値は[" + max.ToString() + "]";
                };
                Func<List<int>, int> fi = (List<int> list) =>
                {
                    // LastOrDefault makes an empty list return 0.
                    return list.OrderBy(i => i).LastOrDefault();
                };
            }

        }

        public static void IEnumerable()
        {
            var lis = new List<string>();
            // The array holds three nulls, so len is 3 and num is null.
            var array = new string[3];
            var len = array.ToArray().Length;
            var num = array.ToList()[0];
        }

        //------------------------listで遊ぶ
        static void Test_First()
        {
            List<int> numbers = new List<int> { 1, 2, 3, 4, 5 };

            // 6 is absent, so FindIndex returns -1 and the box shows "-1".
            MessageBox.Show(numbers.FindIndex(i => i == 6).ToString());

        }


        static void Test_Intersect()
        {
            // r1 has zero width and Contains needs X < X + Width, so Point.Empty is outside and
            // the box shows False.
            System.Drawing.Rectangle r1 = new System.Drawing.Rectangle(0, 0, 0, 2);
            System.Drawing.Rectangle r2 = new System.Drawing.Rectangle(2, -2, 4, 1);

            var r3 = System.Drawing.Point.Empty;
            MessageBox.Show(r1.Contains(r3) + "---" + r1.ToString());
        }

    }
}

/*
 * Wraps object equality and assignment in small helpers. CompC keeps two values as objects: Comp
 * tests them with Equals, and Insert copies B into the stored A, so a later Comp compares B with
 * itself.
 */
using System;

namespace DalnoBex
{
    public static class Compppp
    {
        public static bool E(object a, object b) => a.Equals(b);
        public static void In<T>(ref T a, T b) => a = b;

        public class CompC<T>
        {
            private object A, B;
            Action insert;

            public CompC(ref T a,T b)
            {
                A = a;
                B = b;
                insert = () => Compppp.In(ref A, B);
            }

            public bool Comp() => Compppp.E(A, B);

            public void Insert() => insert();
        }
    }


}

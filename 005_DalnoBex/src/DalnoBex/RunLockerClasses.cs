/*
 * Hold one replaceable callback and run it on demand, doing nothing while no callback is set.
 */
using System;

namespace DalnoBex
{
    public class RunLockerInt
    {
        Action<int> act;
        public void Run(int b)
        {
            if (act != null)
            {
                act(b);
            }
        }
        public void Set(Action<int> a)
        {
            // Setting replaces any earlier callback; passing null turns Run into a no-op.
            act = a;
        }
    }
    public class RunLockerObj
    {
        Action<object> act;
        public void Run(object b)
        {
            if (act != null)
            {
                act(b);
            }
        }
        public void Set(Action<object> a)
        {
            act = a;
        }
    }
    public class RunLockerT<T>
    {
        Action<T> act;
        /// <summary>
        /// Values that are not a T, null included, are skipped without an error.
        /// </summary>
        public void Run(object b)
        {
            if (act != null && b is T ss)
            {
                act(ss);
            }
        }
        public void Set(Action<T> a)
        {
            act = a;
        }
    }
}

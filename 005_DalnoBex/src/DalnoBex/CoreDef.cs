/*
 * Five small holders each keep one delegate, stored by Set and invoked by Run or Get, so a holder
 * can be handed out before its behaviour exists and given that behaviour later. A second Set
 * replaces the earlier delegate rather than adding to it. With no delegate set, Run does nothing
 * and Get returns a fallback.
 */
using DalnoBex;

namespace DalnoBex
{
    #region Locker

    public class RunLocker
    {
        private System.Action act;

        public void Run()
        {
            if (act != null)
            {
                act();
            }
        }
        public void Set(System.Action a)
        {
            act = a;
        }
    }

    public class GetLocker
    {
        private System.Func<object> act;

        public object Get()
        {
            if (act != null)
            {
                return act();
            }

            // With no delegate set the caller gets null, so callers must handle a missing result.
            return null;
        }

        public void Set(System.Func<object> a)
        {
            act = a;
        }
    }

    public class GetLockerSize
    {
        private System.Func<System.Drawing.Size> act;

        public System.Drawing.Size Get()
        {
            if (act != null)
            {
                return act();
            }

            // With no delegate set the size falls back to 100 by 100 instead of an empty size.
            return new System.Drawing.Size(100,100);
        }

        public void Set(System.Func<System.Drawing.Size> a)
        {
            act = a;
        }
    }

    public class RunLockerBool
    {
        private System.Action<bool> act;

        public void Run(bool b)
        {
            if (act != null)
            {
                act(b);
            }
        }

        public void Set(System.Action<bool> a)
        {
            act = a;
        }
    }

    public class RunLockerString
    {
        private System.Action<string> act;

        public void Run(string b)
        {
            if (act != null)
            {
                act(b);
            }
        }

        public void Set(System.Action<string> a)
        {
            act = a;
        }
    }
    #endregion
}

/*
 * Pairs two MyIndex values for a column and row position; each can be set on its own, and an unset
 * axis reads as -1.
 */
namespace DalnoBex
{
    public class MyIndexCross
    {
        MyIndex X = new MyIndex();
        MyIndex Y = new MyIndex();
        public void SetXY(int x,int y)
        {
            X.Set(x);
            Y.Set(y);
        }
        public (int X,int Y) GetXY()
        {
            return (X.Get(), Y.Get());
        }
        public void SetX(int x)
        {
            X.Set(x);
        }
        public void SetY(int y)
        {
            Y.Set(y);
        }
        public int GetX()
        {
            return X.Get();
        }
        public int GetY()
        {
            return Y.Get();
        }
        /// <summary>
        /// The pair is empty only when both axes are unset; setting just one makes this false.
        /// </summary>
        public bool IsEmpty => X.Get() < 0 && Y.Get() < 0;
        public void Reset()
        {
            X.Reset();
            Y.Reset();
        }
    }
}

/*
 * Stores an index shifted by one, so a zero field means empty.
 */
namespace DalnoBex
{
    public class MyIndex
    {
        int num;
        public int Get()
        {
            return num - 1;
        }
        public void Set(int value)
        {
            // Setting -1 stores 0, which makes the index empty again.
            num = value + 1;
        }
        public bool IsEmpty=>num < 1;
        public void Reset()
        {
            num = 0;
        }
    }
}

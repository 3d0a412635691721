/*
 * Data holder for an int array with sizes and a ratio; IsError starts true until code clears it.
 */
namespace Cooperate.BR
{
    public class LensData
    {
        public int[] Ps; 
        public int Len;
        public int Sp; 
        public int Vert; 
        public int VertLen;
        public float Ratio;
        public int GetLastIndex()
        {
            // Index of the last element of Ps; an empty array gives -1.
            return Ps.Length-1;
        }
        public bool IsError = true;
    }
}

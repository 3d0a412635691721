/*
 * Byte lookups where the base returns each input unchanged.
 */
namespace DalnoBex
{
    public abstract class ConvData
    {
        public virtual byte this[byte b] => b;
        public byte this[byte x, byte floor] => 0;
    }

    public class EmptyConv : ConvData { }
}

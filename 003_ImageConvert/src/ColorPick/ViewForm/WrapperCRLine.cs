/*
 * Wraps one ColorRowLine reference in a class; the constructor stores it unchanged.
 */
namespace ColorPick.ViewForm
{
    class WrapperCRLine
    {
        internal ImageCD.PalletData.ColorRowLine Line;
        internal WrapperCRLine(ImageCD.PalletData.ColorRowLine ln)
        {
            Line = ln;
        }
    }
}

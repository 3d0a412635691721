/*
 * Shared fixed pixel sizes for SR layout, kept as static readonly fields in two static classes so
 * that layout code can read them.
 */
namespace Cooperate.SR
{
    // 細々
    static class LayBase
    {
        internal static readonly int UnderH = 70;
        internal static readonly int LabelH = 18;
        internal static readonly int ViewW = 120;
    }
    static class LayBase2
    {
        internal static readonly int MainSpaceH = 30;
        internal static readonly int MainSpaceW = 40;
        internal static readonly int RightBtWH = 25;
        internal static readonly int RightWidth = 180;
    }

}

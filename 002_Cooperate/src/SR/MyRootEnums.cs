/*
 * Enums for click state, a mode pattern, bit-flag filters and map parts. Several names are aliases
 * of one value, such as MeadyPtn None with Main, and MapPart Exit with Cont.
 */
namespace Cooperate.SR
{
    internal enum ClickMode
    {
        SerectReady, Serect,
        CubeDragReady, CubeDraging,
        MenuReady,
        None
    }

    internal enum MeadyPtn { Main = 0, Send = 1, Group = 2, None = 0 }

    internal enum FiltBit
    {
        Secret = 1, r2 = 2, r3 = 4, r4 = 8,
        Compo = 16, SendR = 32, Return = 64, xxx = 128,
        None = 0,
        Ptn0 = Secret, Ptn1 = r2, Ptn2 = r3, Ptn3 = r4, Spread = Compo, Action = SendR, Hide = Return
    }

    internal enum MapPart
    {
        Cont, Head, Compo, Empty, Unknown, Exit = Cont, OurSelf = Cont
    }
}

/*
 * Selects which rectangle edges the border drawers in MyDraws paint.
 */
namespace DalnoBex
{
    public enum BordPtn
    {
        All, None, Left, Top, Right, Bottom,
        LT, RT, LB, RB, LR, TB,
        LTR, TRB, RBL, BLT,
    }
}

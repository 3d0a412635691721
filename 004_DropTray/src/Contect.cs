/*
 * Declares shared enums for bar parameters, raw data kinds, IceTop operations and elements, and
 * bar state flags.
 */
namespace DropTray
{
    public enum Para
    {
        X, Y,
        Active,

        Work,
        Point,
        Size,

        Operate,
        MouseOn,
        CubeActive,
        Open,
        None
    }

    internal enum RawsData
    {
        /// <summary>
        /// HBANK で
        /// </summary>
        Bank,
        AddPos,
        NearView,
        Load,
        OutData,
        PosString,
        ViewCenter,
        ViewSerect,
        ViewOutSize,
    }


    public enum IceTopOpr
    {
        /// <summary>
        /// WithCheck is a high bit ORed onto Inval or ReLoad, so ReloadWithCheck is 2 | 128 = 130.
        /// </summary>
        WithCheck = 128,
        Inval = 1,
        ReLoad = 2,
        InvalWithCheck = Inval | WithCheck,
        ReloadWithCheck = ReLoad | WithCheck,
        None = 0,
        Check = WithCheck, reDraw = Inval, SizeChange = ReLoad,
    }
    public enum IceTopElm
    {
        TopForm,
        TopRaw,
        TopTray,
        TopView,
        TopFree,
        TopUndoTank,
    }

    /// <summary>
    /// Bit values for combining: EmptyCross is 16 | 2 = 18 and EmptyIsLeft is 16 | 128 = 144; Nomal
    /// is zero.
    /// </summary>
    internal enum StateName
    {
        Nomal = 0b0000,
        InVisivle = 0b0001,
        Cross = 0b0010,
        Empty = 0b10000,

        IsLeft = 0b10000000


        , EmptyCross = Empty | Cross
        , EmptyIsLeft = Empty | IsLeft



    }


}

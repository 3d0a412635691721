namespace ImageConvert.PalletRuns
{
    /// <summary>
    /// One step down the bank tree: the first child, the second child, or the last (top) child.
    /// </summary>
    enum LocatC { Under, SecondUndes, Top }
}

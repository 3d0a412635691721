namespace ImageConvert.PalletRuns
{
    /// <summary>
    /// The part a layer plays in the old core; the value is used as the layer list index.
    /// </summary>
    enum RoleC { Base = 0, Cover = 1, Border = 2 }
}

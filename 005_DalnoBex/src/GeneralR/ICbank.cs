namespace GeneralR
{
    /// <summary>
    /// A bank (folder layer): an item that holds other items through InCdatas().
    /// </summary>
    public interface ICbank : ICipe
    {
    }
}

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// A lock a terminal holds on a table while it works on the table's orders.
    /// </summary>
    public struct TableLock
    {
    }
}

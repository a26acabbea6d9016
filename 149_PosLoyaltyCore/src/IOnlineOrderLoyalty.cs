namespace Pos.Loyalty.Core
{
    /// <summary>
    /// Marks a loyalty provider that also serves orders placed online.
    /// </summary>
    public interface IOnlineOrderLoyalty
    {
    }
}

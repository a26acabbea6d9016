namespace Syrator.Gift.Paytronix
{
    /// <summary>
    /// Where the Paytronix API is and the merchant's account on it.
    /// </summary>
    public interface IPaytronixConnectionProperties
    {
        int MerchantId { get; }
        string Password { get; }
        string StoreCode { get; }
        string Url { get; }
        string Username { get; }
    }
}

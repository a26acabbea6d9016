namespace Pos.Loyalty.Core
{
    /// <summary>
    /// What a provider's request carries of the order it runs for, so its log lines name the order
    /// (OrderId is the text LoyaltyProviderHelper.GetOrderIds gives).
    /// </summary>
    public class LocalRequestInfo
    {
        public LocalRequestInfo(string orderId)
        {
            OrderId = orderId;
        }

        public string OrderId { get; }
    }
}

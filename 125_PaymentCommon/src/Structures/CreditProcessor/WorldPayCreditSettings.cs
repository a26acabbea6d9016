/*
 * Holds WorldPay merchant, store and terminal IDs; store and terminal each also have a separate
 * e-commerce value.
 */
namespace Payment.Common.Structures.CreditProcessor
{
    public class WorldPayCreditSettings
    {
        public string ECommerceStoreId { get; set; }

        public string ECommerceTerminalId { get; set; }

        public string MerchantId { get; set; }

        public string StoreId { get; set; }

        public string TerminalId { get; set; }
    }
}

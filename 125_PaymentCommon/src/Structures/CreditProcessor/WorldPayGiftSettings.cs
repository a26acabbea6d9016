/*
 * Holds WorldPay gift merchant and terminal IDs, with no e-commerce variants.
 */
namespace Payment.Common.Structures.CreditProcessor
{
    public class WorldPayGiftSettings
    {
        public string MerchantId { get; set; }

        public string TerminalId { get; set; }
    }
}

namespace Payment.Common.Structures.CreditProcessor
{
    /// <summary>
    /// DrameMex identifiers. Each has a separate ECommerce value for online orders.
    /// </summary>
    public class DrameMexCreditSettings
    {
        public string DatawireId { get; set; }

        public string MerchantId { get; set; }

        public string TerminalId { get; set; }

        public string ECommerceDatawireId { get; set; }

        public string ECommerceMerchantId { get; set; }

        public string ECommerceTerminalId { get; set; }
    }
}

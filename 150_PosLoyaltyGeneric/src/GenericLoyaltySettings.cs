namespace Pos.Loyalty.Generic
{
    /// <summary>
    /// Define the settings to be used by the provider.
    /// </summary>
    public class GenericLoyaltySettings
    {
        /// <summary>
        /// Used when a reward's discount id is not found in the store's discounts.
        /// </summary>
        public int DefaultDiscountId { get; set; }

        public string StoreId { get; set; }

        public string EndpointUrl { get; set; }

        public string ApiKey { get; set; }

        /// <summary>
        /// Defaults to 20 when the settings give no value.
        /// </summary>
        public int Timeout { get; set; } = 20;
    }
}

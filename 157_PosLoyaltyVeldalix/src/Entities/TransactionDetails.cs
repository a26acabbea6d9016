/*
 * Groups the contents of a transaction sent in requests: currency, order lines, payments, applied
 * discounts and the POS vendor identifying store and terminal.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.VELDALIX.Entities
{
    public class TransactionDetails
    {
        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("appliedDiscounts")]
        public AppliedDiscount[] AppliedDiscounts { get; set; }

        [JsonProperty("order")]
        public VeldalixItem[] Order { get; set; }

        [JsonProperty("payments")]
        public Payment[] Payments { get; set; }

        [JsonProperty("posVendor")]
        public PosVendor PosVendor { get; set; }
    }
}

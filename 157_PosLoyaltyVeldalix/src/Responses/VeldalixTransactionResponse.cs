/*
 * Result of a transaction call: integer point totals, the loyalty ID, a receipt code, the
 * transaction ID and presentation texts for display.
 */
using Pos.Loyalty.VELDALIX.Entities;

using Newtonsoft.Json;

namespace Pos.Loyalty.VELDALIX.Responses
{
    public class VeldalixTransactionResponse
    {
        [JsonProperty("points")]
        public long Points { get; set; }

        /// <summary>
        /// Points earned and redeemed are separate counters next to the total; missing values
        /// deserialize as zero.
        /// </summary>
        [JsonProperty("pointsEarned")]
        public long PointsEarned { get; set; }
        [JsonProperty("pointsRedeemed")]
        public long PointsRedeemed { get; set; }

        [JsonProperty("loyaltyId")]
        public string LoyaltyId { get; set; }

        [JsonProperty("presentation")]
        public Presentation Presentation { get; set; }

        [JsonProperty("receiptCode")]
        public string ReceiptCode { get; set; }

        [JsonProperty("transactionId")]
        public string TransactionId { get; set; }
    }


}

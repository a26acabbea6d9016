/*
 * Base body shared by the validate, commit and void transaction requests: transaction and loyalty
 * IDs, channel, service mode, status, creation and user times, and transaction details.
 */
using Pos.Loyalty.VELDALIX.Entities;

using Newtonsoft.Json;

namespace Pos.Loyalty.VELDALIX.Requests
{
    using System;


    public class VeldalixTransactionRequest
    {
        [JsonProperty("channel")]
        public string Channel { get; set; }

        /// <summary>
        /// Created and UserDateTime are DateTimeOffset, so their serialized values carry a UTC
        /// offset.
        /// </summary>
        [JsonProperty("created")]
        public DateTimeOffset Created { get; set; }

        [JsonProperty("loyaltyId")]
        public string LoyaltyId { get; set; }

        [JsonProperty("serviceMode")]
        public string ServiceMode { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("transactionDetails")]
        public TransactionDetails TransactionDetails { get; set; }

        [JsonProperty("transactionId")]
        public string TransactionId { get; set; }

        [JsonProperty("userDateTime")]
        public DateTimeOffset UserDateTime { get; set; }
    }
}

/*
 * Repeats DiscountLookupRequest's receipt fields and adds a query flag, describing the redemptions
 * for one receipt in a single request.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
namespace Fenletec.PosLib.Common.Models
{
    public class ProcessBatchRedemptionsRequest
    {
        /// <summary>
        /// Starts Items empty, so line_items is written as an empty array when nothing is added.
        /// </summary>
        public ProcessBatchRedemptionsRequest()
        {
            Items = new List<DiscountBasketMenuItem>();
        }
        [JsonProperty(PropertyName = "user_id")]
        public string UserId { get; set; }
        [JsonProperty(PropertyName = "fenletec_key")]
        public string FenletecKey { get; set; }
        [JsonProperty(PropertyName = "transaction_no")]
        public string TransactionNo { get; set; }
        [JsonProperty(PropertyName = "receipt_amount")]
        public double ReceiptAmount { get; set; }
        [JsonProperty(PropertyName = "subtotal_amount")]
        public double SubtotalAmount { get; set; }
        [JsonProperty(PropertyName = "receipt_datetime")]
        public DateTime? ReceiptDate { get; set; }
        [JsonProperty(PropertyName = "business_date")]
        public DateTime? BusinessDate { get; set; }
        [JsonProperty(PropertyName = "line_items")]
        public IEnumerable<DiscountBasketMenuItem> Items { get; set; }
        /// <summary>
        /// A plain bool, so query is always sent and stays false unless it is set to true.
        /// </summary>
        [JsonProperty(PropertyName = "query")]
        public bool QueryOnly { get; set; }
        [JsonProperty(PropertyName = "external_uid")]
        public string ExternalUid { get; set; }
    }
}

/*
 * Describes a receipt for a discount lookup: user and key, transaction number, totals, receipt and
 * business dates, external uid, and line items in basket form. The dates are DateTime? here, so
 * Json.NET writes them as JSON dates. CheckinRequest, by contrast, sends receipt_datetime as a
 * caller-formatted string.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
namespace Fenletec.PosLib.Common.Models
{
    public class DiscountLookupRequest
    {
        /// <summary>
        /// Starts Items empty, so line_items is sent as an empty array when no items are added.
        /// </summary>
        public DiscountLookupRequest()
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
        [JsonProperty(PropertyName = "external_uid")]
        public string ExternalUid { get; set; }
        [JsonProperty(PropertyName = "line_items")]
        public IEnumerable<DiscountBasketMenuItem> Items { get; set; }
    }
}

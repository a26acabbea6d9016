/*
 * Describes a basket to check for offers: optional customer identifiers, plus the menu items and
 * totals. The five identifier strings are dropped from the JSON when null, so only the ones that
 * are set are sent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace Fenletec.PosLib.Common.Models
{
    public class ApplicableOfferRequest
    {
        [JsonProperty(PropertyName = "email", NullValueHandling = NullValueHandling.Ignore)]
        public string Email { get; set; }
        [JsonProperty(PropertyName = "phone", NullValueHandling = NullValueHandling.Ignore)]
        public string Phone { get; set; }
        [JsonProperty(PropertyName = "user_as_qrcode", NullValueHandling = NullValueHandling.Ignore)]
        public string UserAsQRcode { get; set; }
        [JsonProperty(PropertyName = "card_number", NullValueHandling = NullValueHandling.Ignore)]
        public string CardNumber { get; set; }
        [JsonProperty(PropertyName = "redemption_code", NullValueHandling = NullValueHandling.Ignore)]
        public string RedemptionCode { get; set; }
        /// <summary>
        /// This list is not created here and has no null handling of its own. It is written as null
        /// unless the caller assigns a list.
        /// </summary>
        [JsonProperty(PropertyName = "menu_items")]
        public List<MenuItem> MenuItems { get; set; }
        /// <summary>
        /// Plain doubles are always written, so an unset total goes out as 0.
        /// </summary>
        [JsonProperty(PropertyName = "subtotal_amount")]
        public double SubTotalAmount { get; set; }
        [JsonProperty(PropertyName = "receipt_amount")]
        public double ReceiptAmount { get; set; }
    }
}

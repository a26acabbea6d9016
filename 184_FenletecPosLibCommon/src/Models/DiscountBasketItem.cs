/*
 * Represents one discount in a basket as read from or written to JSON: its ids and type, value and
 * amount, details, redemption ids, qualification result, remaining balance, and the menu items it
 * qualified.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace Fenletec.PosLib.Common.Models
{
    public class DiscountBasketItem
    {
        /// <summary>
        /// Starts both lists empty. When the JSON has no qualified_items or message key, they read
        /// as empty rather than null.
        /// </summary>
        public DiscountBasketItem()
        {
            QualifiedItems = new List<DiscountBasketMenuItem>();
            Message = new List<string>();
        }
        [JsonProperty(PropertyName = "discount_basket_item_id")]
        public int DiscountBasketItemId { get; set; }
        [JsonProperty(PropertyName = "discount_type")]
        public string DiscountType { get; set; }
        [JsonProperty(PropertyName = "discount_id")]
        public string DiscountId { get; set; }
        /// <summary>
        /// Value, amount, qualification and balance are nullable, so a missing key leaves null
        /// rather than 0 or false. The two int ids, by contrast, default to 0.
        /// </summary>
        [JsonProperty(PropertyName = "discount_value")]
        public double? DiscountValue { get; set; }
        [JsonProperty(PropertyName = "discount_amount")]
        public double? DiscountAmount { get; set; }
        /// <summary>
        /// A public field, not a property, but Json.NET still maps it through the attribute.
        /// </summary>
        [JsonProperty(PropertyName = "discount_details")]
        public DiscountDetails DiscountDetails;
        [JsonProperty(PropertyName = "redemption_id")]
        public int RedemptionId { get; set; }
        [JsonProperty(PropertyName = "redemption_type")]
        public string RedemptionType { get; set; }
        [JsonProperty(PropertyName = "qualified")]
        public bool? IsQualified { get; set; }
        [JsonProperty(PropertyName = "remaining_balance")]
        public double? RemainingBalance { get; set; }
        [JsonProperty(PropertyName = "meta_data")]
        public string MetaData { get; set; }
        [JsonProperty(PropertyName = "qualified_items")]
        public IEnumerable<DiscountBasketMenuItem> QualifiedItems { get; set; }
        [JsonProperty(PropertyName = "message")]
        public IEnumerable<string> Message { get; set; }
    }
}

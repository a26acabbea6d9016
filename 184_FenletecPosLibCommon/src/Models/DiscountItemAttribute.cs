/*
 * Describes one discount to add to a basket. Its type is the string reward unless it is changed,
 * and its value may stay null.
 */
using Newtonsoft.Json;
namespace Fenletec.PosLib.Common.Models
{
    public class DiscountItemAttribute
    {
        [JsonProperty(PropertyName = "discount_type")]
        public string DiscountType { get; set; } = "reward";
        [JsonProperty(PropertyName = "discount_id")]
        public string DiscountId { get; set; }
        [JsonProperty(PropertyName = "discount_value")]
        public double? DicountValue { get; set; }
    }
}

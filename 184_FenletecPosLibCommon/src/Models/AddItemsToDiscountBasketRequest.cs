/*
 * Bundles a user id, an external uid and a sequence of discount item attributes into one JSON
 * body.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace Fenletec.PosLib.Common.Models
{
    public class AddItemsToDiscountBasketRequest
    {
        /// <summary>
        /// Starts the items as an empty list. An untouched request therefore writes
        /// discount_basket_items_attributes as an empty array, not null.
        /// </summary>
        public AddItemsToDiscountBasketRequest()
        {
            DiscountBasketItemsAttributes = new List<DiscountItemAttribute>();
        }
        [JsonProperty(PropertyName = "user_id")]
        public string UserId { get; set; }
        [JsonProperty(PropertyName = "discount_basket_items_attributes")]
        public IEnumerable<DiscountItemAttribute> DiscountBasketItemsAttributes { get; set; }
        [JsonProperty(PropertyName = "external_uid")]
        public string ExternalUid { get; set; }
    }
}

/*
 * Describes one order line: name, product ID and type, quantity, decimal price and tax, and
 * reference IDs.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.VELDALIX.Entities
{
    public class VeldalixItem
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("price")]
        public decimal Price { get; set; }

        [JsonProperty("productId")]
        public string ProductId { get; set; }

        [JsonProperty("productType")]
        public string ProductType { get; set; }

        /// <summary>
        /// Quantity is a whole number while Price and Tax are decimal, so fractional quantities
        /// cannot be expressed.
        /// </summary>
        [JsonProperty("quantity")]
        public long Quantity { get; set; }

        [JsonProperty("referenceId")]
        public string ReferenceId { get; set; }

        [JsonProperty("tax")]
        public decimal Tax { get; set; }

        [JsonProperty("parentReferenceId")]
        public string ParentReferenceId { get; set; }
    }
}

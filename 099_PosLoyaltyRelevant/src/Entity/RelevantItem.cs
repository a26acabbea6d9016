/*
 * Check line with a quantity and prices; SizeId is nullable and is left out of the JSON when null.
 */
using Newtonsoft.Json;

namespace Pos.Loyalty.Relevant.Entity
{
    public class RelevantItem
    {
        public int ItemId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? SizeId { get; set; }

        public int Quantity { get; set; }

        public decimal UnitPrice { get; set; }

        public decimal TotalPrice { get; set; }
    }
}

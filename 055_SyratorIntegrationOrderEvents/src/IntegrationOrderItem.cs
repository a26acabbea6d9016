/*
 * Describes one order line for integration payloads, with sub-items nested recursively under their
 * parent line.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Syrator.Integration.OrderEvents
{
    public class IntegrationOrderItem
    {
        public int Id { get; set; }
        public int Quantity { get; set; }
        /// <summary>
        /// Writes ItemType as its enum name rather than its number when serialized with
        /// System.Text.Json.
        /// </summary>
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public ItemType ItemType { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// Starts as an empty list, so leaf items serialize with no sub-items instead of null.
        /// </summary>
        public List<IntegrationOrderItem> SubItems { get; set; } = new List<IntegrationOrderItem>();
    }
}

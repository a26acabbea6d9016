/*
 * Describes one event on an order for Newtonsoft.Json, mapping the event type, order id and
 * affected order item ids to same-named JSON keys.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Pos.Register.DataPublisher.Data.Models
{
    public class OrderEventEntryModel
    {
        [JsonProperty("EventType")]
        public string EventType { get; set; }

        [JsonProperty("OrderId")]
        public long OrderId { get; set; }

        [JsonProperty("OrderItemIds")]
        public List<int> OrderItemIds { get; set; }

        /// <summary>
        /// Newtonsoft.Json builds instances through this parameterless constructor, so OrderItemIds
        /// stays null when the JSON has no OrderItemIds key.
        /// </summary>
        [JsonConstructor]
        public OrderEventEntryModel()
        {

        }

        public OrderEventEntryModel(long orderId, string eventType)
        {
            // Starts with an empty item list, so callers can add ids without checking for null.
            OrderItemIds = new List<int>();
            OrderId = orderId;
            EventType = eventType;
        }

        public OrderEventEntryModel(long orderId, List<int> orderItemIds , string eventType)
        {
            OrderItemIds = orderItemIds;
            OrderId = orderId;
            EventType = eventType;
        }

    }
}

/*
 * Defines the message for an order event: an event name plus an order snapshot with its
 * identifiers, items, type, state, totals and lifecycle timestamps.
 */
using System;
using System.Collections.Generic;

namespace Syrator.Integration.OrderEvents
{
    public class Payload
    {
        public IntegrationOrder Order { get; set; }
        public string EventName { get; set; }
    }

    public class IntegrationOrder
    {
        public long OrderId { get; set; }
        public string EncodedOrderId { get; set; }
        public string DestinationName { get; set; }
        public int Number { get; set; }
        public int Register { get; set; }
        /// <summary>
        /// Unlike SubItems, this list has no initializer and stays null until assigned.
        /// </summary>
        public List<IntegrationOrderItem> Items { get; set; }
        public OrderTypes Type { get; set; }
        public OrderStates OrderState { get; set; }
        public decimal SubTotal { get; set; }
        public decimal Tax { get; set; }
        public decimal Total { get; set; }
        /// <summary>
        /// These DateTime fields are not nullable, so a stage never reached holds DateTime.MinValue
        /// unless set.
        /// </summary>
        public DateTime CloseTime { get; set; }
        public DateTime OpenTime { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime BusinessDate { get; set; }
        public DateTime TotaledTime { get; set; }
        public DateTime PaidTime { get; set; }
        public DateTime CancelledTime { get; set; }
    }
}

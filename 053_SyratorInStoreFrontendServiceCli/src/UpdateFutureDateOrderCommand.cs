/*
 * Message for one order, keyed by location and id, with a FutureDateOrderStatus, a DateTimeOffset
 * timestamp and the order XML.
 */
using System;
using Syrator.InStoreFrontendService.Contracts.Synchronization;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class UpdateFutureDateOrderCommand
    {
        public Guid LocationId { get; set; }
        public long OrderId { get; set; }
        public FutureDateOrderStatus FutureDateOrderStatus { get; set; }
        public DateTimeOffset Timestamp { get; set; }
        /// <summary>
        /// This is the only field that UpdateFutureDateOrderStatusCommand lacks.
        /// </summary>
        public string OrderXml { get; set; }
    }
}

/*
 * Asks about one order id within a location and business date, optionally scoped by group.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Orders
{
    public class OrderIdExistsRequest
    {
        public Guid? GroupId { get; set; }

        public Guid LocationId { get; set; }

        public DateTime BusinessDate { get; set; }

        public long OrderId { get; set; }
    }
}

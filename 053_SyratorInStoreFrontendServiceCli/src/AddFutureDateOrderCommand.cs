/*
 * Settable message that holds a location, a business date, a numeric order id and the order as an
 * XML string.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class AddFutureDateOrderCommand
    {
        public Guid LocationId { get; set; }
        public DateTime BusinessDate { get; set; }
        public long OrderId { get; set; }
        public string OrderXml { get; set; }
    }
}

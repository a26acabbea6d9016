/*
 * Message with an order as XML, its location, customer, employee and business date, plus two
 * booleans for prior loyalty processing and for reopening, both false by default.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class ProcessClosedOrderForLoyaltyCommand
    {
        public DateTime BusinessDate { get; set; }

        public Guid CustomerId { get; set; }

        public int EmployeeId { get; set; }

        public Guid LocationId { get; set; }

        public string OrderXml { get; set; }

        public bool WasLoyaltyProcessed { get; set; }

        public bool WasOrderReopened { get; set; }
    }
}

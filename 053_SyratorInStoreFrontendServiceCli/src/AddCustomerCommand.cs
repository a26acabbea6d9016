/*
 * Mutable message that pairs a location id and a business date with a Customer contract, and holds
 * no logic.
 */
using System;
using Syrator.InStoreFrontendService.Contracts.Customers;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class AddCustomerCommand
    {
        public Guid LocationId { get; set; }

        public DateTime BusinessDate { get; set; }

        public Customer Customer { get; set; }
    }
}

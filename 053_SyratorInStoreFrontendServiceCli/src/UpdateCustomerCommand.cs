/*
 * Message that pairs a Customer contract with a location id, without the business date that
 * AddCustomerCommand has.
 */
using System;
using Syrator.InStoreFrontendService.Contracts.Customers;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class UpdateCustomerCommand
    {
        public Customer Customer { get; set; }

        public Guid LocationId { get; set; }
    }
}

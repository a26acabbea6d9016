/*
 * Message with customer and location ids and the new account number as an unvalidated string.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class ReplaceCustomerCardCommand
    {
        public Guid CustomerId { get; set; }

        public Guid LocationId { get; set; }

        public string NewAccountNumber { get; set; }
    }
}

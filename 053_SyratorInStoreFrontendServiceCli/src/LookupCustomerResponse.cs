/*
 * Response that holds the found customers in a list that starts empty and is never null unless
 * reassigned.
 */
using System.Collections.Generic;
using Syrator.InStoreFrontendService.Contracts.Customers;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class LookupCustomerResponse
    {
        public List<Customer> Customers { get; set; } = new List<Customer>();
    }
}

/*
 * Customer search by a free-text string within a location, with RowCount as an unchecked integer
 * limit.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class LookupCustomerRequest
    {
        public Guid LocationId { get; set; }
        public int RowCount { get; set; }
        public string SearchString { get; set; }
    }
}

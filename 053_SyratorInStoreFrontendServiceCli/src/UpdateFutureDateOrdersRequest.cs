/*
 * Batch message of FutureDateOrderData items for one location; the list is not initialized, so it
 * may be null.
 */
using System;
using System.Collections.Generic;
using Syrator.InStoreFrontendService.Contracts.Synchronization;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class UpdateFutureDateOrdersRequest
    {
        public Guid LocationId { get; set; }
        public List<FutureDateOrderData> FutureDateOrders { get; set; }
    }
}

/*
 * Response that holds a list of FutureDateOrderData; the list is not initialized, so check it for
 * null before iterating.
 */
using System.Collections.Generic;
using Syrator.InStoreFrontendService.Contracts.Synchronization;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetFutureDateOrdersResponse
    {
        public List<FutureDateOrderData> FutureDateOrders { get; set; }
    }
}

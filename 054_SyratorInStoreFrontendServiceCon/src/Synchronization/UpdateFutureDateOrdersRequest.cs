/*
 * Sends future-dated orders to update; the list has no default and starts null.
 */
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class UpdateFutureDateOrdersRequest
	{
		public List<FutureDateOrderData> FutureDateOrders { get; set; }
	}
}

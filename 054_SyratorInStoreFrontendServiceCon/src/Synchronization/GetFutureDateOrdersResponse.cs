/*
 * Future-dated orders returned; the list has no default and starts null.
 */
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class GetFutureDateOrdersResponse
	{
		public List<FutureDateOrderData> FutureDateOrders { get; set; }
	}
}

/*
 * Removes loyalty discounts, by id list, and the customer from an order.
 */
using Pos.State;

namespace Pos.Loyalty.Core.Interfaces
{
	public interface ILoyaltyCleanupManager
	{
		void CleanupDiscountsFromOrder(Order order, IdList discountIds);

		void CleanupCustomerFromOrder(Order order);
	}
}

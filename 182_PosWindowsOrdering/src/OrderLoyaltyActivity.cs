/*
 * Builds a loyalty activity from an order by copying its customer, owner, id, total and close
 * time, along with its loyalty-sourced discounts.
 */
using Pos.Loyalty;
using Pos.State;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Windows.Ordering
{
    public class OrderLoyaltyActivity : Pos.Loyalty.OrderLoyaltyActivity
    {
        public OrderLoyaltyActivity(Pos.State.Order order)
        {
            CustomerId = order.CustomerId;
            SetDiscounts(order.Discounts);
            OrderCloseTime = order.CloseTime;
            OrderId = order.Id;
            OrderTotal = order.Total;
            OwnerEmployeeId = order.OwnerId;
        }

        private void SetDiscounts(Pos.State.Ordering.OrderDiscounts discounts)
        {
            // Keeps only LoyaltyAward or LoyaltyCard discounts and maps LoyaltyAwardId to
            // LoyaltyRewardId. The results are appended to the inherited Discounts list.
            Discounts.AddRange(discounts.Where(i => i.Source is Pos.State.Ordering.DiscountSource.LoyaltyAward or Pos.State.Ordering.DiscountSource.LoyaltyCard).Select(i => new LoyaltyDiscount
            {
                Amount = i.Amount,
                ExternalLoyaltyAccount = i.ExternalLoyaltyAccount,
                LoyaltyRewardId = i.LoyaltyAwardId
            }));
        }
    }
}

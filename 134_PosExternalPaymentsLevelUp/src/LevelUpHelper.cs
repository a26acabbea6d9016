using System.Linq;
using Pos.State;

namespace Pos.ExternalPayments.LevelUp
{
    /// <summary>
    /// Reads LevelUp's part of an order.
    /// </summary>
    public static class LevelUpHelper
    {
        /// <summary>
        /// The amount of the order's live discounts under the LevelUp discount id that the
        /// location's external payment options name; null when there is none.
        /// </summary>
        public static decimal? GetLevelUpDiscountAmountFromOrder(Order order, IExternalPaymentLocationSettings locationSettings)
        {
            var discountId = (locationSettings?.ExternalPaymentOptions?.ProcessorOptions as LevelUpExternalOptions)?.DiscountId;
            var discounts = order.Discounts?.Where(d => !d.Deleted && d.DiscountId == discountId).ToList();
            if (discountId == null || discounts == null || discounts.Count == 0)
            {
                return null;
            }

            return discounts.Sum(d => d.Amount);
        }
    }
}

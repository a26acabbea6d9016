using System.Collections.Generic;

namespace Pos.CompCard.Core
{
    /// <summary>
    /// Implemented by a plug-in assembly named Pos.CompCard.&lt;provider&gt;.dll in the CompCard
    /// folder. CompCardService catches any exception these members throw.
    /// </summary>
    public interface ICompCard
    {
        /// <summary>
        /// Processes the loyalty redemptions
        /// </summary>
        /// <param name="order">Order</param>
        void Redeem(IOrder order);

        /// <summary>
        /// Voids Discounts
        /// </summary>
        /// <param name="order">Order</param>
        /// <param name="orderDiscountIds">The order discount ids.</param>
        void VoidDiscounts(IOrder order, IEnumerable<int> orderDiscountIds);
        /// <summary>
        /// Process Print Balance
        /// </summary>
        /// <param name="order">Order</param>
        /// <returns>String</returns>
        string PrintBalance(IOrder order);

        /// <summary>
        /// Process Load and Activate Card
        /// </summary>
        /// <param name="order">Order</param>
        bool LoadAndActivate(IOrder order);

    }
}

using System.Collections.Generic;

namespace Pos.CompCard.Core
{
    /// <summary>
    /// CompCard Service
    /// </summary>
    public interface ICompCardService
    {
        /// <summary>
        /// Initialize the CompCardService
        /// </summary>
        void Initialize();

        /// <summary>
        /// Return if the CompCard is valid
        /// </summary>
        /// <returns>System.Boolean</returns>
        bool IsValid();

        /// <summary>
        /// Redeem for Comp Card
        /// </summary>
        /// <param name="order">Order</param>
        void Redeem(IOrder order);

        /// <summary>
        /// Void Discount for Comp Card
        /// </summary>
        /// <param name="order">Order</param>
        /// <param name="orderDiscountIds">Order Discount Ids</param>
        void VoidDiscounts(IOrder order, IEnumerable<int> orderDiscountIds);

        /// <summary>
        /// Print Balance for Comp Card
        /// </summary>
        /// <param name="order">Order</param>
        string PrintBalance(IOrder order);

        /// <summary>
        /// Load and Activate for Comp Card
        /// </summary>
        /// <param name="order">Order</param>
        bool LoadAndActivate(IOrder order);
    }
}

using Pos.State;
using Pos.State.Ordering;
using System.Collections.Generic;

namespace Pos.Windows.Ordering.Service
{
    /// <summary>
    /// Provides methods to remove deposits and payments from an order
    /// </summary>
    public interface IPaymentService
    {
        /// <summary>
        /// Removes deposits from the order.
        /// </summary>
        /// <param name="deposits">The deposits.</param>
        /// <param name="order">The order.</param>
        bool RemoveDeposits(IEnumerable<OrderDeposit> deposits, Order order);

        /// <summary>
        /// Removes payments from the order.
        /// </summary>
        /// <param name="payments">The payments.</param>
        /// <param name="order">The order.</param>
        bool RemovePayments(IEnumerable<IPayment> payments, Order order);
    }
}

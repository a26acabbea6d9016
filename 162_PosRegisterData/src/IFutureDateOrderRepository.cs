using System;
using System.Collections.Generic;
using Pos.State;
using Pos.State.Ordering;
using Pos.Synchronization.FutureDateOrder;

namespace Pos.Register.Data
{
    /// <summary>
    /// Provides a repository for persisting future date orders.
    /// </summary>
    public interface IFutureDateOrderRepository
    {
        /// <summary>
        /// Deletes all future date orders that have status of Closed from the database.
        /// </summary>
        void DeleteClosedFutureDateOrders();

        /// <summary>
        /// Deletes the future date order by orderId from the database.
        /// </summary>
        /// <param name="orderId">The orderId to identify the order to delete.</param>
        void DeleteFutureDateOrder(long orderId);

        /// <summary>
        /// Gets an instance of <see cref="FutureDateOrderTimestamps"/>.
        /// </summary>
        /// <returns>An object of type <see cref="FutureDateOrderTimestamps"/></returns>
        FutureDateOrderTimestamps GetFutureDateOrderTimestamps();

        /// <summary>
        /// Gets the future date order with the specified order id.
        /// </summary>
        /// <param name="orderId">The unique order identifier of the future order to retrieve.</param>
        /// <returns>A <see cref="Order"/> instance, or <see langword="null"/> if none found.</returns>
        Order GetFutureDateOrder(long orderId);

        /// <summary>
        /// Gets the future date order information with the specified order id.
        /// </summary>
        /// <param name="orderId">The unique order identifier of the future date order information to retrieve.</param>
        /// <returns>An instance of <see cref="FutureOrderInfo"/>, or null if none found./></returns>
        FutureOrderInfo GetFutureDateOrderInfo(long orderId);

        /// <summary>
        /// Gets any future date orders meeting the specified criteria.
        /// </summary>
        /// <param name="fromTime">The time to use as the lower bound for the 'when to prepare' field.</param>
        /// <param name="toTime">The time to use as the upper bound for the 'when to prepare' field.</param>
        /// <param name="statuses">The future date order statuses to match.</param>
        /// <returns>A collection of <see cref="Order"/> instances.</returns>
        Orders GetFutureDateOrders(DateTime fromTime, DateTime toTime, List<FutureDateOrderStatus> statuses);

        /// <summary>
        /// Updates the future date order status.
        /// </summary>
        /// <param name="orderId">The order to update.</param>
        /// <param name="status">The new status.</param>
        /// <param name="modifiedTime">The time the update took effect.</param>
        void UpdateFutureDateOrderStatus(long orderId, FutureDateOrderStatus status, DateTime modifiedTime);

        /// <summary>
        /// Upserts the future date order.
        /// </summary>
        /// <param name="order">The order to be upserted as a future date order.</param>
        /// <param name="createdBusinessDate">The business date the order was created.</param>
        /// <param name="modifiedTime">The last modified time.</param>
        void UpsertFutureDateOrder(Order order, DateTime createdBusinessDate, DateTime modifiedTime);
    }
}

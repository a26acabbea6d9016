using Syrator.Foundation;
using Pos.State.Interfaces;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using Pos.State.Data;
using Pos.Settings;
using System.Collections.Generic;

namespace Pos.State
{
    /// <summary>
    ///  Interface for kitchen queue main. Used in both Java and dotNet to keep interchangeable. IKitchenQueueState is
    ///  literally serialized same in both java and dotnet in syber.
    /// </summary>
    public interface IKitchenQueueState
        : ISerialize
    {
        /// <summary>
        ///     KitchenOrderItems that have been deleted at any time. Persisted so equality between Java and DotNet can be
        ///     verified.
        /// </summary>
        KitchenOrderItems DeletedKitchenOrderItems { get; }

        /// <summary>
        ///     The Id
        /// </summary>
        int Id { get; }

        /// <summary>
        ///     The KitchenOrders
        /// </summary>
        KitchenOrders KitchenOrders { get; set; }

        /// <summary>
        ///     Whether to keep this queue at the end of the day. Not used in Java.
        /// </summary>
        bool PersistAtEndOfDate { get; set; }

        /// <summary>
        ///     Gets or sets the queue id to reroute the item to.
        /// </summary>
        int RerouteQueueId { get; set; }

        /// <summary>
        ///     Gets all the kitchen orders currently assosiated with the order id and the send number
        /// </summary>
        /// <param name="orderId">The order id</param>
        /// <param name="sendNumber">The send number</param>
        List<KitchenOrder> GetAllKitchenOrdersByOrderIdAndSendNumber(long orderId, short sendNumber);

        /// <summary>
        ///     Gets the kitchen order. Excludes sent orders.
        /// </summary>
        /// <param name="orderId">The order id.</param>
        KitchenOrder GetKitchenOrderByOrderId(long orderId, bool checkIfSent = true);

        /// <summary>
        ///     Gets the kitchen order. Optionally excludes sent orders.
        /// </summary>
        /// <param name="orderId">The unique id of an order to find</param>
        /// <param name="orderItemId">the specific order item belonging to order</param>
        /// <param name="excludeSentOrders">Checks if sent is false only when true</param>
        KitchenOrder GetKitchenOrderByOrderId(
            long orderId,
            int orderItemId,
            bool excludeSentOrders = true);

        /// <summary>
        /// Gets kitchen order by the kitchen order id
        /// </summary>
        /// <param name="kitchenOrderId"></param>
        /// <returns></returns>
        KitchenOrder GetKitchenOrderByKitchenOrderId(int kitchenOrderId);

        /// <summary>
        ///     Gets the kitchen order.
        /// </summary>
        /// <param name="orderId">The unique id of an order to find</param>
        /// <param name="sendNumber">the specific send number of the order</param>
        KitchenOrder GetKitchenOrderByOrderIdAndSendNumber(
            long orderId,
            short sendNumber);

        /// <summary>
        ///     Gets the item reference based on the order id and order item id
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="orderItemId"></param>
        /// <param name="includeMovedItems"></param>
        KitchenOrderItem GetKitchenItemFromOrderItemId(long orderId, int orderItemId, bool includeMovedItems = false);

        /// <summary>
        ///     Gets an existing order or creates a new one in the queue.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="kitchenTerminalId">The kitchen terminal id</param>
        /// <param name="subsequentOrderPriority">The subsequent order priority</param>
        /// <param name="isExpediterPrioritized">Whether each kitchen device within this queue needs priority.</param>
        /// <param name="isExpediter">The Is Expediter terminal flag</param>
        /// <param name="kitchenOrderId">Id of kitchen order item</param>
        /// <param name="isOrderItemBeingEdited">Indicates that we are looking to add an item to an existing kitchen order</param>
        KitchenOrder GetOrAddKitchenOrder(
            Order order,
            int kitchenTerminalId,
            PrioritizeSubsequentItems subsequentOrderPriority,
            bool isExpediterPrioritized,
            bool isExpediter,
            int kitchenOrderId,
            bool isOrderItemBeingEdited = false);

        /// <summary>
        ///     Initializes the queue.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <param name="state">internalstate</param>
        void Initialize(ILocationSettings settings, IState state);

        /// <summary>
        ///     Moves the order item.
        /// </summary>
        /// <param name="fromOrderId">From order id.</param>
        /// <param name="fromOrderItemId">From order item id.</param>
        /// <param name="toOrderId">To order id.</param>
        /// <param name="toOrderItemId">To order item id.</param>
        bool MoveOrderItem(long fromOrderId, int fromOrderItemId, long toOrderId, int toOrderItemId);

        /// <summary>
        ///     Removes the item (and order if it's empty).
        /// </summary>
        /// <param name="kitchenOrderId">Id of kitchen order item belongs to</param>
        /// <param name="itemId">Id of item to remove</param>
        bool RemoveItem(int kitchenOrderId, int itemId);

        /// <summary>
        ///     Removes the kitchen order if it exists. Returns true if the order was found, even if it was already removed.
        /// </summary>
        /// <param name="kitchenOrderId">Id of kitchen order to remove</param>
        bool RemoveKitchenOrder(int kitchenOrderId);

        /// <summary>
        ///     Sets the kitchen queue index.
        /// </summary>
        /// <param name="kitchenOrder">The kitchen order.</param>
        /// <param name="order">The order.</param>
        /// <param name="canBePrioritized">If the order can be prioritized</param>
        /// <param name="subsequentOrderPriority">Indicates how the subsequent order items should be prioritized</param>
        void SetKitchenQueueIndex(
            IKitchenOrder kitchenOrder,
            Order order,
            bool canBePrioritized,
            PrioritizeSubsequentItems subsequentOrderPriority);

        /// <summary>
        ///     Sets the kitchen queue index for a last-recalled order by finding the oldest bumped order and placing this order before it.
        /// </summary>
        /// <param name="kitchenOrder">Kitchen order being recalled</param>
        void SetLastRecalledOrderKitchenQueueIndex(IKitchenOrder kitchenOrder);

        /// <summary>
        ///     Sets the kitchen queue index for a rush order.
        /// </summary>
        /// <param name="kitchenOrder">The kitchen order to set the rush order index on.</param>
        /// <param name="targetedCellPosition">
        ///     the cell position targeted by the rush order action. 0 is the brand new order cell.
        ///     The -1 cell is the current active order to fire first.
        /// </param>
        void SetRushOrderKitchenQueueIndex(IKitchenOrder kitchenOrder, int targetedCellPosition);

        /// <summary>
        ///     Attempts to retrieve the kitchen order
        /// </summary>
        /// <param name="order">The order</param>
        /// <param name="isOrderBeingEdited">Edited order</param>
        /// <param name="prioritizeSubsequentItems">Rule for prioritizing</param>
        /// <param name="kitchenOrderId">KitchenOrderId to retrieve</param>
        /// <param name="existingKitchenOrder">Retrieved kitchen order</param>
        bool TryGetKitchenOrder(Order order, bool isOrderBeingEdited, PrioritizeSubsequentItems prioritizeSubsequentItems, int kitchenOrderId, out KitchenOrder existingKitchenOrder);

        /// <summary>
        /// Updates the KitchenOrderItemId on a kitchen order item given the order id, currently associated order item id
        /// </summary>
        /// <param name="orderId">The order id</param>
        /// <param name="originalOrderItemId">The original order item id</param>
        /// <param name="newOrderItemId">The new order item id</param>
        void UpdateKitchenOrderItemId(long orderId, int originalOrderItemId, int newOrderItemId);

        /// <summary>
        ///     Update any kitchen orders with a new order id
        /// </summary>
        /// <param name="originalOrderId">OrderId on KitchenOrder</param>
        /// <param name="newOrderId">OrderId to update to</param>
        void UpdateKitchenOrdersWithOrderId(long originalOrderId, long newOrderId);

        /// <summary>
        ///     Voids an order item in a kitchen order.
        /// </summary>
        /// <param name="orderId">The order id.</param>
        /// <param name="orderItemId">The original order item id.</param>
        bool VoidOrderItem(long orderId, int orderItemId);
    }
}

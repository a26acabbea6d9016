using Syrator;
using Pos.State.Ordering;
using System.Collections.Generic;

namespace Pos.State
{
    /// <summary>
    ///     Defines an interface supporting state corresponding to a single location.
    /// </summary>
    public interface ILocationState
    {
        /// <summary>
        ///     Gets or sets the current state version of the journal, i.e. the global identity of the journal.
        /// </summary>
        decimal CurrentStateVersion { get; set; }
        /// <summary>
        /// Gets whether the end of day workflow is currently running.
        /// </summary>
        bool EndOfDayRunning { get; set; }

        /// <summary>
        ///     Gets the kitchen queues tracked by the application.
        /// </summary>
        KitchenQueues KitchenQueues { get; set; }

        /// <summary>
        ///     Gets the kitchen views tracked by the application.
        /// </summary>
        KitchenViews KitchenViews { get; set; }

        /// <summary>
        ///     Gets the orders tracked by the application.
        /// </summary>
        Orders Orders { get; set; }

        /// <summary>
        ///     Gets the parties tracked by the application.
        /// </summary>
        Parties Parties { get; set; }

        /// <summary>
        ///     Gets the promotions, including combos, quantity discounts, and single item discounts.
        /// </summary>
        Promotions Promotions { get; set; }

        /// <summary>
        /// Gets tenders.
        /// </summary>
        Tenders Tenders { get; set; }

        /// <summary>
        ///     Gets the tills associated with the location.
        /// </summary>
        Tills Tills { get; set; }

        /// <summary>
        ///     Checks if an employee can apply discounts on a given terminal.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="terminalId">The terminal id.</param>
        bool CanEmployeeApplyDiscounts(int employeeId, int terminalId);

        /// <summary>
        ///     Gets the state of a cash drawer, including information about its current assigned employee or till.
        /// </summary>
        /// <param name="cashDrawerId">The cash drawer id.</param>
        CashDrawerState GetCashDrawerState(int cashDrawerId);

        /// <summary>
        ///     Gets the deferred order items of an order's deferred targets.
        /// </summary>
        /// <param name="order">The deferred order.</param>
        List<OrderDeferredItemStatus> GetDeferredOrderItems(Order order);

        /// <summary>
        ///     Gets or creates the state for a given employee.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        EmployeeState GetEmployeeState(int employeeId);

        /// <summary>
        ///     Get till number for a given employee and terminal predicated on whether to exclude public tills.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="terminalId">The terminal id.</param>
        /// <param name="excludePublic">Whether to exclude public tills</param>
        int GetEmployeeTillNumber(int employeeId, int terminalId, bool excludePublic = false);

        /// <summary>
        ///     Get till numbers for a given employee and terminal predicated on whether to exclude public tills.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="terminalId">The terminal id.</param>
        /// <param name="excludePublic">Whether to exclude public tills</param>
        List<int> GetEmployeeTillNumbers(int employeeId, int terminalId, bool excludePublic = false);

        /// <summary>
        ///     Gets the state for a given kitchen queue or null if not mnatched.
        /// </summary>
        /// <param name="kitchenQueueId">The kitchen queue id.</param>
        IKitchenQueueState GetKitchenQueueState(int kitchenQueueId);

        /// <summary>
        ///     Gets all the kitchen queue states.
        /// </summary>
        IList<KeyValuePair<int, KitchenQueueState>> GetKitchenQueueStates();

        /// <summary>
        /// Gets the max kitchen order send number for a given register order id
        /// </summary>
        /// <param name="registerOrderId"></param>
        /// <returns></returns>
        short GetMaxKitchenOrderSendNumber(long registerOrderId);

        /// <summary>
        ///     Gets a fixed ocd (order confirmation display) state.
        /// </summary>
        OrderConfirmationDisplayState GetOrderConfirmationDisplayState();

        /// <summary>
        /// Gets all queue ids that used the given send number for the given register order id
        /// </summary>
        /// <param name="registerOrderId"></param>
        /// <param name="sendNumber"></param>
        /// <returns></returns>
        IList<int> GetQueuesUsingSendNumber(long registerOrderId, short sendNumber);

        /// <summary>
        ///     Checks whether any open orders exists, optionally only checking an application-supplied predicate to exclude
        ///     certain orders that do not constitute a true open order for cases such as local orders in Online Ordering.
        /// </summary>
        /// <param name="excludeFunc"></param>
        /// <param name="options"></param>
        bool HasOpenOrder(System.Predicate<Order> excludeFunc = null, OpenOrderOptions options = OpenOrderOptions.IncludeFuture);

        /// <summary>
        ///     Gets whether any open order exists associated with the given till.
        /// </summary>
        /// <param name="tillNumber">The till number.</param>
        bool TillHasOpenOrder(int tillNumber);

        /// <summary>
        ///     Determines whether or not the employee is a delivery driver currently on a Delivery shift
        /// </summary>
        /// <param name="employeeId"></param>
        /// <returns>Whether the employee is a currently on a delivery shift</returns>
        bool IsEmployeeCurrentlyDeliveryDriver(int employeeId);
    }
}

using System.Collections.Generic;
using Payment;
using Pos.Hardware;
using Pos.State;
using Pos.State.Ordering;
using Payment.Common;
using Pos.PrepaidItems;
using Pos.Hardware.Devices;
using Payment.Common.Printing;

namespace Pos.Windows.Ordering.Tasks
{
    /// <summary>
    /// Each method returns a concrete task type, so callers depend on those types as well as on
    /// this interface.
    /// </summary>
    public interface IOrderingTaskFactory
    {
        /// <summary>
        /// Creates a task that activates the prepaid items on an order.
        /// </summary>
        ActivatePrepaidItemsOnOrderTask CreateActivatePrepaidItemsOnOrderTask(Order order);

        /// <summary>
        /// Creates a task that deactivates prepaid items.
        /// </summary>
        DeactivatePrepaidItemsTask CreateDeactivatePrepaidItemsTask(IEnumerable<OrderItem> orderItems);

        /// <summary>
        /// Creates a task that deactivates a prepaid item.
        /// </summary>
        DeactivatePrepaidItemTask CreateDeactivatePrepaidItemTask(OrderItem orderItem);

        DispenseChangeTask CreateDispenseChangeTask(int amount);

        /// <summary>
        /// Only the credit card draft takes checkCeiling, and it has no default, so every caller
        /// must choose it. When printerId is omitted it is null, as for the gift card draft.
        /// </summary>
        PrintCreditCardDraftTask CreatePrintCreditCardDraftTask(CreditCardPayment cardPayment, Order order, bool checkCeiling, int? printerId = null);

        PrintGiftCardDraftTask CreatePrintGiftCardDraftTask(GiftCardPayment cardPayment, Order order, int? printerId = null);

        /// <summary>
        /// The credit processor state is passed in as a bool, so the task gets the value known when
        /// it is created.
        /// </summary>
        SelectTenderTask CreateSelectTenderTask(
            string title,
            bool isCreditProcessorInitialized);

        /// <summary>
        /// Returns a task that determines if a combo component substitution is valid for the order
        /// </summary>
        ValidateComboComponentSubstitutionTask CreateValidateComboComponentSubstitutionTask(Order order, OrderItems selectedOrderItems, int itemId);

        /// <summary>
        /// Creates a task that validates assigning delivery orders
        /// to an employee.
        /// </summary>
        ValidateDeliveryOrderAssignmentTask CreateValidateDeliveryOrderAssignmentTask(int employeeId, IEnumerable<long> orderIds);
    }
}

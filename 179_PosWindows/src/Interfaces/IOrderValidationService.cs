using Pos.State;

namespace Pos.Windows.Interfaces
{
    /// <summary>
    /// Defines the functionality for validating that an order is eligible to proceed to various parts of the application.
    /// </summary>
    public interface IOrderValidationService
    {
        /// <summary>
        /// Each check returns false when the order fails it; with showPosMessageBox set, it also
        /// tells the user why.
        /// </summary>
        bool AllItemModifiersHaveBeenSelected(Order order, bool showPosMessageBox);
        /// <summary>
        /// Whether the location options allow modifiers to be chosen later.
        /// </summary>
        bool DoSettingsAllowForDeferredModifiers(Options locationSettingsOptions);
        bool OrderHasDeferredOrderItems(Order order, bool showPosMessageBox);
        bool VerifyAllCombosAreFulfilled(Order order, bool showPosMessageBox);
        /// <summary>
        /// Checks that the employee is allowed to work on orders.
        /// </summary>
        bool VerifyEmployeeCanExecuteOrder(Employee employee, bool showPosMessageBox);
        /// <summary>
        /// Checks whether the order can take a payment.
        /// </summary>
        bool VerifyOrderCanReceivePayment(Order order, bool showPosMessageBox);
    }
}

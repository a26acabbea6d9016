using Pos.State.Ordering;
using Pos.Windows.Common;

namespace Pos.Windows.Ordering
{
    /// <summary>
    /// Every member passes straight on to OrderingFunctionHelper, so the behaviour and any UI shown
    /// come from there.
    /// </summary>
    public class OrderingFlowValidator : IOrderingFlowValidator
    {
        /// <summary>
        /// Checks to see if there are differences between the two sets of modifiers
        /// </summary>
        public bool CheckForModifierDifferences(OrderItemModifiers modifiers1, OrderItemModifiers modifiers2)
        {
            return OrderingFunctionHelper.CheckForModifierDifferences(modifiers1, modifiers2);
        }

        /// <summary>
        /// Shows a popup notification that cannot be ignored (so it must be handled) that shows if there are open
        /// delivery orders at this time.
        /// </summary>
        /// <returns>True if there are open delivery orders and they have been displayed, otherwise False.</returns>
        public bool CheckForOpenDeliveryOrders()
        {
            return OrderingFunctionHelper.CheckForOpenDeliveryOrders();
        }


        /// <summary>
        /// The message is passed through unchanged for the helper to show.
        /// </summary>
        public bool CheckForOverrideMaxTipPercent(string message)
        {
            return OrderingFunctionHelper.CheckForOverrideMaxTipPercent(message);
        }

        /// <summary>
        /// Shows the password entry screen for authorization. Uses the default text for the preffered security level.
        /// </summary>
        /// <param name="requestedType">Type of security access requested</param>
        /// <returns>True if the user entered a password that was accepted as an approval, otherwise False.</returns>
        public CheckForPermissionResult CheckForPermission(Pos.SecurityLevelType requestedType, out int approverEmployeeId, string message = null)
        {
            return OrderingFunctionHelper.CheckForPermission(requestedType, out approverEmployeeId, message);
        }

        /// <summary>
        /// Overload that takes an explicit security level instead of the default level for the
        /// requested type.
        /// </summary>
        public CheckForPermissionResult CheckForPermission(Pos.SecurityLevelType requestedType, SecurityLevel securityLevel, out int approverEmployeeId)
        {
            return OrderingFunctionHelper.CheckForPermission(requestedType, securityLevel, out approverEmployeeId);
        }

        /// <summary>
        /// Shows the password entry screen for authorization with a custom prompt
        /// </summary>
        /// <param name="requestedType">Type of security access requested</param>
        /// <param name="prompt">Message to show the user on the manager screen</param>
        /// <returns>True if the user entered a password that was accepted as an approval, otherwise False.</returns>
        public CheckForPermissionResult CheckForPermission(Pos.SecurityLevelType requestedType, string prompt, out int approverEmployeeId)
        {
            return OrderingFunctionHelper.CheckForPermission(requestedType, prompt, out approverEmployeeId);
        }

        /// <summary>
        /// Shows the password entry screen for authorization with a custom prompt
        /// </summary>
        /// <param name="requestedType">Type of security access requested</param>
        /// <param name="prompt">Message to show the user on the manager screen</param>
        /// <param name="targetEmployeeId">The employee ID being targeted for permissions</param>
        /// <returns>True if the user entered a password that was accepted as an approval, otherwise False.</returns>
        public CheckForPermissionResult CheckForPermission(Pos.SecurityLevelType requestedType, string prompt, int targetEmployeeId, out int approverEmployeeId)
        {
            return OrderingFunctionHelper.CheckForPermission(requestedType, prompt, targetEmployeeId, out approverEmployeeId);
        }

        /// <summary>
        /// Shows the password entry screen for authorization with a custom prompt
        /// </summary>
        /// <param name="requestedType">Type of security access requested</param>
        /// <param name="prompt">Message to show the user on the manager screen</param>
        /// <param name="targetEmployeeId">The employee ID being targeted for permissions</param>
        /// <returns>True if the user entered a password that was accepted as an approval, otherwise False.</returns>
        public CheckForPermissionResult CheckForPermission(Pos.SecurityLevelType requestedType, Pos.SecurityLevel securityLevel, string prompt, int targetEmployeeId, out int approverEmployeeId, string message = null)
        {
            return OrderingFunctionHelper.CheckForPermission(requestedType, securityLevel, prompt, targetEmployeeId, out approverEmployeeId, message);
        }

        /// <summary>
        /// The helper decides whether this employee may run the panel button.
        /// </summary>
        public bool CanEmployeeExecuteButton(Pos.Employee employee, Pos.PanelButton button)
        {
            return OrderingFunctionHelper.CanEmployeeExecuteButton(employee, button);
        }
    }
}

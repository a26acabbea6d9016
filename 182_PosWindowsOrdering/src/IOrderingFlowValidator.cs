using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows.Common;
using Pos.Windows.CustomControls;
using Pos.Windows.Ordering.Helper;
using Pos.Windows.Ordering.Model;
using Pos.Windows.Ordering.Settings;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace Pos.Windows.Ordering
{
    /// <summary>
    /// Provides an abstraction of <see cref="OrderingManager"/> UI flow by providing access for validation of checks for permission,
    /// and certain conditions related to advanced scenarios.
    /// </summary>
    public interface IOrderingFlowValidator
    {
        /// <summary>
        /// Returns whether the OrderItems represented by the given modifier sets are different from one another.
        /// </summary>
        bool CheckForModifierDifferences(OrderItemModifiers modifiers1, OrderItemModifiers modifiers2);

        /// <summary>
        /// Validates that the currently loaded <see cref="Order"/> does not have any outstanding (non-dispatched, non-canceled) delivery orders.
        /// </summary>
        bool CheckForOpenDeliveryOrders();

        /// <summary>
        /// Determines if there is a tip (as a percent) amount currently entered into the current order
        /// and that the currently logged in employee is allowed to override the "Maximum Tip %" discount.
        ///
        /// If so, it will prompt them with a yes/no message box, otherwise it will automatically assume 'Yes'
        /// (either due to User Option to automatically set 'Yes' was set, or because the user option wasn't even enabled (therefore 'Yes' as well)).
        /// </summary>
        /// <returns><see langword="true"/> if no override " +(Y/N)?" was requested or if the user selected 'Yes' - otherwise <see langword="false"/>.</returns>
        bool CheckForOverrideMaxTipPercent(string message);

        /// <summary>
        /// Checks the required <see cref="SecurityLevelType"/> against the <see cref="Order"/>'s tagged <see cref="SecurityLevel"/>.
        /// </summary>
        /// <param name="requestedType">The required <see cref="SecurityLevelType"/> to check.</param>
        /// <param name="approverEmployeeId">The id of the employee that approved the permission, if any.</param>
        /// <param name="message">The message to display when prompting for permission.</param>
        /// <returns>Whether the permission is granted.</returns>
        CheckForPermissionResult CheckForPermission(SecurityLevelType requestedType, out int approverEmployeeId, string message = null);

        /// <summary>
        /// Checks the required <see cref="SecurityLevelType"/> against the supplied <see cref="SecurityLevel"/>.
        /// </summary>
        /// <param name="requestedType">The required <see cref="SecurityLevelType"/> to check.</param>
        /// <param name="securityLevel">The SecurityLevel to use when checking permission.</param>
        /// <param name="approverEmployeeId">The id of the employee that approved the permission, if any.</param>
        /// <returns>Whether the permission is granted.</returns>
        CheckForPermissionResult CheckForPermission(SecurityLevelType requestedType, SecurityLevel securityLevel, out int approverEmployeeId);

        /// <summary>
        /// Checks the required <see cref="SecurityLevelType"/> against the supplied <see cref="SecurityLevel"/>.
        /// Optionally displays a prompt to the user if the configured <see cref="SecurityLevel"/> does not grant permission for the specified <see cref="SecurityLevelType"/>.
        /// </summary>
        /// <param name="requestedType">The required <see cref="SecurityLevelType"/> to check.</param>
        /// <param name="securityLevel">The <see cref="SecurityLevel"/> to use when checking permission.</param>
        /// <param name="prompt">The text to prompt in the message box, if any.</param>
        /// <param name="targetEmployeeId">The id of the employee whose permissions should be checked.</param>
        /// <param name="approverEmployeeId">The id of the employee that approved the permission, if any.</param>
        /// <param name="message">The message to display when prompting for permission.</param>
        /// <returns>Whether the permission is granted.</returns>
        CheckForPermissionResult CheckForPermission(SecurityLevelType requestedType, SecurityLevel securityLevel, string prompt, int targetEmployeeId, out int approverEmployeeId, string message = null);

        /// <summary>
        /// Checks the required <see cref="SecurityLevelType"/> against the currently loaded <see cref="Order"/>'s tagged <see cref="SecurityLevel"/>.  Optionally
        /// displays a prompt to the user if the configured <see cref="SecurityLevel"/> does not grant permission for the specified <see cref="SecurityLevelType"/>.
        /// </summary>
        /// <param name="requestedType">The required <see cref="SecurityLevelType"/> to check.</param>
        /// <param name="prompt">The text to prompt in the message box, if any.</param>
        /// <param name="approverEmployeeId">The id of the employee that approved the permission, if any.</param>
        /// <returns>Whether the permission is granted.</returns>
        CheckForPermissionResult CheckForPermission(SecurityLevelType requestedType, string prompt, out int approverEmployeeId);

        /// <summary>
        /// Checks the required <see cref="SecurityLevelType"/> against the currently loaded <see cref="Order"/>'s tagged <see cref="SecurityLevel"/>.
        /// Optionally displays a prompt to the user if the configured <see cref="SecurityLevel"/> does not grant permission for the specified <see cref="SecurityLevelType"/>.
        /// </summary>
        /// <param name="requestedType">The required <see cref="SecurityLevelType"/> to check.</param>
        /// <param name="prompt">The text to prompt in the message box, if any.</param>
        /// <param name="targetEmployeeId">The id of the employee whose permissions should be checked.</param>
        /// <param name="approverEmployeeId">The id of the employee that approved the permission, if any.</param>
        /// <returns>Whether the permission is granted.</returns>
        CheckForPermissionResult CheckForPermission(SecurityLevelType requestedType, string prompt, int targetEmployeeId, out int approverEmployeeId);

        /// <summary>
        /// Check to determine whether an employee can execute the actions associated with a panel button.
        /// </summary>
        /// <param name="employee">The employee.</param>
        /// <param name="button">The panel button.</param>
        /// <returns>True if the employee can execute the button.  False otherwise.</returns>
        bool CanEmployeeExecuteButton(Employee employee, PanelButton button);
    }
}

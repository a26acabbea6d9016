using System;
using Pos.State.Data;
using Pos.Windows.EventArguments;

namespace Pos.Windows.Eventing
{
    /// <summary>
    /// Defines an interface to consolidate all the task notifying a permission override tracking event
    /// has occurred into a single contract to allow it to be injected into multiple windows via constructor
    /// injection.
    /// </summary>
    public interface IPermissionOverrideTrackingEventNotifier
    {
        /// <summary>
        /// Raises an event that informs any subscribers that the permission override
        /// button has been clicked and that permission override events should be
        /// generated.  Subscribers would be responsible for generating that durable
        /// event.
        /// </summary>
        event EventHandler<PermissionOverrideTrackingEventArgs> PermissionOverrideTrackingRequested;

        /// <summary>
        /// Stores the button's label and behavior so the logic can be executed when HandleParameterRequiredPrompt
        /// is called with the PermissionOverride enum as the parameter.
        /// </summary>
        /// <param name="buttonLabel">The button label.</param>
        /// <param name="buttonBehavior">The button behavior.</param>
        void CaptureButtonArguments(string buttonLabel, ButtonBehavior buttonBehavior);

        /// <summary>
        /// Triggers an event at the subscriber level indicating that the permission override button has been
        /// clicked and that code should record off some change tracking regarding the switching of employees.
        /// </summary>
        /// <param name="loggedInEmployee">The original logged in employee that is placing their employee credentials onto someone elses' clothes</param>
        /// <param name="approvalEmployee">The employee whose credentials are being used.</param>
        /// <param name="businessDate">The business date the override happened on.</param>
        /// <param name="locationId">The location id the override was used in.</param>
        /// <param name="approvalMethod">How the <paramref name="approvalEmployee"/> approved the use of their credentials.</param>
        void RaiseOverrideTrackingEvent(Employee loggedInEmployee, Employee approvalEmployee, DateTime businessDate, Guid locationId, LoginType approvalMethod);
    }
}

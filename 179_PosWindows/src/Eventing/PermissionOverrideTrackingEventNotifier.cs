using System;
using Pos.State;
using Pos.State.Data;
using Pos.Windows.EventArguments;

namespace Pos.Windows.Eventing
{
    /// <summary>
    /// Keeps the label and behavior of the button whose permission is being overridden and, once
    /// a manager approves, raises the override (the approving and the logged-in employee, that
    /// button) to its subscribers, which record it.
    /// </summary>
    public class PermissionOverrideTrackingEventNotifier : IPermissionOverrideTrackingEventNotifier
    {
        private string _buttonLabel;

        private ButtonBehavior _buttonBehavior;

        public event EventHandler<PermissionOverrideTrackingEventArgs> PermissionOverrideTrackingRequested;

        public void CaptureButtonArguments(string buttonLabel, ButtonBehavior buttonBehavior)
        {
            _buttonLabel = buttonLabel;
            _buttonBehavior = buttonBehavior;
        }

        public void RaiseOverrideTrackingEvent(Employee loggedInEmployee, Employee approvalEmployee, DateTime businessDate, Guid locationId, LoginType approvalMethod)
        {
            var permissionOverride = new PermissionOverride(loggedInEmployee, approvalEmployee, _buttonLabel, _buttonBehavior, businessDate, locationId, approvalMethod);
            PermissionOverrideTrackingRequested?.Invoke(this, new PermissionOverrideTrackingEventArgs(permissionOverride));
        }
    }
}

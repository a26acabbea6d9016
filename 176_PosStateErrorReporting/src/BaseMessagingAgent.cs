using System;
using Pos.Messages;
using Pos.State.ErrorReportingInterface;

namespace Pos.State.ErrorReporting
{
    /// <summary>
    /// Provides logic for sending stateError and upgradeServiceAPI Messages.
    /// </summary>
    public abstract class BaseMessagingAgent : IMessagingAgent
    {
        #region Fields

        /// <summary>
        /// Set only after Dispose(true) returns, so an exception there leaves the object undisposed
        /// and a later call runs it again.
        /// </summary>
        private bool _isDisposed;

        #endregion Fields

        #region Methods

        /// <summary>
        /// The returned text becomes both the prefix of the rejection message and the
        /// NotificationSource stamp, so changing it changes what receivers see as the origin.
        /// </summary>
        private static string DetermineLocation(bool isRegister)
        {
            if (isRegister)
            {
                return "Register";
            }
            else
            {
                return "Service Host";
            }
        }

        protected virtual void Dispose(bool disposing)
        { }

        /// <summary>
        /// Releases all resources used by the object.
        /// </summary>
        public void Dispose()
        {
            // Check to see if Dispose has already been called.
            if (_isDisposed == true)
            {
                // A second Dispose call throws rather than returning quietly, so callers must
                // dispose exactly once.
                throw new ObjectDisposedException("BaseMessagingAgent");
            }

            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Take yourself off the Finalization queue
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
            _isDisposed = true;
        }

        /// <summary>
        /// For example, ("Register", "StateErrorMessage") gives "Register:StateErrorMessage".
        /// </summary>
        private string ErrorMessage(string location, string messageTypeDescription)
        {
            return location + ":" + messageTypeDescription;
        }

        /// <summary>
        /// Reports a State error
        /// </summary>
        /// <param name="stateErrorMessage">The inbound State error message</param>
        /// <param name="isRegister">Whether the error is being reported by the Register</param>
        public virtual void ReportStateError(StateErrorMessage stateErrorMessage, bool isRegister)
        {
            // The base offers no sending path; derived agents override this and are expected to
            // call ValidateStateErrorMessage first.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reports a Software Upgrade notification
        /// </summary>
        /// <param name="upgradeServiceMessage">Inbound upgrade message</param>
        public virtual void ReportMaintenanceServiceError(MaintenanceServiceErrorMessage upgradeServiceMessage)
        {
            throw new NotImplementedException();
        }

        protected void ValidateStateErrorMessage(StateErrorMessage stateErrorMessage, bool isRegister)
        {
            // The location is worked out before validation so that the rejection reason can name
            // where the message came from.
            string location = DetermineLocation(isRegister);

            // The reason lists Title, LocationId, Sequence and Source, one per tab-indented line,
            // whichever field actually failed IsValid.
            if (!stateErrorMessage.IsValid())
            {
                throw new ArgumentException(ErrorMessage(location, "StateErrorMessage") +
                         " Invalid Message\n\tTitle : " + stateErrorMessage.Title +
                         string.Format("\n\t{0} : {1}", nameof(stateErrorMessage.LocationId), stateErrorMessage.LocationId) +
                         string.Format("\n\t{0} : {1}", nameof(stateErrorMessage.Sequence), stateErrorMessage.Sequence) +
                         string.Format("\n\t{0} : {1}", nameof(stateErrorMessage.Source), stateErrorMessage.Source));
            }

            // Stamp the notification source
            stateErrorMessage.NotificationSource = location;
        }

        /// <summary>
        /// Unlike state errors, this message gets no location prefix and no NotificationSource
        /// stamp; it is only checked.
        /// </summary>
        protected void ValidateMaintenanceServiceErrorMessage(MaintenanceServiceErrorMessage upgradeServiceStatusMessage)
        {
            // The reason lists Title, LocationId, SourceType and TerminalNumber, one per
            // tab-indented line.
            if (!upgradeServiceStatusMessage.IsValid())
            {
                throw new ArgumentException(
                    "MaintenanceServiceErrorMessage Invalid Message\n\tTitle : " + upgradeServiceStatusMessage.Title +
                         string.Format("\n\t{0} : {1}", nameof(upgradeServiceStatusMessage.LocationId), upgradeServiceStatusMessage.LocationId) +
                         string.Format("\n\t{0} : {1}", nameof(upgradeServiceStatusMessage.SourceType), upgradeServiceStatusMessage.SourceType) +
                         string.Format("\n\t{0} : {1}", nameof(upgradeServiceStatusMessage.TerminalNumber), upgradeServiceStatusMessage.TerminalNumber));
            }
        }
        #endregion Methods
    }
}

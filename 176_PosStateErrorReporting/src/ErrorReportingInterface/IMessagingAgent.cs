using System;
using Pos.Messages;

namespace Pos.State.ErrorReportingInterface
{
    /// <summary>
    /// Sends state error and maintenance service notifications.
    /// </summary>
    public interface IMessagingAgent : IDisposable
    {
        void ReportStateError(StateErrorMessage stateErrorMessage, bool isRegister);

        void ReportMaintenanceServiceError(MaintenanceServiceErrorMessage upgradeServiceMessage);
    }
}

using System.Collections.Generic;

namespace Syrator.InStore.Logging.ErrorReporting
{
    /// <summary>
    /// A false result means the errors were not delivered and can be sent again later.
    /// </summary>
    public interface IRemoteErrorReportingClient
    {
        /// <summary>
        ///     Attempts to send the errors to the remote service.
        /// </summary>
        /// <returns>True if successful, or false otherwise.</returns>
        bool ReportCriticalErrors(List<string> errors);
    }
}

using Syrator.Maintenance.WindowsService.Configurations;
using System.Collections.Generic;

namespace Syrator.Maintenance.WindowsService.InStoreFrontendServiceClient
{
    /// <summary>
    /// This interface represents a client for the InStoreFrontendService.
    /// </summary>
    public interface IInStoreFrontendServiceClient
    {
        /// <summary>
        /// This method will retrieve the maintenance service configuration.
        /// </summary>
        /// <returns>The maintenance service configuration.</returns>
        MaintenanceServiceConfiguration GetMaintenanceServiceConfiguration();

        /// <summary>
        /// This method will report back to the InStoreFrontendService if the service experienced any critical errors.
        /// </summary>
        /// <param name="errors">A list of errors.</param>
        /// <returns>The reply from the server.</returns>
        ReportCriticalErrorsReply ReportCriticalErrors(List<string> errors);
    }
}

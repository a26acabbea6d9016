/*
 * Declares the two calls made to the frontend: fetching the location's configuration and posting a
 * list of critical error messages.
 */
using Syrator.Maintenance.WindowsService.Configurations;
using InStoreFrontendService.Client.RequestHandlers;
using RestSharp;
using System.Collections.Generic;

namespace Syrator.Maintenance.WindowsService.InStoreFrontendServiceClient
{
    public interface IInStoreFrontendServiceClient
    {
        MaintenanceServiceConfiguration GetMaintenanceServiceConfiguration();
        ReportCriticalErrorsReply ReportCriticalErrors(List<string> errors);
    }
}

/*
 * Implements the frontend client on top of the HTTP base class. Each call builds a new request
 * handler, with arguments from BuildRequestHandlerArgs wrapping a request object, and runs it
 * synchronously with Execute. No handler is reused between calls.
 */
using Syrator.Maintenance.WindowsService.Configurations;
using InStoreFrontendService.Client;
using InStoreFrontendService.TerminalClient.RequestHandlers;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;

namespace Syrator.Maintenance.WindowsService.InStoreFrontendServiceClient
{
    public class HttpInStoreFrontendServiceClient : HttpInStoreFrontendService, IInStoreFrontendServiceClient
    {
        public HttpInStoreFrontendServiceClient(HttpInStoreFrontendServiceOptions options) : base(options)
        {
        }

        #region IInStoreFrontendServiceClient

        public MaintenanceServiceConfiguration GetMaintenanceServiceConfiguration()
        {
            return new GetMaintenanceServiceConfigurationHandler(BuildRequestHandlerArgs(new GetMaintenanceServiceConfigurationRequest())).Execute();
        }

        public ReportCriticalErrorsReply ReportCriticalErrors(System.Collections.Generic.List<string> errors)
        {
            // The errors list is passed through unchanged and becomes the POST body.
            return new ReportCriticalErrorsHandler(BuildRequestHandlerArgs(new ReportCriticalErrorsRequest(errors))).Execute();
        }
        #endregion
    }
}

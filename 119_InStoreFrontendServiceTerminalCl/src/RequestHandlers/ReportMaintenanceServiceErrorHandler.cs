/*
 * Reports a maintenance service error by POSTing the request's MaintenanceServiceErrorMessage,
 * mapped to the contract message type, to terminals/reportMaintenanceServiceError.
 */
using Pos.InStoreClientService.Message;
using RestSharp;
using System.Net.Http;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    /// <summary>
    /// Handler for ReportMaintenanceServiceError API call.
    /// </summary>
    public class ReportMaintenanceServiceErrorHandler : VoidRequestHandler<ReportMaintenanceServiceErrorRequest>
    {
        /// <summary>
        /// Constructs the handler.
        /// </summary>
        public ReportMaintenanceServiceErrorHandler(TerminalRequestHandlerArgs<ReportMaintenanceServiceErrorRequest> args)
            : base(args, Method.POST)
        {
        }

        /// <inheritdoc />
        protected override object GetBody()
        {
            return Mapper.Map<Syrator.InStoreFrontendService.Contracts.Terminals.MaintenanceServiceErrorMessage>(Request.MaintenanceServiceErrorMessage);
        }

        /// <inheritdoc />
        protected override string GetResource()
        {
            // This is a fixed path with no terminal segment, unlike the heartbeat and session
            // handlers.
            var path = $"terminals/reportMaintenanceServiceError";
            return GetLocationResource(path);
        }
    }
}

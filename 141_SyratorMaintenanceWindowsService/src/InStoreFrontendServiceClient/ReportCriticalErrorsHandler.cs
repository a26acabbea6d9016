/*
 * Posts a list of critical error strings to the location's criticalErrors resource and turns the
 * response into a success flag.
 */
using System.Net;
using InStoreFrontendService.Client;
using InStoreFrontendService.Client.RequestHandlers;
using InStoreFrontendService.TerminalClient.RequestHandlers;
using RestSharp;

namespace Syrator.Maintenance.WindowsService.InStoreFrontendServiceClient
{
    public class ReportCriticalErrorsHandler : RequestHandler<ReportCriticalErrorsRequest, ReportCriticalErrorsReply>
    {
        public ReportCriticalErrorsHandler(RequestHandlerArgs<ReportCriticalErrorsRequest> args) : base(args, Method.POST)
        {
        }

        protected override object GetBody() => Request.Errors;
        protected override string GetResource() => GetLocationResource($"criticalErrors");

        protected override ReportCriticalErrorsReply GetResultFromResponse(IRestResponse response)
        {
            // Counts as success if the HTTP status is 200. Only when it is not is the body parsed,
            // and a ResultCode of 200 there also counts as success.
            return new ReportCriticalErrorsReply((response.StatusCode == HttpStatusCode.OK) || (ParseResponseContent(response.Content).ResultCode == 200));
        }
    }
}

/*
 * Posts a list of critical error strings to the location's criticalErrors endpoint and reports, in
 * a Success flag, whether the call was accepted. The request and reply are simple immutable
 * holders defined next to the handler.
 */
using System.Collections.Generic;
using System.Net;
using InStoreFrontendService.Client.RequestHandlers;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class ReportCriticalErrorsHandler : RequestHandler<ReportCriticalErrorsRequest, ReportCriticalErrorsReply>
    {
        public ReportCriticalErrorsHandler(RequestHandlerArgs<ReportCriticalErrorsRequest> args)
            : base(args, Method.POST) { }

        protected override object GetBody()
        {
            // The list itself is sent as the body, with no wrapping contract object.
            return Request.Errors;
        }
        protected override string GetResource() => GetLocationResource("criticalErrors");

        protected override ReportCriticalErrorsReply GetResultFromResponse(IRestResponse response)
        {
            // Success is true when the status is 200, or failing that when the envelope's
            // ResultCode is 200. Because || stops at the first true operand, the envelope is
            // parsed only when the status is not 200.
            return new ReportCriticalErrorsReply(
                response.StatusCode == HttpStatusCode.OK ||
                ParseResponseContent(response.Content).ResultCode == 200);
        }
    }

    public class ReportCriticalErrorsRequest
    {
        public List<string> Errors { get; }

        public ReportCriticalErrorsRequest(List<string> errors)
        {
            Errors = errors;
        }
    }

    public class ReportCriticalErrorsReply
    {
        public bool Success { get; }

        public ReportCriticalErrorsReply(bool success)
        {
            Success = success;
        }
    }
}

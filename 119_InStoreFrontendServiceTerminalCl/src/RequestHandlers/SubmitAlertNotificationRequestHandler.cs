/*
 * Posts alert notifications for a business date to the location's notifications endpoint, using
 * the mapper to turn the client AlertNotificationRequest into the BusinessDateNotifications
 * contract. ProcessResponse parses the envelope and builds an exception whose message depends on
 * the status code. For 500, 403, 404 and unlisted codes, the envelope text is added to that
 * message.
 */
using System.Net;
using Syrator.InStoreFrontendService.Contracts.Alert;
using InStoreFrontendService.Client.RequestHandlers;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class SubmitAlertNotificationRequestHandler : VoidRequestHandler<AlertNotificationRequest>
    {
        public SubmitAlertNotificationRequestHandler(TerminalRequestHandlerArgs<AlertNotificationRequest> args)
            : base(args, Method.POST) { }


        protected override object GetBody()
        {
            return Mapper.Map<BusinessDateNotifications>(Request);
        }

        protected override string GetResource() => GetLocationResource("notifications");

        protected override Void ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            // This is parsed before the switch so its string form can go into the messages below.
            ResponseEnvelope = ParseResponseContent(restResponse.Content);
            switch (restResponse.StatusCode)
            {
                case HttpStatusCode.BadRequest:
                case HttpStatusCode.OK:
                    throw CreateException("Bad request.");
                case HttpStatusCode.InternalServerError:
                    throw CreateException($"Publish Alert Notification failed: {ResponseEnvelope}");
                case HttpStatusCode.Forbidden:
                    throw CreateException($"Forbidden from Publishing to ISFS: {ResponseEnvelope}");
                case HttpStatusCode.NotFound:
                    throw CreateException($"Not Found, Endpoint may have changed: {ResponseEnvelope}");
                default:
                    // Codes without a case end here, again with the envelope text added.
                    throw CreateException($"Unrecognized error response. {ResponseEnvelope}");
            }
        }
    }
}

/*
 * Asks the service to create a message queue for one terminal, identified only by the query string
 * of a POST with no body. ProcessResponse handles each outcome differently. Bad request and
 * conflict come back as error responses with empty messages, other failures become exceptions, and
 * a success wraps the envelope's Data in an AddTerminalMessageQueueReply.
 */
using System.Net;
using InStoreFrontendService.Client.RequestHandlers;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientService.Message.Generic;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class AddTerminalMessageQueueHandler : TerminalRequestHandler<AddTerminalMessageQueueRequest, Response<AddTerminalMessageQueueReply>>
    {
        public AddTerminalMessageQueueHandler(TerminalRequestHandlerArgs<AddTerminalMessageQueueRequest> args) : base(args, Method.POST)
        {
        }

        protected override string GetResource()
        {
            return GetLocationResource($"configuration/createQueue?terminalId={Request.TerminalId}");
        }

        protected override Response<AddTerminalMessageQueueReply> ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            if (restResponse.StatusCode == HttpStatusCode.BadRequest)
            {
                // A bad request does not throw; callers have to check the error code on the
                // returned response.
                return new Response<AddTerminalMessageQueueReply>(ResponseErrorCode.BadRequest, "");
            }
            if (restResponse.StatusCode == HttpStatusCode.Conflict)
            {
                // A conflict is likewise reported through the response rather than raised.
                return new Response<AddTerminalMessageQueueReply>(ResponseErrorCode.Conflict, "");
            }
            // Any other failing status is raised as an exception; on success the envelope's Data
            // is passed on as a string.
            if (!isSuccessResult)
            {
                throw CreateException($"Create queue request failed with status {restResponse.StatusCode}.");
            }
            return new Response<AddTerminalMessageQueueReply>(new AddTerminalMessageQueueReply(ParseResponseContent(restResponse.Content).Data.ToString()));
        }
    }
}

/*
 * Fetches the location's group id, which the service returns as plain text in the envelope's Data,
 * and parses it into a Guid inside GetGroupIdReply.
 */
using System;
using InStoreFrontendService.Client.RequestHandlers;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetGroupIdHandler : TerminalRequestHandler<GetGroupIdRequest, GetGroupIdReply>
    {
        public GetGroupIdHandler(TerminalRequestHandlerArgs<GetGroupIdRequest> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource()
        {
            return GetLocationResource("Configuration/GroupId");
        }

        protected override GetGroupIdReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            // Service returns GroupId as plain string, need to parse it
            return new GetGroupIdReply(Guid.Parse(ResponseEnvelope.Data.ToString()));
        }
    }

    public class GetGroupIdReply
    {
        /// <summary>
        /// Nullable, so a reply made with the parameterless constructor has no group id.
        /// </summary>
        public Guid? GroupId { get; set; }

        public GetGroupIdReply()
        {
        }

        public GetGroupIdReply(Guid groupId)
        {
            GroupId = groupId;
        }
    }
}

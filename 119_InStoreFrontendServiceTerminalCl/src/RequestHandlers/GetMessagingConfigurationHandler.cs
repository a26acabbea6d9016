/*
 * Fetches the messaging configuration with a GET to configuration/messaging and copies the
 * from-store and to-store queue connection strings into the reply.
 */
using System.Net.Http;
using Syrator.InStoreFrontendService.Contracts.Configuration;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetMessagingConfigurationHandler : TerminalRequestHandler<GetMessagingConfigurationRequest, GetMessagingConfigurationReply>
    {
        public GetMessagingConfigurationHandler(TerminalRequestHandlerArgs<GetMessagingConfigurationRequest> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource()
        {
            return GetLocationResource("configuration/messaging");
        }

        protected override GetMessagingConfigurationReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            var messagingConfig = ResponseEnvelope.Data.ToObject<MessagingConfiguration>();
            // The reply is built by hand rather than through Mapper. These two are the only
            // properties set on it.
            return new GetMessagingConfigurationReply()
            {
                FromStoreQueueConnectionString = messagingConfig.FromStoreQueueConnectionString,
                ToStoreQueueConnectionString = messagingConfig.ToStoreQueueConnectionString
            };
        }
    }
}
